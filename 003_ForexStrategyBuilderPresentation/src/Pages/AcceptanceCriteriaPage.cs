/*
 * Shows a page of acceptance criteria as checkbox-and-number option strips, plus a profile picker,
 * and forwards every user action to a presenter. The presenter pushes data in through
 * SetAcceptanceCriteria, ProfilesNames and SelectedProfileName. It reads edits back through the
 * Criteria property, which rebuilds an AcceptanceCriteria object from the strips each time it is
 * read. Strip edits reach the presenter only while IsReportChanges is true, so the presenter can
 * fill the strips without being flooded by change events. ActivatePage starts the cycle by theming
 * the page and handing itself to the presenter with the page data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// A passive view: it holds no criteria state of its own beyond the strip controls, and every
    /// decision is left to the presenter.
    /// </summary>
    public class AcceptanceCriteriaPage : BasePage, IAcceptanceCriteriaPage
    {
        /// <summary>
        /// Assigned only by the presenter constructor; the parameterless constructor leaves it
        /// null, so the Load, Enter, Leave, profile and reset handlers need the presenter
        /// constructor to have run.
        /// </summary>
        private readonly IAcceptanceCriteriaPresenter presenter;

        #region Option Strips

        /// <summary>
        /// Recreated on every SetAcceptanceCriteria call; they stay null until that first call, and
        /// Criteria dereferences all of them.
        /// </summary>
        private OptionStripCheckBoxValue maxAmbiguousBars;
        private OptionStripCheckBoxValue maxConsecLosses;
        private OptionStripCheckBoxValue maxMoneyEquityDrawdown;
        private OptionStripCheckBoxValue maxEquityPercentDrawdown;
        private OptionStripCheckBoxValue maxPointsEquityDrawdown;
        private OptionStripCheckBoxValue maxCountOfTrades;
        private OptionStripCheckBoxValue maxSmoothBalancePercent;
        private OptionStripCheckBoxValue maxStagnation;
        private OptionStripCheckBoxValue minCountOfTrades;
        private OptionStripCheckBoxValue minProfitPerDay;
        private OptionStripCheckBoxValue minSharpeRatio;
        private OptionStripCheckBoxValue minSystemQualityNumber;
        private OptionStripCheckBoxValue minWinLossRatio;

        /// <summary>
        /// Also recreated per SetAcceptanceCriteria call, and wired to ResetButton_ButtonClicked
        /// each time.
        /// </summary>
        private OptionStripButton resetButton;
        /// <summary>
        /// Starts false, so option-change events are dropped until the presenter turns reporting
        /// on.
        /// </summary>
        private bool isReportChanges;

        #endregion Option Strips

        /// <summary>
        /// Disposed in Dispose only when non-null; InitializeComponent never assigns it.
        /// </summary>
        private IContainer components;
        private Label lblProfile;
        private ComboBox cbxProfile;
        /// <summary>
        /// Hosts the option strips; its FlowPanelControls list drives the tab order, colouring and
        /// event wiring in SetAcceptanceCriteria.
        /// </summary>
        private ScrollFlowPanel scrollFlowPanel;
        private GroupSeparator groupSeparator1;

        #region Constructors

        /// <summary>
        /// Builds only the designer controls; PageName, RegionName and presenter stay unset.
        /// </summary>
        public AcceptanceCriteriaPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the
        /// presenter is stored and the page names are set.
        /// </summary>
        public AcceptanceCriteriaPage(IAcceptanceCriteriaPresenter presenter) : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }
            this.presenter = presenter;
            PageName = "Acceptance Criteria";
            RegionName = "Control Panel";
        }
        #endregion

        #region IAcceptanceCriteriaPage implementation

        /// <summary>
        /// Reads and writes the combo box directly, so the value is always the combo's current
        /// state.
        /// </summary>
        public string SelectedProfileName
        {
            get
            {
                // Throws NullReferenceException if no item is selected, for example before
                // ProfilesNames has been set.
                return cbxProfile.SelectedItem.ToString();
            }
            set
            {
                cbxProfile.SelectedItem = value;
            }
        }

        /// <summary>
        /// The getter is private, so outside code can only switch reporting on or off, while the
        /// option-changed handler reads it.
        /// </summary>
        public bool IsReportChanges
        {
            private get
            {
                return isReportChanges;
            }
            set
            {
                isReportChanges = value;
            }
        }

        /// <summary>
        /// Write-only: it replaces the whole list and then forces a selection.
        /// </summary>
        public string[] ProfilesNames
        {
            set
            {
                // Clearing first keeps a second assignment from appending duplicate names.
                cbxProfile.Items.Clear();
                foreach (string profileName in value)
                {
                    cbxProfile.Items.Add(profileName);
                }
                // Selecting index 0 raises SelectedIndexChanged, so setting the names also reports
                // the first profile to the presenter; an empty array makes this index out of range
                // for the combo box.
                cbxProfile.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds every strip from the given criteria rather than updating the existing ones,
        /// then re-lays out the panel and wires the new strips' events. The Use* flags become the
        /// checkbox states, and the numeric fields become NudDto values with per-field ranges and
        /// steps.
        /// </summary>
        public void SetAcceptanceCriteria(AcceptanceCriteria criteria)
        {
            // Each NudDto pairs a value with its Minimum, Maximum and optional Increment and
            // DecimalPlaces; Increment 10 on the drawdown and trade-count strips makes each step
            // move by 10.
            maxAmbiguousBars = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Maximum ambiguous bars",
                                          Value = new NudDto
                                                  {
                                                      Minimum = 0,
                                                      Maximum = 1000000,
                                                      Value = criteria.MaxAmbiguousBars
                                                  },
                                          OptionChecked = criteria.UseMaxAmbiguousBars
                                      };

            minProfitPerDay = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Minimum profit per day [currency]",
                                          Value = new NudDto
                                                  {
                                                      Minimum = 1,
                                                      Maximum = 1000000,
                                                      Value = criteria.MinMoneyProfitPerDay
                                                  },
                                          OptionChecked = criteria.UseMinMoneyProfitPerDay
                                      };

            maxMoneyEquityDrawdown = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Maximum equity drawdown [currency]",
                                          Value = new NudDto
                                                  {
                                                      Minimum = 0,
                                                      Maximum = 1000000,
                                                      Value = criteria.MaxMoneyEquityDrawdown,
                                                      Increment = 10
                                                  },
                                          OptionChecked = criteria.UseMaxMoneyEquityDrawdown
                                      };

            maxPointsEquityDrawdown = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Maximum equity drawdown [points]",
                                          Value = new NudDto
                                                  {
                                                      Minimum = 0,
                                                      Maximum = 1000000,
                                                      Value = criteria.MaxPointsEquityDrawdown,
                                                      Increment = 10
                                                  },
                                          OptionChecked = criteria.UseMaxPointsEquityDrawdown
                                      };

            maxEquityPercentDrawdown = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Maximum equity drawdown [%]",
                                          Value = new NudDto
                                                  {
                                                      Minimum = 0,
                                                      Maximum = 100,
                                                      Value = criteria.MaxEquityPercentDrawdown
                                                  },
                                          OptionChecked = criteria.UseMaxEquityPercentDrawdown
                                      };

            minCountOfTrades = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Minimum count of trades",
                                          Value = new NudDto
                                                  {
                                                      Minimum = 1,
                                                      Maximum = 1000000,
                                                      Value = criteria.MinCountOfTrades,
                                                      Increment = 10
                                                  },
                                          OptionChecked = criteria.UseMinCountOfTrades
                                      };

            maxCountOfTrades = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Maximum count of trades",
                                          Value = new NudDto
                                                  {
                                                      Minimum = 1,
                                                      Maximum = 1000000,
                                                      Value = criteria.MaxCountOfTrades,
                                                      Increment = 10
                                                  },
                                          OptionChecked = criteria.UseMaxCountOfTrades
                                      };

            // The ratio is a double in AcceptanceCriteria but decimal in NudDto, hence the cast
            // both here and in Criteria; with two decimal places and a 0.01 step, 0.55 moves to
            // 0.56 on one step up.
            minWinLossRatio = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Minimum win / loss ratio",
                                          Value = new NudDto
                                                  {
                                                      Minimum = (decimal)0.1,
                                                      Maximum = 1,
                                                      Value = (decimal)criteria.MinWinLossRatio,
                                                      DecimalPlaces = 2,
                                                      Increment = (decimal)0.01
                                                  },
                                          OptionChecked = criteria.UseMinWinLossRatio
                                      };

            minSharpeRatio = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Minimum Sharpe ratio",
                                          Value = new NudDto
                                                  {
                                                      Minimum = (decimal)0.1,
                                                      Maximum = (decimal)10.0,
                                                      Value = (decimal)criteria.MinSharpeRatio,
                                                      DecimalPlaces = 1,
                                                      Increment = (decimal)0.1
                                                  },
                                          OptionChecked = criteria.UseMinSharpeRatio
                                      };

            minSystemQualityNumber = new OptionStripCheckBoxValue
                                      {
                                          OptionText = "Minimum system quality number",
                                          Value = new NudDto
                                                  {
                                                      Minimum = (decimal)0.1,
                                                      Maximum = (decimal)10.0,
                                                      Value = (decimal)criteria.MinSystemQualityNumber,
                                                      DecimalPlaces = 1,
                                                      Increment = (decimal)0.1
                                                  },
                                          OptionChecked = criteria.UseMinSystemQualityNumber
                                      };

            maxConsecLosses = new OptionStripCheckBoxValue
                                             {
                                                 OptionText = "Maximum consecutive losses",
                                                 Value = new NudDto
                                                         {
                                                             Minimum = 1,
                                                             Maximum = 100,
                                                             Value = criteria.MaxConsecLosses
                                                         },
                                                 OptionChecked = criteria.UseMaxConsecLosses
                                             };

            // This strip sets DialogFore and DialogBack here, but the later colouring loop sets
            // PageFore and PageBack on every strip that is a Control, and that runs after this
            // initializer.
            maxSmoothBalancePercent = new OptionStripCheckBoxValue
                                             {
                                                 ForeColor = Theme.DialogFore,
                                                 BackColor = Theme.DialogBack,
                                                 OptionText = "Filter non-linear balance pattern",
                                                 Value = new NudDto
                                                         {
                                                             Minimum = 1,
                                                             Maximum = 50,
                                                             Value = criteria.MaxSmoothBalancePercent
                                                         },
                                                 OptionChecked = criteria.UseMaxSmoothBalancePercent
                                             };

            maxStagnation = new OptionStripCheckBoxValue
                                             {
                                                 OptionText = "Maximum stagnation",
                                                 Value = new NudDto{Minimum = 1, Maximum = 1000, Value = criteria.MaxStagnation},
                                                 OptionChecked = criteria.UseMaxStagnation
                                             };

            // The reset strip is a button, not a value strip; it is added last so it sits below
            // all the criteria.
            resetButton = new OptionStripButton
                                      {
                                          OptionText = "Reset Acceptance Criteria",
                                          ButtonText = "Reset",
                                          Margin = new Padding(0, 15, 3, 3),
                                          ButtonWidth = 80
                                      };
            resetButton.ButtonClicked += this.ResetButton_ButtonClicked;

            // Clearing drops the previous call's strips before the new ones are added, so repeated
            // calls do not stack duplicates.
            scrollFlowPanel.ClearControls();
            scrollFlowPanel.AddControl(maxAmbiguousBars);
            scrollFlowPanel.AddControl(minProfitPerDay);
            scrollFlowPanel.AddControl(maxMoneyEquityDrawdown);
            scrollFlowPanel.AddControl(maxPointsEquityDrawdown);
            scrollFlowPanel.AddControl(maxEquityPercentDrawdown);
            scrollFlowPanel.AddControl(minCountOfTrades);
            scrollFlowPanel.AddControl(maxCountOfTrades);
            scrollFlowPanel.AddControl(minWinLossRatio);
            scrollFlowPanel.AddControl(minSharpeRatio);
            scrollFlowPanel.AddControl(minSystemQualityNumber);
            scrollFlowPanel.AddControl(maxConsecLosses);
            scrollFlowPanel.AddControl(maxStagnation);
            scrollFlowPanel.AddControl(maxSmoothBalancePercent);
            scrollFlowPanel.AddControl(resetButton);
            // The add order above is the display order; SetControls and SetControlsWidth run only
            // after all strips are added, so layout covers the full set.
            scrollFlowPanel.SetControls();
            scrollFlowPanel.SetControlsWidth();

            // Tab indices are given in panel order from 10 upward, so the first strip gets 10, the
            // second 11, and so on.
            var tabIndex = 10;
            foreach (var control in scrollFlowPanel.FlowPanelControls.OfType<Control>())
            {
                control.TabIndex = tabIndex++;
                control.ForeColor = Theme.PageFore;
                control.BackColor = Theme.PageBack;
            } //end foreach
            // Only strips exposing IOptionStrip get the change handler; the reset button is
            // handled through its own ButtonClicked event.
            foreach (var inv in scrollFlowPanel.FlowPanelControls.OfType<IOptionStrip>())
            {
                inv.OptionChanged += new EventHandler(OptionStrip_OptionChanged);
            }
        }

        /// <summary>
        /// Built fresh on each read, so callers get a snapshot and later edits do not change an
        /// object already returned.
        /// </summary>
        public AcceptanceCriteria Criteria
        {
            get
            {
                // The (int) casts truncate the decimal toward zero, so 12.9 would become 12; the
                // three ratio fields keep their fractions as double.
                return new AcceptanceCriteria
                           {
                               MaxAmbiguousBars = (int)maxAmbiguousBars.Value.Value,
                               MinMoneyProfitPerDay = (int)minProfitPerDay.Value.Value,
                               MaxMoneyEquityDrawdown = (int)maxMoneyEquityDrawdown.Value.Value,
                               MaxPointsEquityDrawdown = (int)maxPointsEquityDrawdown.Value.Value,
                               MaxEquityPercentDrawdown = (int)maxEquityPercentDrawdown.Value.Value,
                               MinCountOfTrades = (int)minCountOfTrades.Value.Value,
                               MaxCountOfTrades = (int)maxCountOfTrades.Value.Value,
                               MinWinLossRatio = (double)minWinLossRatio.Value.Value,
                               MinSharpeRatio = (double)minSharpeRatio.Value.Value,
                               MaxConsecLosses = (int)maxConsecLosses.Value.Value,
                               MaxSmoothBalancePercent = (int)maxSmoothBalancePercent.Value.Value,
                               MinSystemQualityNumber = (double)minSystemQualityNumber.Value.Value,
                               MaxStagnation = (int)maxStagnation.Value.Value,
                               UseMaxAmbiguousBars = maxAmbiguousBars.OptionChecked,
                               UseMinMoneyProfitPerDay = minProfitPerDay.OptionChecked,
                               UseMaxMoneyEquityDrawdown = maxMoneyEquityDrawdown.OptionChecked,
                               UseMaxPointsEquityDrawdown = maxPointsEquityDrawdown.OptionChecked,
                               UseMaxEquityPercentDrawdown = maxEquityPercentDrawdown.OptionChecked,
                               UseMinCountOfTrades = minCountOfTrades.OptionChecked,
                               UseMaxCountOfTrades = maxCountOfTrades.OptionChecked,
                               UseMinWinLossRatio = minWinLossRatio.OptionChecked,
                               UseMinSharpeRatio = minSharpeRatio.OptionChecked,
                               UseMaxConsecLosses = maxConsecLosses.OptionChecked,
                               UseMaxSmoothBalancePercent = maxSmoothBalancePercent.OptionChecked,
                               UseMinSystemQualityNumber = minSystemQualityNumber.OptionChecked,
                               UseMaxStagnation = maxStagnation.OptionChecked
                           };
            }
        }

        /// <summary>
        /// Sealed so subclasses cannot change the theming that ActivatePage applies on every
        /// activation.
        /// </summary>
        protected sealed override void SetTheme()
        {
            base.SetTheme();
            // These two controls need the colours set explicitly on top of what base.SetTheme
            // applies.
            scrollFlowPanel.BackColor = Theme.PageBack;
            groupSeparator1.ForeColor = Theme.SeparatorForeColor;
        }

        /// <summary>
        /// Theme first, then SetView, so any controls the presenter creates during SetView are
        /// built after the colours are current.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            presenter.SetView(this, pageDto);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Forwards page closing to the presenter without any view-side cleanup.
        /// </summary>
        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        /// <summary>
        /// Load, Leave and Enter are pure forwards; the presenter decides what each one means.
        /// </summary>
        private void AcceptanceCriteriaPage_Load(object sender, EventArgs e)
        {
            presenter.View_Load();
        }

        private void AcceptanceCriteriaPage_Leave(object sender, EventArgs e)
        {
            presenter.View_Leave();
        }

        private void AcceptanceCriteriaPage_Enter(object sender, EventArgs e)
        {
            presenter.View_Enter();
        }

        private void AcceptanceCriteriaPage_Resize(object sender, EventArgs e)
        {
        }

        private void AcceptanceCriteriaPage_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Fires both on user selection and when ProfilesNames forces index 0, and sends the
        /// selected item's text.
        /// </summary>
        private void cbxProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            presenter.SelectedProfileChanged(SelectedProfileName);
        }

        /// <summary>
        /// Sends a full Criteria snapshot rather than the single changed value, so the presenter
        /// always receives every field and flag together.
        /// </summary>
        private void OptionStrip_OptionChanged(object sender, EventArgs e)
        {
            // Drops the event while reporting is off, which lets the presenter rebuild strips
            // through SetAcceptanceCriteria without reacting to its own updates.
            if (!IsReportChanges)
            {
                return;
            }
            presenter.AcceptanceCriteria_OptionChanged(Criteria);
        }

        /// <summary>
        /// Only asks the presenter to reset; this page does not restore any values itself.
        /// </summary>
        private void ResetButton_ButtonClicked(object sender, EventArgs e)
        {
            presenter.ResetCriteria();
        }

        #endregion Event handling

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the component container only for an explicit dispose, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the fixed controls; the option strips are not created here but in
        /// SetAcceptanceCriteria at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupSeparator1 = new GroupSeparator();
            this.scrollFlowPanel = new ScrollFlowPanel();
            this.lblProfile = new Label();
            this.cbxProfile = new ComboBox();
            this.SuspendLayout();
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = Color.DodgerBlue;
            this.groupSeparator1.Location = new Point(23, 69);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new Size(408, 27);
            this.groupSeparator1.TabIndex = 106;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Acceptance Criteria";
            // 
            // scrollFlowPanel
            // 
            this.scrollFlowPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.scrollFlowPanel.BackColor = SystemColors.Control;
            this.scrollFlowPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.scrollFlowPanel.Location = new Point(32, 112);
            this.scrollFlowPanel.Name = "scrollFlowPanel";
            this.scrollFlowPanel.Size = new Size(399, 319);
            this.scrollFlowPanel.TabIndex = 104;
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new Point(29, 23);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new Size(77, 15);
            this.lblProfile.TabIndex = 103;
            this.lblProfile.Text = "Active profile";
            // 
            // cbxProfile
            // 
            this.cbxProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxProfile.FormattingEnabled = true;
            this.cbxProfile.Location = new Point(250, 20);
            this.cbxProfile.Name = "cbxProfile";
            this.cbxProfile.Size = new Size(128, 23);
            this.cbxProfile.TabIndex = 0;
            this.cbxProfile.SelectedIndexChanged += new EventHandler(this.cbxProfile_SelectedIndexChanged);
            // 
            // AcceptanceCriteriaPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.scrollFlowPanel);
            this.Controls.Add(this.lblProfile);
            this.Controls.Add(this.cbxProfile);
            this.Name = "AcceptanceCriteriaPage";
            this.Size = new Size(480, 453);
            this.Load += new EventHandler(this.AcceptanceCriteriaPage_Load);
            this.Scroll += new ScrollEventHandler(this.AcceptanceCriteriaPage_Scroll);
            this.Enter += new EventHandler(this.AcceptanceCriteriaPage_Enter);
            this.Leave += new EventHandler(this.AcceptanceCriteriaPage_Leave);
            this.Resize += new EventHandler(this.AcceptanceCriteriaPage_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
