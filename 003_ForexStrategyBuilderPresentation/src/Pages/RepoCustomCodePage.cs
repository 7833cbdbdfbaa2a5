/*
 * Hosts a custom-code repository page with no controls of its own and passes activation and
 * closing on to its presenter.
 */
using System;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public class RepoCustomCodePage : BasePage, IRepoCustomCodePage
    {
        private readonly IRepoCustomCodePresenter presenter;

        // This constructor is needed by the WinForms designer.
        public RepoCustomCodePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null presenter is rejected before anything is stored; the page name and region are set
        /// here rather than in the designer.
        /// </summary>
        public RepoCustomCodePage(IRepoCustomCodePresenter presenter) : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;

            PageName = "Custom Code";
            RegionName = "Repository";
        }

        #region IPage implementation

        /// <summary>
        /// The theme is applied first, then the presenter receives the view together with the page
        /// data.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();

            presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            presenter.OnPageClosing();
        }

        #endregion IPage implementation

        /// <summary>
        /// Adds nothing to the base theme; because it is sealed, subclasses cannot override the
        /// SetTheme that ActivatePage calls.
        /// </summary>
        protected sealed override void SetTheme()
        {
            base.SetTheme();
        }

        #region Disposing

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, and the base Dispose
            // runs in both cases.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RepoCustomCodePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "RepoCustomCodePage";
            this.Size = new System.Drawing.Size(460, 301);
            this.ResumeLayout(false);

        }

        #endregion // Disposing

        private System.ComponentModel.IContainer components;
    }
}
