/*
 * Main application window that acts as a passive view for an IMainFormPresenter. It hosts whatever
 * control the presenter supplies, and forwards lifecycle events, resizes, dropped files and
 * WM_COPYDATA messages from other processes to that presenter. The presenter is injected in the
 * constructor, which also applies the theme and icon and then calls SetView so the presenter can
 * drive the form. Most members wrap their work in a try/catch that publishes the exception with
 * context values through ExceptionManager and then rethrows it. The form's size in the Normal
 * window state is kept in a field that both the size setter and the ResizeEnd handler update.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.RedLine;

namespace ForexStrategyBuilder.Presentation.Composition
{
    public sealed class MainForm : Form, IMainForm
    {
        #region Conts

        /// <summary>
        /// Win32 message identifier for a data block sent from another process; WndProc compares
        /// incoming messages against it.
        /// </summary>
        private const int WM_COPYDATA = 0x4A;

        #endregion Conts

        /// <summary>
        /// Last size seen while the window was in the Normal state; it lets the setter skip
        /// unchanged values.
        /// </summary>
        private Size normalStateSize;

        #region Interfaces

        private readonly IMainFormPresenter mainFormPresenter;

        #endregion Interfaces

        private IContainer components;

        #region Constructors

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the event handlers are attached
        /// before validation. SetView is called last, so the presenter receives a form whose theme
        /// and icon are already set.
        /// </summary>
        public MainForm(IMainFormPresenter presenter, IThemeManager themeManager) : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            // The theme name is passed to SetTheme, which changes the application-wide
            // ToolStripManager.Renderer rather than only this form's strips.
            mainFormPresenter = presenter;

            // Theme
            SetTheme(themeManager.Theme.ToolStripRenderer);

            // Set icon
            Icon = Configuration.ProgramIcon == "Icon_TCE" ? Resources.Icon_TCE : Resources.Icon;

            // Set the presenter
            mainFormPresenter.SetView(this);
        }

        #endregion Constructors

        #region Implementation of IMainForm

        public object Content
        {
            set
            {
                // Declared outside the try so the catch can publish it; it is still null if the
                // cast fails.
                UserControl uc = default(UserControl);
                try
                {
                    // A value that is not a UserControl throws InvalidCastException here. A null
                    // value passes the cast and then fails on the Dock assignment below.
                    uc = (UserControl)value;
                    uc.Dock = DockStyle.Fill;
                    // Controls.Add appends, so setting Content again adds another filled control
                    // instead of replacing the first one.
                    Controls.Add(uc);
                }

                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value, uc);
                    throw;
                }
            }
        }

        public Size MaxWindowTrackSize
        {
            get
            {
                try
                {
                    // Read from the system on every call, so it follows changes to the display
                    // settings.
                    return SystemInformation.MaxWindowTrackSize;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
        }

        public void CloseForm()
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public string Title
        {
            set
            {
                try
                {
                    Text = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }


        public Size MainFormNormalStateSize
        {
            set
            {
                try
                {
                    // Skipping an equal value avoids resetting Size when the presenter sends back
                    // the size it just received from MainFormResized.
                    if (value == normalStateSize)
                    {
                        return;
                    }

                    normalStateSize = value;
                    Size = normalStateSize;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        #endregion Implementation of IMainForm

        #region Window Message Processor

        // Catch the incoming messages
        protected override void WndProc(ref Message message)
        {
            CopyDataStruct incomingData = default(CopyDataStruct);

            try
            {
                // GetLParam marshals the structure that LParam points to into CopyDataStruct; only
                // its LpData field is passed to the presenter.
                if (message.Msg == WM_COPYDATA)
                {
                    // Message received
                    incomingData =
                        (CopyDataStruct)message.GetLParam(typeof(CopyDataStruct));

                    // Other presenter is starting
                    mainFormPresenter.ManageIncomingMassage(incomingData.LpData);
                }

                // Every message, including WM_COPYDATA, still goes to the base handler so default
                // window processing continues.
                base.WndProc(ref message);
            }

            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, message, incomingData);
                throw;
            }
        }

        #endregion Window Message Processor

        #region Private Methods

        //  Theming
        private void SetTheme(string themeName)
        {
            try
            {
                // A name other than "Light" or "Blue" leaves the current renderer unchanged.
                switch (themeName)
                {
                    case "Light":
                        ToolStripManager.Renderer = new Vs2012LightStripRenderer();
                        break;

                    case "Blue":
                        ToolStripManager.Renderer = new Vs2012BlueStripRenderer();
                        break;
                }
            }

            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, themeName);
                throw;
            }
        }

        #endregion Private Methods

        #region Event handlers

        private void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // The form handles nothing itself on Shown; the presenter decides what to do.
                mainFormPresenter.MainForm_Shown(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        // Save the size and the location of the form
        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                // ResizeEnd also fires after a move, and a maximized or minimized size must not
                // overwrite the stored normal size. For example, after dragging to 900×600 in
                // Normal state, 900×600 is stored and reported.
                if (WindowState != FormWindowState.Normal)
                {
                    return;
                }

                normalStateSize = Size;
                mainFormPresenter.MainFormResized(normalStateSize);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The FormClosingEventArgs are passed on, so the presenter can set Cancel to keep
                // the form open.
                mainFormPresenter.MainForm_FormClosing(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Sent after the form has closed; the sender and arguments are used only when
                // publishing an exception.
                mainFormPresenter.MainForm_FormClosed();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        #endregion Event handlers

        #region Drag and Drop

        // Handle the DragEnter event
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Only file drops show a drop cursor; any other dragged data gets
                // DragDropEffects.None.
                e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.All : DragDropEffects.None;
            }

            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        // Handle the DragDrop event
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            string[] filenamesArray = null;
            try
            {
                // With autoConvert true, the file-drop data comes back as an array of paths. The
                // cast throws if the data is of another type.
                filenamesArray = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                mainFormPresenter.ManageDroppedFiles(filenamesArray);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, filenamesArray);
                throw;
            }
        }

        #endregion Drag and Drop

        #region Private

        // Clean up any resources
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Managed components are released only on explicit disposal, not from the
                // finalizer path.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Sets a default 728×510 client size at (100, 100) and enables AllowDrop, without which
        /// DragEnter and DragDrop never fire. It also subscribes every handler above. Layout is
        /// suspended while properties change. The resource icon set here is replaced by the icon
        /// chosen in the injecting constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = default(ComponentResourceManager);
            try
            {
                resources = new ComponentResourceManager(typeof(MainForm));
                SuspendLayout();
                // 
                // MainForm
                // 
                AllowDrop = true;
                AutoScaleMode = AutoScaleMode.Inherit;
                ClientSize = new System.Drawing.Size(728, 510);
                Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                Location = new System.Drawing.Point(100, 100);
                Name = "MainForm";
                Text = "Forex Strategy Builder";
                FormClosing += MainForm_FormClosing;
                FormClosed += MainForm_FormClosed;
                Shown += MainForm_Shown;
                ResizeEnd += MainForm_ResizeEnd;
                DragDrop += MainForm_DragDrop;
                DragEnter += MainForm_DragEnter;
                ResumeLayout(false);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, resources);
                throw;
            }
        }

        #endregion Private
    }
}
