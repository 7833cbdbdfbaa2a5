/*
 * Connects the main window to the application's services. SetView hands over the window; the
 * window then gets its title, start size and content, and the presenter subscribes to the
 * exit-program event. Size changes are written into settings, and those values cap the window's
 * start size. Closing goes to the page factory first, and the rest of the shutdown runs only if
 * the factory did not cancel it. Dropped files and incoming text messages become load events, log
 * entries or notifications.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.RedLine;
using System.Drawing;

namespace ForexStrategyBuilder.Presentation.Composition
{
    public class MainFormPresenter : IMainFormPresenter
    {
        /// <summary>
        /// Null until SetView runs, so Initialize and ExitProgramClicked depend on SetView having
        /// been called.
        /// </summary>
        private IMainForm mainForm;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger logger;
        private readonly IMainComposition mainComposition;
        private readonly IOnClosing onClosing;
        private readonly IPageFactory pageFactory;
        private readonly ISettings settings;

        /// <summary>
        /// Each dependency is checked in parameter order, so the first null one found is the one
        /// named in the exception.
        /// </summary>
        public MainFormPresenter(ISettings settings, IOnClosing onClosing, IMainComposition mainComposition,
            IPageFactory pageFactory, IEventAggregator eventAggregator, ILogger logger)
        {
            if(settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            if(onClosing == null)
            {
                throw new ArgumentNullException("onClosing");
            }
            if(mainComposition == null)
            {
                throw new ArgumentNullException("mainComposition");
            }
            if (pageFactory == null)
            {
                throw new ArgumentNullException("pageFactory");
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.settings = settings;
            this.onClosing = onClosing;
            this.mainComposition = mainComposition;
            this.pageFactory = pageFactory;
            this.eventAggregator = eventAggregator;
            this.logger = logger;
        }

        public void SetView(IMainForm mainForm)
        {
            if (mainForm == null)
            {
                throw new ArgumentNullException("mainForm");
            }

            this.mainForm = mainForm;

            // The window is set up before the exit handler is attached, so an exit request cannot
            // reach a window that has not been initialized.
            Initialize();

            eventAggregator.ExitProgramClicked += ExitProgramClicked;
        }

        public void MainFormResized(Size newSize)
        {
            Resize(newSize);
        }

        public void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The page factory may set e.Cancel to stop the close. If it does, the method returns
            // early: the exit subscription stays in place, OnAppClosing does not run, and the
            // window stays usable.
            pageFactory.OnMainFormClosing(sender, e);

            if (e.Cancel)
            {
                return;
            }

            eventAggregator.ExitProgramClicked -= ExitProgramClicked;
            onClosing.OnAppClosing();
        }

        public void MainForm_FormClosed()
        {
            pageFactory.OnMainFormClosed();
        }

        /// <summary>
        /// Extensions are compared after lowercasing, so "Robot.MQ5" becomes ".mq5" and is loaded
        /// as an expert advisor. Files with no extension or any other extension are ignored.
        /// </summary>
        public void ManageDroppedFiles(string[] paths)
        {
            foreach (var p in paths)
            {
                string extension = System.IO.Path.GetExtension(p);
                if (extension != null)
                {
                    extension = extension.ToLower();
                    switch (extension)
                    {
                        case ".xml":
                            eventAggregator.OnLoadStrategyClicked(p);
                            break;
                        case ".mq4":
                        case ".mq5":
                            eventAggregator.OnLoadExpertAdvisorClicked(p);
                            break;
                    }
                }
            }
        }

        public void MainForm_Shown(object sender, EventArgs e)
        {
            pageFactory.OnMainFormShown(sender, e);
        }



        /// <summary>
        /// Markers are replaced everywhere in the text, not only at the start. A message starting
        /// with one marker matches only that branch.
        /// </summary>
        public void ManageIncomingMassage(string messageText)
        {
            string message = messageText.Replace("#FSBPRO#", Configuration.ProgramSlogan);
            if (message.StartsWith("#warning#"))
            {
                logger.LogWarning(message.Replace("#warning#", ""));
            }
            if (message.StartsWith("#info#"))
            {
                logger.LogInfo(message.Replace("#info#", ""));
            }
            if (message.StartsWith("#error#"))
            {
                logger.LogError(message.Replace("#error#", ""));
            }
            if (message.StartsWith("#notificationInfo#"))
            {
                // For example, "#notificationInfo#New#header#Details" splits into ["New",
                // "Details"]. Empty pieces are dropped, and anything other than exactly two parts
                // is silently ignored.
                string[] details = message.Replace("#notificationInfo#", "").Split(new[] {"#header#"}, StringSplitOptions.RemoveEmptyEntries);
                if (details.Length == 2)
                {
                    // The text after the header marker is passed first, and the text before it
                    // second.
                    var wme = new WarningMessageEventArgs(details[1], details[0], ForexStrategyBuilder.Infrastructure.Enums.WarningType.Information)
                    {
                        LinkText = "Release Notes",
                        LinkTag = "blog"
                    };

                    eventAggregator.OnWarningMessageSend(wme);
                }
            }
        }






        #region Event managers

        void ExitProgramClicked(object sender, EventArgs e)
        {
            // Closing the form this way runs MainForm_FormClosing, so the page factory can still
            // cancel the exit.
            mainForm.CloseForm();
        }

        #endregion Event managers



        #region Supporting methods

        void Initialize()
        {
            mainForm.Title = Configuration.ProgramSlogan;

            Size maxSiz = mainForm.MaxWindowTrackSize;

            // For example, stored settings of 1200x900 with a maximum track size of 1920x800 give
            // a start size of 1200x800.
            Size cla = CalculateStartForm(maxSiz);

            mainForm.MainFormNormalStateSize = cla;

            mainForm.Content = mainComposition;
        }

        /// <summary>
        /// Width and height are limited separately, so the stored size can be reduced on one axis
        /// only.
        /// </summary>
        Size CalculateStartForm(Size desktopSize)
        {
            var width = Math.Min(settings.FormWidth, desktopSize.Width);
            int height = Math.Min(settings.FormHeight, desktopSize.Height);

            return new Size(width, height);
        }

        /// <summary>
        /// Only the settings are updated here; the new size does not change the window itself.
        /// </summary>
        void Resize(Size size)
        {
            settings.FormWidth = size.Width;
            settings.FormHeight = size.Height;
        }

        #endregion Supporting methods
    }
}
