/*
 * Provides the shared base for the application's pages. It implements IPage with plain settable
 * properties for page metadata, theme and translation manager, and offers hooks for derived pages.
 * ActivatePage and OnClosing do nothing here, and SetTheme colors only the page itself, so derived
 * pages override them and call base.SetTheme for the page colors. TranslateControl walks a control
 * tree recursively and replaces captions and tooltips with Tm.T("Interface", text), choosing the
 * treatment by control type. GetWantedSize sizes a user control to fit its children. Every member
 * wraps its body so an exception is published to ExceptionManager and then rethrown.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public class BasePage : UserControl, IPage
    {
        // Page properties
        private ITheme theme;
        /// <summary>
        /// Backing fields for the IPage properties below. Each property only stores or returns its
        /// field, with no validation, defaults or change notification.
        /// </summary>
        private string pageName;
        private string regionName;
        private bool savable;
        private bool container;
        private IPage containerPage;
        private string subPageName;
        private ITranslationManager translationManager;

        /// <summary>
        /// Only the base font and name are set here. Derived pages add their own controls in their
        /// own InitializeComponent.
        /// </summary>
        public BasePage()
        {
            InitializeComponent();
        }

        #region IPage implementation

        /// <summary>
        /// Page theme
        /// </summary>
        public virtual ITheme Theme
        {
            // Nothing is checked on assignment. A null theme shows up only when SetTheme reads its
            // colors.
            set
            {
                try
                {
                    theme = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
            get
            {
                try
                {
                    return theme;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Page name
        /// </summary>
        public string PageName
        {
            // A derived page sets this together with RegionName in its constructor.
            set
            {
                try
                {
                    pageName = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
            get
            {
                try
                {
                    return pageName;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Region name
        /// </summary>
        public string RegionName
        {
            set
            {
                try
                {
                    regionName = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
            get
            {
                try
                {
                    return regionName;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// True if the Page can save and open a file
        /// </summary>
        public bool IsSavable
        {
            get
            {
                try
                {
                    return savable;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    savable = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// True if the Page can have child pages or a parent Page.
        /// </summary>
        public bool IsContainer
        {
            // Only stored here. Nothing in this class uses it to allow or block ContainerPage.
            get
            {
                try
                {
                    return container;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    container = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The container Page of this Page.
        /// </summary>
        public IPage ContainerPage
        {
            get
            {
                try
                {
                    return containerPage;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    containerPage = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// SubPage name if the Region consists of SubPages
        /// </summary>
        public virtual string SubPageName
        {
            set
            {
                try
                {
                    subPageName = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
            get
            {
                try
                {
                    return subPageName;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Translation Manager
        /// </summary>
        public ITranslationManager Tm
        {
            // TranslateControl and all its helpers call T on this without a check, so it must be
            // assigned before any translation.
            set
            {
                try
                {
                    translationManager = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
            get
            {
                try
                {
                    return translationManager;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Takes action before it's closed.
        /// </summary>
        public virtual void OnClosing()
        {
            // Does nothing here. An override runs its own closing work in place of this.
            try
            {
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        #endregion IPage implementation

        /// <summary>
        /// Uses the furthest right and bottom edges of the direct children, each raised to at least
        /// the minimum size, plus margins of 5 and 15. For example, children reaching right 200 and
        /// bottom 150 with MinimumSize 300x100 give 305x165. With no children the result is
        /// MinimumSize plus the margins.
        /// </summary>
        protected System.Drawing.Size GetWantedSize(UserControl userControl)
        {
            try
            {
                int right = 0, bottom = 0;

                foreach (Control innerControl in userControl.Controls)
                {
                    if (innerControl.Right > right) right = innerControl.Right;
                    if (innerControl.Bottom > bottom) bottom = innerControl.Bottom;
                }
                return new System.Drawing.Size(
                    Math.Max(right, userControl.MinimumSize.Width) + 5,
                    Math.Max(bottom, userControl.MinimumSize.Height) + 15);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, userControl);
                throw;
            }
        }

        /// <summary>
        /// Reads Theme without a check. Derived overrides call this first and then color their own
        /// controls.
        /// </summary>
        protected virtual void SetTheme()
        {
            try
            {
                BackColor = Theme.PageBack;
                ForeColor = Theme.PageFore;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Visits only the direct children and recurses into group boxes, panels and user controls
        /// to reach deeper ones. The ToolStrip test is a separate if, so a MenuStrip, which derives
        /// from ToolStrip, goes through both TranslateToolstrip and TranslateMenustrip. Each text
        /// is passed as the lookup key and replaced by whatever T returns. In the else-if chain the
        /// first matching type wins, so order matters for controls that derive from one another.
        /// </summary>
        public void TranslateControl(Control container)
        {
            try
            {
                foreach (Control control in container.Controls)
                {
                    if (control is ToolStrip)
                        TranslateToolstrip((ToolStrip)control);

                    if (control is MenuStrip)
                        TranslateMenustrip((MenuStrip)control);
                    else if (control is GroupBox)
                    {
                        // A group box gets its own caption translated and then its contents.
                        control.Text = Tm.T("Interface", control.Text);
                        TranslateControl(control);
                    }
                    else if (control is TabControl)
                        TranslateTabControl((TabControl)control);
                    else if (control is Label)
                        control.Text = Tm.T("Interface", control.Text);
                    else if (control is GroupSeparator)
                        control.Text = Tm.T("Interface", control.Text);
                    else if (control is CheckBox)
                        control.Text = Tm.T("Interface", control.Text);
                    else if (control is RadioButton)
                        control.Text = Tm.T("Interface", control.Text);
                    else if (control is Button)
                        control.Text = Tm.T("Interface", control.Text);
                    else if (control is Panel)
                        TranslateControl((Panel)control);
                    else if (control is ControlStrip)
                        TranslateControlStrip((ControlStrip)control);
                    else if (control is UserControl)
                        TranslateControl(control);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, container);
                throw;
            }
        }

        /// <summary>
        /// Translates the five captions. It then resets the three counters to zero and the status
        /// to Stop, so translating a strip also clears the counts it showed.
        /// </summary>
        private void TranslateControlStrip(ControlStrip controlStrip)
        {
            try
            {
                controlStrip.StartText = Tm.T("Interface", controlStrip.StartText);
                controlStrip.StopText = Tm.T("Interface", controlStrip.StopText);
                controlStrip.CalculationsText = Tm.T("Interface", controlStrip.CalculationsText);
                controlStrip.CollectedText = Tm.T("Interface", controlStrip.CollectedText);
                controlStrip.ShownText = Tm.T("Interface", controlStrip.ShownText);

                controlStrip.UpdateCalculations(0);
                controlStrip.UpdateCollected(0);
                controlStrip.UpdateStrategies(0);

                controlStrip.StartStopStatus = Enums.StartStopStatus.Stop;
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, controlStrip);
                throw;
            }
        }

        /// <summary>
        /// Each tab page gets its tooltip and caption translated. Its contents are then translated
        /// through TranslateControl.
        /// </summary>
        private void TranslateTabControl(TabControl tabControl)
        {
            try
            {
                foreach (TabPage tabPage in tabControl.TabPages)
                {
                    tabPage.ToolTipText = Tm.T("Interface", tabPage.ToolTipText);
                    tabPage.Text = Tm.T("Interface", tabPage.Text);

                    TranslateControl(tabPage);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, tabControl);
                throw;
            }
        }

        /// <summary>
        /// Each item type gets different treatment. A button gets both tooltip and text; a split
        /// button gets only its tooltip plus every drop-down item's text and tooltip; a label gets
        /// only its text; a text box or drop-down button gets only its tooltip. Any other item type
        /// is left as is.
        /// </summary>
        private void TranslateToolstrip(ToolStrip toolStrip)
        {
            try
            {
                foreach (ToolStripItem tsItem in toolStrip.Items)
                {
                    if (tsItem is ToolStripButton)
                    {
                        tsItem.ToolTipText = Tm.T("Interface", tsItem.ToolTipText);
                        tsItem.Text = Tm.T("Interface", tsItem.Text);
                    }
                    else if (tsItem is ToolStripSplitButton)
                    {
                        tsItem.ToolTipText = Tm.T("Interface", tsItem.ToolTipText);

                        foreach (ToolStripItem dropDownItem in ((ToolStripSplitButton)tsItem).DropDownItems)
                        {
                            dropDownItem.ToolTipText = Tm.T("Interface", dropDownItem.ToolTipText);
                            dropDownItem.Text = Tm.T("Interface", dropDownItem.Text);
                        }
                    }
                    else if (tsItem is ToolStripLabel)
                        tsItem.Text = Tm.T("Interface", tsItem.Text);
                    else if (tsItem is ToolStripTextBox)
                        tsItem.ToolTipText = Tm.T("Interface", tsItem.ToolTipText);
                    else if (tsItem is ToolStripDropDownButton)
                        tsItem.ToolTipText = Tm.T("Interface", tsItem.ToolTipText);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, toolStrip);
                throw;
            }
        }

        /// <summary>
        /// Only top-level menu items are translated. Their drop-down sub-items are not visited.
        /// </summary>
        private void TranslateMenustrip(MenuStrip menuStrip)
        {
            try
            {
                foreach (ToolStripItem tsItem in menuStrip.Items)
                {
                    if (tsItem is ToolStripMenuItem)
                    {
                        tsItem.ToolTipText = Tm.T("Interface", tsItem.ToolTipText);
                        tsItem.Text = Tm.T("Interface", tsItem.Text);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, menuStrip);
                throw;
            }
        }

        /// <summary>
        /// Does nothing here. A derived page overrides it to prepare its view each time it is
        /// shown.
        /// </summary>
        public virtual void ActivatePage(object pageDto)
        {
            try
            {
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageDto);
                throw;
            }
        }

        /// <summary>
        /// Sets the page font, which child controls pick up unless they set their own.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.Name = "BasePage";
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }
    }
}
