using System;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed partial class CustomCodePage : BasePage, Presentation.Interfaces.ICustomCodePage
    {
        #region Presenter

        private readonly Interfaces.ICustomCodePresenter presenter;

        #endregion

        /// <summary>
        /// Constructor - stub. Do not use.
        /// </summary>
        public CustomCodePage()
        {
            // This constructor leaves the presenter null, so any handler that reaches the
            // presenter would throw NullReferenceException.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomCodePage(Interfaces.ICustomCodePresenter presenter): this()
        {
            // A null presenter is refused here because every handler and ActivatePage call into it
            // without checking.
            if (presenter == null) throw new ArgumentNullException("presenter");

            this.presenter = presenter;
            PageName = "Custom Code";
            RegionName = "Control Panel";
        }

        /// <summary>
        /// A flag indicating the properties will be reported on Settings Changed
        /// </summary>
        public bool IsReportChanges { private get; set; }

        /// <summary>
        /// Gets the use custom indicators parameter
        /// </summary>
        public bool UseCustomIndicators
        {
            // Each option reads and writes its checkbox directly, so the page keeps no separate
            // copy that could fall out of step.
            get { return chbxUseCustomIndicators.Checked; }
            set { chbxUseCustomIndicators.Checked = value; }
        }

        /// <summary>
        /// Gets or sets the ShowCustomIndicatorsInOutputLog parameter
        /// </summary>
        public bool ShowCustomIndicatorsInOutputLog
        {
            get { return chbxShowCustomIndicators.Checked; }
            set { chbxShowCustomIndicators.Checked = value; }
        }

        /// <summary>
        /// Gets the OverrideMainIndicator parameter
        /// </summary>
        public bool OverrideMainIndicator
        {
            get { return chbxOverrideMainIndicator.Checked; }
            set { chbxOverrideMainIndicator.Checked = value; }
        }

        /// <summary>
        /// Gets the use custom account statistics parameter
        /// </summary>
        public bool UseCustomAccountStats
        {
            get { return chbxUseCustomAccountStats.Checked; }
            set { chbxUseCustomAccountStats.Checked = value; }
        }

        /// <summary>
        /// Activates the page
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            // The theme is applied before the presenter gets the view, so it fills controls that
            // are already styled.
            SetTheme();
            presenter.SetView(this, pageDto);
        }

        /// <summary>
        /// Treats the form closing event
        /// </summary>
        public override void OnClosing()
        {
            // Closing is passed on to the presenter; the page keeps no state of its own beyond its
            // controls.
            presenter.View_Closing();
        }

        /// <summary>
        /// Loads the page
        /// </summary>
        private void CustomCodePage_Load(object sender, EventArgs e)
        {
            // The page scrolls only when its visible area is smaller than this minimum size.
            AutoScrollMinSize = GetWantedSize(this);
        }

        /// <summary>
        /// Handles the Scroll event of the CustomCodePage control
        /// </summary>
        private void CustomCodePage_Scroll(object sender, ScrollEventArgs e)
        {
            Point scrollPosition;

            // Each branch changes one axis and keeps the other at its current place. Without this,
            // scrolling one bar would reset the other.
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                scrollPosition = AutoScrollPosition;
                // AutoScrollPosition reads back negative offsets but must be set with positive
                // ones, so the kept axis is negated. For example, a horizontal offset read as -40
                // is written as 40, and the vertical part takes the new thumb value from the
                // event.
                AutoScrollPosition = new Point(-scrollPosition.X, e.NewValue);
            }

            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                scrollPosition = AutoScrollPosition;
                // The same sign rule applies here: a vertical offset read as -120 is written as
                // 120, so only the horizontal part moves.
                AutoScrollPosition = new Point(e.NewValue, -scrollPosition.Y);
            }
        }

        /// <summary>
        /// Handles the event if UseCustomIndicators checkbox is changed
        /// </summary>
        private void UseCustomIndicators_CheckedChanged(object sender, EventArgs e)
        {
            AlertSettingsChanged();
        }

        /// <summary>
        /// Handles the event if ShowCustomIndicators checkbox is changed
        /// </summary>
        private void ShowCustomIndicators_CheckedChanged(object sender, EventArgs e)
        {
            AlertSettingsChanged();
        }

        /// <summary>
        /// Handles the event if OverrideMainIndicator checkbox is changed
        /// </summary>
        private void OverrideMainIndicator_CheckedChanged(object sender, EventArgs e)
        {
            AlertSettingsChanged();
        }

        /// <summary>
        /// Reloads the custom indicators
        /// </summary>
        private void ReloadCustomIndicators_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.ReloadCustomIndicators();
        }

        /// <summary>
        /// Tests the custom indicators
        /// </summary>
        private void TestCustomIndicators_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.TestCustomIndicators();
        }

        /// <summary>
        /// Opens the folder with the custom indicators
        /// </summary>
        private void linkOpenFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.OpenCustomIndicatorsFolder();
        }

        /// <summary>
        /// Goes to the custom indicators forum of FSB
        /// </summary>
        private void linkGoForum_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.GotToCustomIndicatorsForum();
        }

        /// <summary>
        /// Reloads the selected custom code
        /// </summary>
        private void linkReloadSelectedCustomCode_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.ReloadSelectedCustomCode();
        }

        /// <summary>
        /// Opens the folder with the custom code
        /// </summary>
        private void linkOpenCodeFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.OpenCodeFolder();
        }

        /// <summary>
        /// Goes to the custom code development forum of FSB
        /// </summary>
        private void linkGotToDevForum_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.GotToDevForum();
        }

        /// <summary>
        /// Reports the settings change to the presenter
        /// </summary>
        private void AlertSettingsChanged()
        {
            // Setting the checkbox properties in code raises CheckedChanged just as a click does.
            // While this flag is false, those changes are not passed to the presenter, so filling
            // the page from stored values does not count as a user edit.
            if (!IsReportChanges)
                return;

            presenter.SettingsChanged();
        }
    }
}
