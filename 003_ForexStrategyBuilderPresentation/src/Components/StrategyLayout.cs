/*
 * Draws a strategy as a vertical stack of owner-painted panels: one summary panel for the
 * strategy's trade settings, then one panel per indicator slot, with optional buttons for adding
 * opening and closing conditions. RebuildStrategyControls creates the panels and RearangeControls
 * sizes them from the height calculators. The Paint handlers render each panel into an off-screen
 * bitmap, so GetClientSlotHeight and StrategySlotDibPanelPaint must step through the same rows.
 * Scrolling moves the whole FlowLayoutPanel up by the scroll bar value instead of using
 * auto-scroll. Mouse handlers track the hovered panel in panelHoverIndex, pass clicks and close
 * requests on to subscribers, and drive a two-timer tooltip that InitializeToolTipPanel must set
 * up first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Components
{
    /// <summary>
    /// Panels identify themselves through Tag: -1 for the properties panel and 0 and up for slots;
    /// in panelHoverIndex and ActiveSlot the value -2 means no panel.
    /// </summary>
    public sealed class StrategyLayout : UserControl, IStrategyLayout
    {
        /// <summary>
        /// Three points larger than the control font; used for the panel titles, and its Height
        /// sets the title row in every height calculation.
        /// </summary>
        private readonly Font fontIndicator;
        /// <summary>
        /// One point larger than the control font; used for the properties rows and the wrapped
        /// first list parameter text.
        /// </summary>
        private readonly Font font;
        private readonly IPaintService paintService;
        private readonly IPresentationUtils presentationUtils;
        private readonly ITranslationManager translationManager;
        private readonly ISettings settings;

        /// <summary>
        /// Side length in pixels of the delete button and its hit rectangle, and the right-edge
        /// offset for the padlock icon.
        /// </summary>
        private const int controlSpacing = 16;
        /// <summary>
        /// Copied from strategy.Slots on each rebuild and used as the bound for the loops over
        /// strSlot.
        /// </summary>
        private int slotCount;
        /// <summary>
        /// A quarter of the control font height by integer division, e.g. 3 for a height of 15; it
        /// is the gap below each panel and also the left indent of text rows.
        /// </summary>
        private readonly int verticalSpacing;
        /// <summary>
        /// Created once and kept across rebuilds; its Tag of -1 marks it as the properties panel.
        /// </summary>
        private DibPanel strPropSlot;
        /// <summary>
        /// One rectangle shared by all slot panels, which works because every slot panel gets the
        /// same width from flpStrategy.
        /// </summary>
        private Rectangle deleteButtonRect;
        /// <summary>
        /// Index i holds the panel for strategy.Slot[i], and each panel's Tag is that same index.
        /// </summary>
        private DibPanel[] strSlot;
        private IStrategy strategy;
        private Button btClosingIndFilter;
        private Button btOpeningIndFilter;
        /// <summary>
        /// Information button shown when the closing slot's indicator does not support closing
        /// conditions.
        /// </summary>
        private Button btNotEligible;

        private readonly StringFormat stringFormatIndicatorName;
        private readonly StringFormat stringFormatParameters;
        private readonly ITheme theme;
        /// <summary>
        /// Delays the tooltip; its tick shows PnlToolTip and hands over to showTimer.
        /// </summary>
        private Timer tolTipTimer;
        /// <summary>
        /// Hides the tooltip after an interval that StartToolTipTimer derives from the text length.
        /// </summary>
        private Timer showTimer;

        private SlotSize slotSize;
        /// <summary>
        /// Read when the controls are built and laid out, so a change takes effect at the next
        /// RebuildStrategyControls.
        /// </summary>
        private bool showAddSlotButtons;
        private bool showRemoveSlotButtons;
        private bool showPadlockImg;

        private ToolTipPanel toolTipPanel;
        /// <summary>
        /// Tag of the panel under the mouse: -1 for properties, a slot index, or -2 when none is
        /// hovered.
        /// </summary>
        private int panelHoverIndex = -2;
        /// <summary>
        /// Set from the pointer position in SlotDibPanelMouseMove and read by the click and paint
        /// handlers.
        /// </summary>
        private bool deleteButtonHover;

        private string propertiesSlotToolTipText;
        private string indicatorSlotToolTipText;
        private EventHandler addOpenFilterClicked;
        private EventHandler addCloseFilterClicked;
        private EventHandler<StrategySlotClickedEventArgs> strategySlotClicked;
        private EventHandler<StrategySlotClosingEventArgs> strategySlotClosing;
        private EventHandler propertiesSlotClicked;
        /// <summary>
        /// Indicator names that allow closing filter slots; SetControlsVisibility and the
        /// information button both read it.
        /// </summary>
        private string[] closingIndWithFilters;

        private IContainer components;
        /// <summary>
        /// Holds all panels and buttons; it is sized to their total height and shifted up by the
        /// scroll value.
        /// </summary>
        private FlowLayoutPanel flpStrategy;
        private VScrollBar scrollBar;

        /// <summary>
        /// Builds only the designer child controls; services, fonts and spacing stay unset until
        /// the full constructor below runs.
        /// </summary>
        public StrategyLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Validates every service, then derives fonts and spacing from the control Font that
        /// InitializeComponent set through this().
        /// </summary>
        public StrategyLayout(IThemeManager themeManager, IPaintService paintService,
                              IPresentationUtils presentationUtils, ISettings settings, ITranslationManager tm)
            : this()
        {
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");

            if (paintService == null)
                throw new ArgumentNullException("paintService");

            if (presentationUtils == null)
                throw new ArgumentNullException("presentationUtils");

            if (settings == null)
                throw new ArgumentNullException("settings");

            if (tm == null)
                throw new ArgumentNullException("tm");

            this.paintService = paintService;
            this.presentationUtils = presentationUtils;
            this.settings = settings;
            translationManager = tm;
            theme = themeManager.Theme;

            // With -2 neither the properties panel nor any slot starts in the active colours.
            ActiveSlot = -2;
            ShowRemoveSlotButtons = true;
            ShowAddSlotButtons = true;
            SlotSize = SlotSize.Medium;
            // Must follow this(), because Font is assigned in InitializeComponent.
            verticalSpacing = Font.Height/4;

            fontIndicator = new Font(Font.FontFamily, Font.Size + 3f);
            font = new Font(Font.FontFamily, Font.Size + 1f);

            // The title format keeps the name on one line and ends it with an ellipsis when it
            // does not fit its rectangle.
            stringFormatIndicatorName = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap,
                Trimming = StringTrimming.EllipsisCharacter
            };

            // Without NoWrap this format lets the long first list parameter wrap, which is why
            // both the height calculation and the painter measure it with a width limit.
            stringFormatParameters = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoClip
            };

            // Handles mouse wheel events 
            flpStrategy.MouseWheel += flpStrategy_MouseWheel;
        }

        // Implements the mouse wheel event
        private void flpStrategy_MouseWheel(object sender, MouseEventArgs e)
        {
            // A disabled scroll bar means the content fits and stays at offset 0.
            if (!scrollBar.Enabled) return;

            // Each notch moves SmallChange pixels, 100 as set in RearangeControls; a positive
            // Delta scrolls up.
            var changedValue = scrollBar.SmallChange * (e.Delta > 0 ? -1 : 1);
            var newValue = scrollBar.Value + changedValue;

            // Caps at Maximum - LargeChange + 1, the largest value a user can reach by dragging;
            // e.g. Maximum 500 and LargeChange 200 give 301.
            if (newValue > scrollBar.Maximum - scrollBar.LargeChange + 1)
                newValue = scrollBar.Maximum - scrollBar.LargeChange + 1;

            if (newValue < scrollBar.Minimum) newValue = scrollBar.Minimum;

            scrollBar.Value = newValue;
            // Scrolling works by moving the flow panel to a negative Y, the same rule
            // scrollBar_Scroll uses.
            flpStrategy.Location = new Point(0, -scrollBar.Value);
        }

        /// <summary>
        /// Runs once after the delay: stopping first keeps it from firing again, then showTimer
        /// counts down the display time.
        /// </summary>
        private void timer_1_Tick(object sender, EventArgs e)
        {
            tolTipTimer.Stop();

            PnlToolTip.Visible = true;
            showTimer.Start();
        }

        /// <summary>
        /// Hides the tooltip when the display time set in StartToolTipTimer runs out.
        /// </summary>
        private void timer_0_Tick(object sender, EventArgs e)
        {
            PnlToolTip.Visible = false;
            showTimer.Stop();
        }

        /// <summary>
        /// Forwards the opening-condition button click to AddOpenFilterClicked subscribers, with
        /// this layout as sender.
        /// </summary>
        private void button_1_Click(object sender, EventArgs e)
        {
            var handler = addOpenFilterClicked;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Forwards the closing-condition button click to AddCloseFilterClicked subscribers, with
        /// this layout as sender.
        /// </summary>
        private void button_0_Click(object sender, EventArgs e)
        {
            var handler = addCloseFilterClicked;
            if (handler != null) handler(this, e);
        }

        // On Strategy slot clicked
        private void OnStrategySlotClicked(StrategySlotClickedEventArgs strategySlotClickedEventArgs)
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null reference.
            var handler = strategySlotClicked;
            if (handler != null) handler(this, strategySlotClickedEventArgs);
        }

        // On Strategy slot closing
        private void OnStrategySlotClosing(StrategySlotClosingEventArgs strategySlotClosingEventArgs)
        {
            var handler = strategySlotClosing;
            if (handler != null) handler(this, strategySlotClosingEventArgs);
        }

        // On Strategy properties slot clicked
        private void OnPropertiesSlotClicked(EventArgs eventArgs)
        {
            var handler = propertiesSlotClicked;
            if (handler != null) handler(this, eventArgs);
        }

        // Builds the strategy layout controls
        private void BuildStrategyLayout()
        {
            ////
            // Draws the strategy properties dibpanel
            ////
            if (strPropSlot == null)
            {
                // Only the first build creates the properties panel; later builds reuse it with
                // its handlers still attached.
                strPropSlot = new DibPanel
                {
                    Tag = -1,
                    Margin =
                        new Padding(0, 0, 0, verticalSpacing)
                };

                strPropSlot.Paint += dibPanel_0_Paint;
                strPropSlot.Resize += dibPanel_0_Resize;
                strPropSlot.Click += dibPanel_0_Click;
                strPropSlot.MouseEnter += dibPanel_0_MouseEnter;
                strPropSlot.MouseLeave += dibPanel_0_MouseLeave;
            }

            ////
            // Reset and dispose indicator slots
            ////
            if (strSlot != null && strSlot.Length > 0)
                foreach (var dpStrategySlot in strSlot)
                {
                    // Each handler is detached before Dispose so the old panels, which every
                    // rebuild replaces, keep no references back to this control.
                    dpStrategySlot.Paint -= StrategySlotDibPanelPaint;
                    dpStrategySlot.Resize -= dibPanel_0_Resize;
                    dpStrategySlot.Click -= SlotDibPanelClick;
                    dpStrategySlot.MouseMove -= SlotDibPanelMouseMove;
                    dpStrategySlot.MouseEnter -= dibPanel_0_MouseEnter;
                    dpStrategySlot.MouseLeave -= dibPanel_0_MouseLeave;
                    dpStrategySlot.Dispose();
                }

            ////
            // Draws the strategy slots dibpanels
            ////
            strSlot = new DibPanel[slotCount];
            // Each slot panel's Tag is its slot index, which the click, hover and paint handlers
            // cast back to reach strategy.Slot.
            for (int slotNumber = 0; slotNumber < slotCount; slotNumber++)
            {
                strSlot[slotNumber] = new DibPanel
                {
                    Tag = slotNumber,
                    Margin = new Padding(0, 0, 0, verticalSpacing)
                };

                strSlot[slotNumber].Paint += StrategySlotDibPanelPaint;
                strSlot[slotNumber].Resize += dibPanel_0_Resize;
                strSlot[slotNumber].Click += SlotDibPanelClick;
                strSlot[slotNumber].MouseMove += SlotDibPanelMouseMove;
                strSlot[slotNumber].MouseEnter += dibPanel_0_MouseEnter;
                strSlot[slotNumber].MouseLeave += dibPanel_0_MouseLeave;
            }

            ////
            // Add and Remove slot buttons
            ////
            if (showAddSlotButtons)
            {
                // The buttons are created once and only when add buttons are on; RearangeControls
                // and SetControlsVisibility rely on them existing whenever showAddSlotButtons is
                // true.
                if (btOpeningIndFilter == null)
                {
                    btOpeningIndFilter = new Button
                    {
                        Text = "Add an Opening Logic Condition",
                        Margin = new Padding(30, 0, 0, verticalSpacing),
                        ForeColor = theme.MainTabControlTabActiveBack,
                        FlatStyle = FlatStyle.Flat,
                        UseVisualStyleBackColor = true
                    };
                    btOpeningIndFilter.Height = DpiHelper.FixHeight(btOpeningIndFilter.Height);
                    btOpeningIndFilter.FlatAppearance.BorderSize = 0;
                    btOpeningIndFilter.ForeColor = theme.SeparatorForeColor;
                    btOpeningIndFilter.Click += button_1_Click;
                }

                if (btClosingIndFilter == null)
                {
                    btClosingIndFilter = new Button
                    {
                        Text = "Add a Closing Logic Condition",
                        Margin = new Padding(30, 0, 0, verticalSpacing),
                        ForeColor = theme.MainTabControlTabActiveBack,
                        FlatStyle = FlatStyle.Flat,
                        UseVisualStyleBackColor = true
                    };
                    btClosingIndFilter.Height = DpiHelper.FixHeight(btClosingIndFilter.Height);
                    btClosingIndFilter.ForeColor = theme.SeparatorForeColor;
                    btClosingIndFilter.FlatAppearance.BorderSize = 0;
                    btClosingIndFilter.Click += button_0_Click;
                }

                // Square button placed after the closing button; its click lists the indicators
                // that allow closing conditions.
                if (btNotEligible == null)
                {
                    btNotEligible = new Button
                    {
                        Image = Resources.journal_information,
                        Margin = new Padding(2, 2, 0, verticalSpacing),
                        FlatStyle = FlatStyle.Flat,
                        TabStop = false
                    };
                    btNotEligible.Height = DpiHelper.FixHeight(btNotEligible.Height);
                    btNotEligible.FlatAppearance.BorderSize = 0;
                    btNotEligible.ForeColor = theme.PageFore;
                    btNotEligible.Click += button_2_Click;
                    btNotEligible.UseVisualStyleBackColor = true;
                }
            }

            ////
            // Populates flpStrategy
            ////
            flpStrategy.Controls.Add(strPropSlot);
            // The order of adding fixes the visual order: properties panel, slots before
            // CloseSlotNumber, the opening-condition button, slots from CloseSlotNumber on, then
            // the closing and information buttons.
            for (int slotNumber = 0; slotNumber < slotCount; slotNumber++)
            {
                // E.g. with slots 0 and 1 on the opening side and CloseSlotNumber 2, the button is
                // added just before slot 2.
                if (showAddSlotButtons && slotNumber == strategy.CloseSlotNumber)
                    flpStrategy.Controls.Add(btOpeningIndFilter);

                flpStrategy.Controls.Add(strSlot[slotNumber]);
            }
            if (showAddSlotButtons)
            {
                flpStrategy.Controls.Add(btClosingIndFilter);
                flpStrategy.Controls.Add(btNotEligible);
            }
        }

        // Mouse leave on a Dibpanels
        private void dibPanel_0_MouseLeave(object sender, EventArgs e)
        {
            // Any pending or visible tooltip is cancelled as soon as the mouse leaves a panel; the
            // timers are used without null checks, so InitializeToolTipPanel has to run before
            // panels get mouse events.
            tolTipTimer.Stop();
            showTimer.Stop();
            PnlToolTip.Visible = false;
            deleteButtonHover = false;
            // The old index is kept so the active-panel check can still be made after the hover
            // state is cleared.
            var lastHoverIndex = panelHoverIndex;
            panelHoverIndex = -2;

            // The active panel takes its background from the active branch of the paint handlers
            // whatever panelHoverIndex says, so leaving it skips the repaint.
            if (ActiveSlot == lastHoverIndex) return;

            var dibPanel = (DibPanel)sender;
            dibPanel.Invalidate();
        }

        // Mouse enter on a Dibpanels
        private void dibPanel_0_MouseEnter(object sender, EventArgs e)
        {
            // Reset on entry because the delete-button hover is tracked only by MouseMove inside
            // the current panel.
            deleteButtonHover = false;
            var dibPanel = (DibPanel)sender;
            // Tag is -1 for the properties panel, so hovering it sets panelHoverIndex to -1 and
            // the tooltip shows the strategy parameters.
            panelHoverIndex = (int)dibPanel.Tag;
            // Entering the active panel shows no tooltip and triggers no repaint.
            if (ActiveSlot == panelHoverIndex) return;

            // In Large size the panel already lists every parameter, and the tooltip is skipped.
            if (ShowToolTipPanel && SlotSize != SlotSize.Large)
            {
                ShowToolTip(panelHoverIndex);
                StartToolTipTimer();
            }

            dibPanel.Invalidate();

            // Focus moves to the scroll bar only while it is shown; RearangeControls takes focus
            // back when the bar is hidden.
            if (scrollBar.Enabled) scrollBar.Select();
        }

        private void SlotDibPanelMouseMove(object sender, MouseEventArgs e)
        {
            var dibPanel = (DibPanel)sender;

            // Comparing the old and new hover state repaints only when the pointer crosses the
            // button edge, and then only the button area.
            var deleteButtonHover1 = deleteButtonHover;
            // deleteButtonRect is in panel coordinates, like e.Location; it also registers over
            // slots without a close button, and the click handler filters those by slot type.
            deleteButtonHover = showRemoveSlotButtons && deleteButtonRect.Contains(e.Location);

            if (deleteButtonHover != deleteButtonHover1)
            {
                // Invalidate
                dibPanel.Invalidate(deleteButtonRect);
            }
        }

        // Mouse click on a Strategy slot
        private void SlotDibPanelClick(object sender, EventArgs e)
        {
            var dibPanel = (DibPanel)sender;
            var slotNumber = (int)dibPanel.Tag;
            // The slot type is read from the live strategy on each click because only filter slots
            // can be removed.
            var slotType = strategy.Slot[slotNumber].SlotType;

            // Open and Close slots fall through to the ordinary click even when the pointer is
            // over the button corner.
            if (deleteButtonHover && showRemoveSlotButtons &&
                (slotType == SlotTypes.OpenFilter || slotType == SlotTypes.CloseFilter))
            {
                // Delete button clicked
                OnStrategySlotClosing(new StrategySlotClosingEventArgs(slotNumber));
                return;
            }

            // Standard click event
            OnStrategySlotClicked(new StrategySlotClickedEventArgs(slotNumber));
        }

        // OnClick event properties dibpanel
        private void dibPanel_0_Click(object sender, EventArgs e)
        {
            OnPropertiesSlotClicked(new EventArgs());
        }

        private void RearangeControls()
        {
            // With no strategy the scroll bar is reset and hidden and the panels are left alone,
            // since RebuildStrategyControls has already cleared them.
            if (strategy == null)
            {
                scrollBar.Enabled = false;
                scrollBar.Visible = false;
                scrollBar.Value = 0;
                return;
            }
            int workingWidth = ClientSize.Width;
            int workingHeight = ClientSize.Height;
            // First measure at full width; wrapping depends on width, so the height is recomputed
            // if a scroll bar takes space.
            int totalHeight = GetClientHeight(workingWidth);

            // Everything fits, so the scroll bar is hidden and the panels use the full client
            // width.
            if (totalHeight < workingHeight)
            {
                scrollBar.Enabled = false;
                scrollBar.Visible = false;
                // Mono keeps a hidden scroll bar as the active control, where no key reaches the
                // program's shortcuts, so the layout takes the focus back.
                if (ActiveControl == scrollBar) Focus();
                scrollBar.Value = 0;
            }
            else
            {
                // Narrower panels can wrap the first list parameter onto more lines, so the total
                // is measured again at the reduced width.
                workingWidth = ClientSize.Width - scrollBar.Width;
                totalHeight = GetClientHeight(workingWidth);
                scrollBar.Enabled = true;
                scrollBar.Visible = true;
                // Every rearrange returns to the top, matching the flow panel reset to Point.Empty
                // below.
                scrollBar.Value = 0;
                scrollBar.SmallChange = 100;
                scrollBar.LargeChange = 200;
                // Maximum is the overflow plus 220; with LargeChange 200 the last offset is
                // overflow + 21, e.g. 1000 total in 600 visible gives Maximum 620 and a last
                // offset of 421.
                scrollBar.Maximum = Math.Max(totalHeight - workingHeight + 220, 0);
                // The bar sits just right of the narrowed working width and spans the full client
                // height.
                scrollBar.Location = new Point(workingWidth, 0);
                scrollBar.Height = workingHeight;
            }

            flpStrategy.Location = Point.Empty;
            flpStrategy.Width = workingWidth;
            // The flow panel is as tall as all its content, so nothing inside it scrolls; only its
            // Location changes.
            flpStrategy.Height = totalHeight;

            int width = flpStrategy.ClientSize.Width;
            // The properties panel height depends only on font sizes, not on width.
            int height = GetClientStrategyHeight();
            strPropSlot.Size = new Size(width, height);

            for (int i = 0; i < slotCount; i++)
            {
                width = flpStrategy.ClientSize.Width;
                // Each slot gets the same width that GetClientSlotHeight measured with, so its
                // wrapped text fits the computed height.
                height = GetClientSlotHeight(i, width);
                strSlot[i].Size = new Size(width, height);
            }

            if (showAddSlotButtons)
            {
                // Sixty pixels narrower than the panel: the 30-pixel left margin plus 30 on the
                // right.
                int buttonWidth = flpStrategy.ClientSize.Width - 60;
                btOpeningIndFilter.Width = buttonWidth;
                btClosingIndFilter.Width = buttonWidth;
                // The information button is a square four pixels smaller than the closing button
                // height.
                btNotEligible.Width = btClosingIndFilter.Height - 4;
                btNotEligible.Height = btClosingIndFilter.Height - 4;
            }

            // All slot panels share flpStrategy's width, so one delete rectangle serves them all.
            RedefineDeleteButtonRect(flpStrategy.ClientSize.Width);
        }

        // Redefines the rectangle coordinates for the delete buttons
        private void RedefineDeleteButtonRect(int variableLabelWidth)
        {
            // Places a controlSpacing square 3 pixels from the top and right edges; e.g. width 280
            // gives x 261, y 3, 16 by 16, where the slot painter draws the close button at 261, 2.
            deleteButtonRect = new Rectangle(variableLabelWidth - controlSpacing - 3, 3, controlSpacing, controlSpacing);
        }

        private void SetControlsVisibility()
        {
            // Needs the buttons and ClosingIndWithFilters to be set; callers invoke it only when
            // showAddSlotButtons is true.
            btOpeningIndFilter.Enabled = strategy.OpenFilters < settings.MaxOpeningLogicSlots;
            // Closing conditions are allowed only when the closing slot's indicator name is one of
            // ClosingIndWithFilters.
            var supportsCloseFilters =
                ClosingIndWithFilters.Contains(strategy.CloseSlot.IndicatorName);
            // Both the slot limit and indicator support must hold; the single & evaluates both
            // plain booleans.
            btClosingIndFilter.Enabled = strategy.CloseFilters < settings.MaxClosingLogicSlots & supportsCloseFilters;
            // When the indicator is not supported the information button appears next to the
            // disabled closing button.
            btNotEligible.Visible = !supportsCloseFilters;
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Same offset rule as the wheel handler: content moves up by the scroll value.
            var scrBar = (VScrollBar) sender;
            flpStrategy.Location = new Point(0, -scrBar.Value);
        }

        /// <summary>
        /// The whole panel repaints on resize because every row is laid out against the panel
        /// width.
        /// </summary>
        private void dibPanel_0_Resize(object sender, EventArgs e)
        {
            ((DibPanel) sender).Invalidate();
        }

        /// <summary>
        /// Mirrors StrategySlotDibPanelPaint row by row, so a row added to or removed from the
        /// painter must be changed here too or the panel clips or leaves a gap.
        /// </summary>
        private int GetClientSlotHeight(int slotNumber, int width)
        {
            // Title row: 10 pixels of top padding, the title font height and a 5-pixel gap; e.g. a
            // title font height of 20 gives 35.
            var height = 10 + fontIndicator.Height + 5;
            // Small shows only the title; in the example 35 + 5 gives 40.
            if (SlotSize == SlotSize.Small) return height + 5;

            var slot = strategy.Slot[slotNumber];

            // The first list parameter is measured with the same font, width limit and format as
            // in the painter, so its wrapped lines are counted.
            if (slot.IndParam.ListParam[0].Enabled)
            {
                var g = CreateGraphics();
                var abstractDescriptionString = slot.IndParam.ListParam[0].Text;
                var sizeF = g.MeasureString(abstractDescriptionString, font, width - 2*verticalSpacing,
                    stringFormatParameters);
                g.Dispose();
                height += (int) sizeF.Height;
            }

            // Medium stops after the wrapped text, plus 6 pixels of padding.
            if (SlotSize == SlotSize.Medium) return height + 6;

            // Large adds the 5-pixel gap the painter leaves before the parameter rows, then one
            // control-font line per enabled parameter.
            height += 5;
            // List parameters 1 to 4 only, since index 0 is the wrapped text above; e.g. with
            // Font.Height 15, two enabled list entries and one numeric parameter add 45.
            for (int i = 1; i < 5; i++)
            {
                height += slot.IndParam.ListParam[i].Enabled ? Font.Height : 0;
            }
            height += slot.IndParam.NumParam.Sum(GetNumericHeight);
            height += slot.IndParam.CheckParam.Sum(GetCheckHeight);

            // Filter slots get the Logical group row and its 5-pixel gap.
            if ((slot.SlotType == SlotTypes.OpenFilter || slot.SlotType == SlotTypes.CloseFilter))
            {
                height += 5;
                height += Font.Height; // Logical group
            }

            // Open and Close slots show three advanced rows after a 5-pixel gap, other slots four
            // rows without the gap, as in the painter.
            if (slot.IndParam.IsAllowLTF)
            {
                if (slot.SlotType == SlotTypes.Open || slot.SlotType == SlotTypes.Close)
                {
                    height += 5;
                    height += 3*Font.Height;
                }
                else
                    height += 4*Font.Height;
            }

            // Bottom padding below the last row.
            height += 10;
            return height;
        }

        private int GetClientStrategyHeight()
        {
            // Title row plus four rows of the larger font and 7 bottom pixels: entry amounts,
            // adding and reducing, SL/TP/BE and Martingale, as drawn in dibPanel_0_Paint.
            return 10 + fontIndicator.Height + 5 + 4 * font.Height + 7;
        }


        private int GetClientHeight(int workingWidth)
        {
            // Sums each slot panel's height and its bottom margin, the add buttons when shown, and
            // the properties panel; the result sets the flow panel height and decides whether
            // scrolling is needed.
            var clientHeight = 0;
            for (int i = 0; i < slotCount; i++) clientHeight += verticalSpacing + GetClientSlotHeight(i, workingWidth);

            // The two logic-condition buttons count their heights plus one spacing.
            if (showAddSlotButtons) clientHeight += 2*btClosingIndFilter.Height + verticalSpacing;

            clientHeight += verticalSpacing + GetClientStrategyHeight();

            return clientHeight;
        }

        // Repaints the dib panels
        private void dibPanel_0_Paint(object sender, PaintEventArgs e)
        {
            var dibPanel = (DibPanel) sender;

            int width = dibPanel.ClientSize.Width;
            int height = dibPanel.ClientSize.Height;

            // A Bitmap cannot have a zero dimension, so a collapsed panel is skipped.
            if (width == 0 || height == 0) return;

            // Drawing goes to a bitmap first, which is then passed to DibSection.DrawOnPaint with
            // the panel's Graphics.
            var dibBitmap = new Bitmap(width, height);
            var graphicsDib = Graphics.FromImage(dibBitmap);

            Color backColor = theme.SlotPropertiesBackColor;
            Color foreColor = theme.SlotForeColor;

            // Hover colours apply first and active colours after, so an active panel keeps its
            // active look while hovered.
            if (panelHoverIndex == -1)
            {
                backColor = theme.SlotHoverBackColor;
                foreColor = theme.SlotForeColor;
            }
            if (ActiveSlot == -1)
            {
                backColor = theme.SlotActiveBackColor;
                foreColor = theme.SlotActiveForeColor;
            }

            graphicsDib.Clear(backColor);

            int rowPosition = 10;

            // Row positions here must match GetClientStrategyHeight: title at 10, then four rows
            // of font.Height.
            string indicatorName = translationManager.T("Interface", "Strategy Properties");
            float rowHeight = fontIndicator.Height;

            var informationRect = new RectangleF(2, rowPosition, width, rowHeight);
            using (var nameBrush = new SolidBrush(foreColor))
                graphicsDib.DrawString(indicatorName, fontIndicator, nameBrush, informationRect,
                                       stringFormatIndicatorName);
            rowPosition += fontIndicator.Height + 5;

            var b = new SolidBrush(foreColor);
            // With account-percent entry the amounts get a % suffix instead of the lot words.
            var lotSufix = strategy.UseAccountPercentEntry ? "%" : translationManager.T("Statistics", "lot");
            var lotsSufix = strategy.UseAccountPercentEntry ? "%" : translationManager.T("Statistics", "lots");
            var unitEntryLots = IsOneLot(strategy.EntryLots, lotSufix, lotsSufix);
            var unitAddingLots = IsOneLot(strategy.AddingLots, lotSufix, lotsSufix);
            var unitReducingLots = IsOneLot(strategy.ReducingLots, lotSufix, lotsSufix);
            // The maximum is always labelled in lots, even with account-percent entry.
            var unitMaxOpenLots = IsOneLot(strategy.MaxOpenLots, translationManager.T("Statistics", "lot"),
                                           translationManager.T("Statistics", "lots"));
                                                              
            // First row, e.g. Entry amount 1 lot, Maximum 20 lots.
            var accountTypeString = string.Format("{0} {1} {2}, {3} {4} {5}",
                                               translationManager.T("Interface", "Entry amount"), strategy.EntryLots,
                                               unitEntryLots, translationManager.T("Interface", "Maximum"), strategy.MaxOpenLots, unitMaxOpenLots);

            graphicsDib.DrawString(accountTypeString, font, b, verticalSpacing, rowPosition);
            rowPosition += font.Height;

            // The second row joins the same-direction and opposite-direction actions; a value not
            // matched keeps the No adding or No reduction text.
            var sameSigAdd = translationManager.T("Interface", "No adding");
            if (strategy.SameSignalAction == SameDirSignalAction.AddLots)
                sameSigAdd = string.Format("{0} {1} {2}",
                    translationManager.T("Interface", "Add"),
                    strategy.AddingLots, unitAddingLots);
            else if (strategy.SameSignalAction == SameDirSignalAction.AddLotsIfProfitOnly)
                sameSigAdd = string.Format("{0} {1} {2}",
                    translationManager.T("Interface", "Winner"),
                    strategy.AddingLots, unitAddingLots);
            else if (strategy.SameSignalAction == SameDirSignalAction.AddLotsIfLossOnly)
                sameSigAdd = string.Format("{0} {1} {2}",
                    translationManager.T("Interface", "Loser"),
                    strategy.AddingLots, unitAddingLots);

            var oppReduce = translationManager.T("Interface", "No reduction");
            if (strategy.OppSignalAction == OppositeDirSignalAction.Close)
                oppReduce = translationManager.T("Interface", "Close");
            if (strategy.OppSignalAction == OppositeDirSignalAction.Reduce)
                oppReduce = string.Format("{0} {1} {2}",
                    translationManager.T("Interface", "Reduce"),
                    strategy.ReducingLots, unitReducingLots);
            if (strategy.OppSignalAction == OppositeDirSignalAction.Reverse)
                oppReduce = translationManager.T("Interface", "Reverse");

            accountTypeString = sameSigAdd + ", " + oppReduce;
            graphicsDib.DrawString(accountTypeString, font, b, verticalSpacing, rowPosition);
            rowPosition += font.Height;

            // Third row: each level gets an (Abs) prefix when its type is Absolute, or the
            // translated None when unused; e.g. SL (Abs) 50,  TP None,  BE 20.
            var strSL = (strategy.UsePermanentSL
                             ? (strategy.PermanentSLType == PermanentProtectionType.Absolute ? "(Abs) " : "") +
                               strategy.PermanentSL.ToString(CultureInfo.InvariantCulture)
                             : translationManager.T("Interface", "None"));
            var strTp = (strategy.UsePermanentTP
                             ? (strategy.PermanentTPType == PermanentProtectionType.Absolute ? "(Abs) " : "") +
                               strategy.PermanentTP.ToString(CultureInfo.InvariantCulture)
                             : translationManager.T("Interface", "None"));
            var strBE = (strategy.UseBreakEven     ? strategy.BreakEven.ToString(CultureInfo.InvariantCulture)
                             : translationManager.T("Interface", "None"));
            accountTypeString = string.Format("SL {0},  TP {1},  BE {2}", strSL, strTp, strBE);

            graphicsDib.DrawString(accountTypeString, font, b, verticalSpacing, rowPosition);
            rowPosition += font.Height;

            // Fourth row: F2 gives two decimals in the current culture, e.g. 1.5 becomes 1.50.
            var strMulti = (strategy.UseMartingale
                                ? strategy.MartingaleMultiplier.ToString("F2")
                                : translationManager.T("Interface", "None"));
            accountTypeString = string.Format("{0} {1}", translationManager.T("Interface", "Martingale"), strMulti);
            graphicsDib.DrawString(accountTypeString, font, b, verticalSpacing, rowPosition);

            b.Dispose();

            // The bitmap and its Graphics are released only after DibSection.DrawOnPaint has used
            // them.
            DibSection.DrawOnPaint(e.Graphics, dibBitmap, width, height);
            graphicsDib.Dispose();
            dibBitmap.Dispose();
        }

        // Repaints the strategy slots dib panels
        private void StrategySlotDibPanelPaint(object sender, PaintEventArgs e)
        {
            var dibPanel = (DibPanel) sender;

            int dibWidth = dibPanel.ClientSize.Width;
            int dibHeight = dibPanel.ClientSize.Height;

            if (dibWidth == 0 || dibHeight == 0) return;

            var dibBitmap = new Bitmap(dibWidth, dibHeight);
            var graphicsDib = Graphics.FromImage(dibBitmap);

            // The Tag indexes strategy.Slot, so the strategy must still hold that many slots
            // whenever a paint arrives.
            int slotNumber = (int) dibPanel.Tag;
            IIndicatorSlot slot = strategy.Slot[slotNumber];
            var slotType = slot.SlotType;

            // The slot type picks the base background; any type not listed keeps the open colour.
            Color backColor = theme.SlotOpenBackColor;
            Color foreColor = theme.SlotForeColor;
            Color indForeColor = theme.SlotIndicatorForeColor;
            Color logicForeColor = theme.SlotLogicForeColor;
            switch (slotType)
            {
                case SlotTypes.CloseFilter:
                    backColor = theme.SlotCloseFilterBackColor;
                    break;
                case SlotTypes.Open:
                    backColor = theme.SlotOpenBackColor;
                    break;
                case SlotTypes.OpenFilter:
                    backColor = theme.SlotOpenFilterBackColor;
                    break;
                case SlotTypes.Close:
                    backColor = theme.SlotCloseBackColor;
                    break;
            }

            // Changes appearance when hovered
            int thisSlotNumber = (int) dibPanel.Tag;
            // Hover overrides the type colour and the active state overrides both; foreColor
            // changes only for the active slot.
            if (panelHoverIndex == thisSlotNumber)
            {
                backColor = theme.SlotHoverBackColor;
                indForeColor = theme.SlotIndicatorForeColor;
                logicForeColor = theme.SlotLogicForeColor;
            }
            if (ActiveSlot == thisSlotNumber)
            {
                backColor = theme.SlotActiveBackColor;
                foreColor = theme.SlotActiveForeColor;
                indForeColor = theme.SlotActiveForeColor;
                logicForeColor = theme.SlotActiveForeColor;
            }

            graphicsDib.Clear(backColor);

            // Defines the row baseline
            int rowPosition = 10;

            // Lock and link icons share the top-right 16-pixel square, four pixels inside
            // controlSpacing from the edge.
            if (showPadlockImg)
            {
                if (slot.SlotLockStatus == SlotLockStatus.Locked)
                    graphicsDib.DrawImage(Resources.lock_closed, dibWidth - controlSpacing - 4, 1, 16, 16);
                else if (slot.SlotLockStatus == SlotLockStatus.Linked)
                    graphicsDib.DrawImage(Resources.link, dibWidth - controlSpacing - 4, 1, 16, 16);
            }

            // The hover label appears only on the hovered slot, measured and placed 25 pixels plus
            // its width from the right edge, as dark text in a white box.
            if (!string.IsNullOrEmpty(IndicatorSlotToolTipText) && panelHoverIndex == thisSlotNumber)
            {
                var StringFormat = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center
                };

                SizeF stringSize = graphicsDib.MeasureString(IndicatorSlotToolTipText, Font);
                var origin = new Point
                {
                    X = (int) (dibWidth - 25 - stringSize.Width),
                    Y = 1
                };

                var size = new RectangleF
                {
                    Location = origin,
                    Size = stringSize
                };

                using (var solidBrush = new SolidBrush(Color.White))
                    graphicsDib.FillRectangle(solidBrush, size);
                using (var graBrush = new SolidBrush(Color.FromArgb(33, 33, 33)))
                    graphicsDib.DrawString(IndicatorSlotToolTipText, Font, graBrush, size, StringFormat);
            }

            // Draws indicator name
            var indicatorBrush = new SolidBrush(indForeColor);
            var fontHeight = fontIndicator.Height;
            float logicalGroupWidth = 0;
            // The group tag is drawn only when the strategy marks this slot's logical group as
            // special, right-aligned 3 pixels from the edge and 5 pixels below the title top.
            if (strategy.IsLogicalGroupSpecial(slotNumber))
            {
                var logicalGroupString = "[" + slot.LogicalGroup + "]";
                logicalGroupWidth = graphicsDib.MeasureString(logicalGroupString, Font).Width;
                var logicalGroupRect = new RectangleF(dibWidth - logicalGroupWidth - 3, rowPosition + 5,
                                                      logicalGroupWidth, fontHeight);
                graphicsDib.DrawString(logicalGroupString, Font, indicatorBrush, logicalGroupRect);
            }

            var indicatorName = slot.IndicatorName;
            var indicatorNameSize = graphicsDib.MeasureString(indicatorName, fontIndicator);
            var indicatorNameWidth = indicatorNameSize.Width;

            // If the panel is at least as wide as the name plus twice the group label, the name
            // gets the full width; otherwise its rectangle stops before the label. E.g. width 280,
            // label 30, name 250: 280 < 310, so the rectangle is 250 wide.
            var indicatorRect = dibWidth >= 2*logicalGroupWidth + indicatorNameWidth
                                    ? new RectangleF(2, rowPosition, dibWidth, fontHeight)
                                    : new RectangleF(2, rowPosition, dibWidth - logicalGroupWidth, fontHeight);

            graphicsDib.DrawString(indicatorName, fontIndicator, indicatorBrush, indicatorRect,
                                   stringFormatIndicatorName);
            // Advances by the same 10 + title + 5 that GetClientSlotHeight counts.
            rowPosition = rowPosition + (int) fontHeight + 5;

            indicatorBrush.Dispose();

            // Close button only on filter slots, at the same right offset as deleteButtonRect; it
            // shows its hover state only on the hovered panel with the pointer over it.
            if (showRemoveSlotButtons)
                if (slotType == SlotTypes.OpenFilter || slotType == SlotTypes.CloseFilter)
                {
                    bool isCircleHovered = panelHoverIndex == thisSlotNumber && deleteButtonHover;
                    paintService.DrawCloseButton(graphicsDib, backColor, foreColor, isCircleHovered, dibWidth - controlSpacing - 3, 2);
                }

            // Small ends after the title row, releasing the bitmap before returning.
            if (slotSize == SlotSize.Small)
            {
                DibSection.DrawOnPaint(e.Graphics, dibBitmap, dibWidth, dibHeight);
                graphicsDib.Dispose();
                dibBitmap.Dispose();
                return;
            }

            // Draws first additional parameter - a long text
            if (slot.IndParam.ListParam[0].Enabled)
            {
                // The text wraps inside one indent on each side, and its measured height advances
                // the row.
                var str = translationManager.TranslateIndicatorParam(slot.IndParam.ListParam[0].Text, indicatorName);
                var sizeF = graphicsDib.MeasureString(str, font, dibWidth - 2*verticalSpacing, stringFormatParameters);

                var stringRect = new RectangleF(verticalSpacing, rowPosition, dibWidth - 2*verticalSpacing, sizeF.Height);
                using (var foreColorBrush = new SolidBrush(logicForeColor))
                    graphicsDib.DrawString(str, font, foreColorBrush, stringRect, stringFormatParameters);
                rowPosition += (int) sizeF.Height;
            }

            // Medium ends after the wrapped text.
            if (SlotSize == SlotSize.Medium)
            {
                DibSection.DrawOnPaint(e.Graphics, dibBitmap, dibWidth, dibHeight);
                graphicsDib.Dispose();
                dibBitmap.Dispose();
                return;
            }


            // Paints a row with the indicator parameters
            var stringFormat = new StringFormat
            {
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            // Parameter rows use foreColor: theme.SlotForeColor, or SlotActiveForeColor on the
            // active slot.
            var paramBrush = new SolidBrush(foreColor);

            // First pass finds the widest enabled caption among list, numeric and check parameters
            // so all values start in one column.
            float captionWidth = 0;
            for (int i = 1; i < 5; i++)
            {
                if (slot.IndParam.ListParam[i].Enabled)
                {
                    var str = translationManager.T("Indicator", slot.IndParam.ListParam[i].Caption);
                    var s = graphicsDib.MeasureString(str, Font).Width;
                    if (captionWidth < s) captionWidth = s;
                }
            }
            foreach (var param in slot.IndParam.NumParam)
            {
                if (param.Enabled)
                {
                    var str = translationManager.T("Indicator", param.Caption);
                    var s = graphicsDib.MeasureString(str, Font).Width;
                    if (captionWidth < s) captionWidth = s;
                }
            }
            foreach (var param in slot.IndParam.CheckParam)
            {
                if (param.Enabled)
                {
                    var str = translationManager.T("Indicator", param.Caption);
                    var s = graphicsDib.MeasureString(str, Font).Width;
                    if (captionWidth < s) captionWidth = s;
                }
            }

            // Values start three spacings right of the widest caption; e.g. spacing 3 and caption
            // width 80 give valueX 92.
            float captionX = verticalSpacing;
            float valueX = captionX + captionWidth + 3*verticalSpacing;
            // The same 5-pixel gap GetClientSlotHeight counts for Large.
            rowPosition += 5;

            for (int i = 1; i < 5; i++)
            {
                if (!slot.IndParam.ListParam[i].Enabled) continue;

                var indicatorParametrCaption = translationManager.T("Indicator", slot.IndParam.ListParam[i].Caption);
                var indicatorParameterValue = slot.IndParam.ListParam[i].Text;
                var captionOrigin = new PointF(captionX, rowPosition);
                var textOrigin = new PointF(valueX, rowPosition);
                // The width is clamped at 0 so a caption wider than the panel gives an empty box
                // instead of a negative size; the height allows 2 pixels over one line.
                var textSize = new SizeF(Math.Max(dibWidth - valueX, 0), Font.Height + 2);

                var textRect = new RectangleF(textOrigin, textSize);

                graphicsDib.DrawString(indicatorParametrCaption, Font, paramBrush, captionOrigin);
                // Values are single-line and trimmed with an ellipsis at the panel edge, while
                // captions are drawn at a point with no width limit.
                graphicsDib.DrawString(indicatorParameterValue, Font, paramBrush, textRect, stringFormat);

                rowPosition += Font.Height;
            }

            foreach (var param in slot.IndParam.NumParam)
            {
                if (!param.Enabled) continue;

                var indicatorParametrCaption = translationManager.T("Indicator", param.Caption);
                var indicatorParameterValue = param.ValueToString;
                var captionOrigin = new PointF(captionX, rowPosition);
                var textOrigin = new PointF(valueX, rowPosition);
                var textSize = new SizeF(Math.Max(dibWidth - valueX, 0), Font.Height + 2);
                var textRect = new RectangleF(textOrigin, textSize);

                graphicsDib.DrawString(indicatorParametrCaption, Font, paramBrush, captionOrigin);
                graphicsDib.DrawString(indicatorParameterValue, Font, paramBrush, textRect, stringFormat);

                rowPosition += Font.Height;
            }

            foreach (var param in slot.IndParam.CheckParam)
            {
                if (!param.Enabled) continue;

                var indicatorParametrCaption = translationManager.T("Indicator", param.Caption);
                // Check parameters show the literal Yes or No.
                var indicatorParameterValue = param.Checked ? "Yes" : "No";
                var captionOrigin = new PointF(captionX, rowPosition);
                var textOrigin = new PointF(valueX, rowPosition);
                var textSize = new SizeF(Math.Max(dibWidth - valueX, 0), Font.Height + 2);
                var textRect = new RectangleF(textOrigin, textSize);

                graphicsDib.DrawString(indicatorParametrCaption, Font, paramBrush, captionOrigin);
                graphicsDib.DrawString(indicatorParameterValue, Font, paramBrush, textRect, stringFormat);

                rowPosition += Font.Height;
            }

            // Logical Group for OpenFilter and CloseFilter slots
            if (slotType == SlotTypes.OpenFilter || slotType == SlotTypes.CloseFilter)
            {
                // Filter slots add a Logical group row after a 5-pixel gap, matching
                // GetClientSlotHeight.
                rowPosition += 5;

                var indicatorParametrCaption = translationManager.T("Interface", "Logical group");
                var indicatorParameterValue = slot.LogicalGroup;

                var sizex = graphicsDib.MeasureString(indicatorParametrCaption, Font).Width;
                // A wider Logical group caption moves the value column for this row and the
                // advanced rows below; earlier rows keep their column.
                if (captionWidth < sizex)
                {
                    captionWidth = sizex;
                    valueX = captionX + captionWidth + 3 * verticalSpacing;
                }

                var captionOrigin = new PointF(captionX, rowPosition);
                var textOrigin = new PointF(valueX, rowPosition);
                var textSize = new SizeF(Math.Max(dibWidth - valueX, 0), Font.Height + 2);
                var textRect = new RectangleF(textOrigin, textSize);

                graphicsDib.DrawString(indicatorParametrCaption, Font, paramBrush, captionOrigin);
                graphicsDib.DrawString(indicatorParameterValue, Font, paramBrush, textRect, stringFormat);

                rowPosition += Font.Height;
            }

            // Paint a row with the additional indicator parameters
            if (slot.IndParam.IsAllowLTF)
            {
                string[] captions;
                string[] texts;
                // Filter slots show shift, repeat, symbol and period; Open and Close slots drop
                // repeat and get a 5-pixel gap, matching the height calculation.
                if (slotType != SlotTypes.Open && slotType != SlotTypes.Close)
                {
                    captions = new[]
                    {
                        translationManager.T("Interface", "Signal shift"),
                        translationManager.T("Interface", "Signal repeat"),
                        translationManager.T("Interface", "Symbol"),
                        translationManager.T("Interface", "Period"),
                    };
                    // An empty symbol and the M1 period are both shown as Default.
                    texts = new[]
                    {
                        slot.SignalShift.ToString(CultureInfo.InvariantCulture),
                        slot.SignalRepeat.ToString(CultureInfo.InvariantCulture),
                        string.IsNullOrEmpty(slot.IndicatorSymbol) ? "Default" : slot.IndicatorSymbol,
                        slot.IndicatorPeriod == DataPeriod.M1 ? "Default" : slot.IndicatorPeriod.ToString()
                    };
                }
                else
                {
                    rowPosition += 5;

                    captions = new[]
                    {
                        translationManager.T("Interface", "Signal shift"),
                        translationManager.T("Interface", "Symbol"),
                        translationManager.T("Interface", "Period"),
                    };
                    texts = new[]
                    {
                        slot.SignalShift.ToString(CultureInfo.InvariantCulture),
                        string.IsNullOrEmpty(slot.IndicatorSymbol) ? "Default" : slot.IndicatorSymbol,
                        slot.IndicatorPeriod == DataPeriod.M1 ? "Default" : slot.IndicatorPeriod.ToString()
                    };
                }

                // The caption width only grows, so these rows align to the widest caption seen so
                // far or to their own.
                foreach (var item in captions)
                {
                    var sizex = graphicsDib.MeasureString(item, Font).Width;
                    if (captionWidth < sizex)
                    {
                        captionWidth = sizex;
                    }
                }

                // The value column is recomputed once for all advanced rows.
                valueX = captionX + captionWidth + 3*verticalSpacing;
                
                for (int i = 0; i < captions.Length; i++)
                {
                    var indicatorParametrCaption = captions[i];
                    var indicatorParameterValue = texts[i];
                    var captionOrigin = new PointF(captionX, rowPosition);
                    var textOrigin = new PointF(valueX, rowPosition);
                    var textSize = new SizeF(Math.Max(dibWidth - valueX, 0), Font.Height + 2);
                    var textRect = new RectangleF(textOrigin, textSize);

                    graphicsDib.DrawString(indicatorParametrCaption, Font, paramBrush, captionOrigin);
                    graphicsDib.DrawString(indicatorParameterValue, Font, paramBrush, textRect, stringFormat);

                    rowPosition += Font.Height;
                }
            }

            paramBrush.Dispose();

            DibSection.DrawOnPaint(e.Graphics, dibBitmap, dibWidth, dibHeight);
            graphicsDib.Dispose();
            dibBitmap.Dispose();
        }

        // Shows tooltip
        private void ShowToolTip(int slotNumber)
        {
            DibPanel dp;
            string text;

            // A negative number means the properties panel, whose tooltip is the full strategy
            // parameter text.
            if (slotNumber < 0)
            {
                dp = strPropSlot;
                text = translationManager.T("Interface", "Strategy Properties") + Environment.NewLine + Environment.NewLine
                    + strategy.ParametersToString(translationManager) + Environment.NewLine;
            }
            else
            {
                dp = strSlot[slotNumber];

                var slot = strategy.Slot[slotNumber];
                // Slot tooltip lines: translated slot type, a blank line, indicator name,
                // parameters, then the logical group for filters and the advanced parameters when
                // allowed.
                var sb = new StringBuilder();
                sb.AppendLine(translationManager.T("Interface", presentationUtils.SlotTypeToString(slot.SlotType)));
                sb.AppendLine();
                sb.AppendLine(slot.IndicatorName);
                sb.AppendLine(slot.IndParam.ToString(translationManager));
                if (slot.SlotType == SlotTypes.OpenFilter || slot.SlotType == SlotTypes.CloseFilter)
                {
                    sb.AppendLine(slot.LogicalGroupToString(translationManager));
                    // A filter without advanced parameters gets a trailing blank line here
                    // instead.
                    if (!slot.IndParam.IsAllowLTF) sb.AppendLine();
                }
                if (slot.IndParam.IsAllowLTF)
                    sb.AppendLine(slot.AdvancedParamsToString(translationManager));

                text = sb.ToString();
            }

            var graphics = CreateGraphics();
            var stringSize = graphics.MeasureString(text, Font);
            graphics.Dispose();

            // The panel is sized to the measured text with 8 pixels extra width and 2 extra
            // height.
            PnlToolTip.Width = (int) (stringSize.Width + 8);
            PnlToolTip.Height = (int) (stringSize.Height + 2);
            PnlToolTip.Text = text;

            // Placed 8 pixels right of Parent.Parent, so this control needs two ancestors; Y adds
            // both parent offsets and the panel's Top in the flow panel minus the scroll offset.
            var panelRight = Parent.Parent.Right + 8;
            var newlocation = new Point(panelRight, Parent.Parent.Top + Parent.Top + 4 + dp.Top - scrollBar.Value);
            var newLocYPosition = new Point(panelRight, Parent.Parent.Bottom - PnlToolTip.Height - verticalSpacing);

            // If the tooltip would run past Parent.Parent's bottom it is moved up so its bottom
            // sits verticalSpacing above that edge.
            PnlToolTip.Location = Parent.Parent.Bottom >= newlocation.Y + PnlToolTip.Height
                ? newlocation
                : newLocYPosition;
        }

        // Starts the timer for tooltip showing
        private void StartToolTipTimer()
        {
            // Empty text leaves nothing to show, so both timers stop.
            if (string.IsNullOrEmpty(PnlToolTip.Text))
            {
                tolTipTimer.Stop();
                showTimer.Stop();
                return;
            }

            showTimer.Stop();
            // 30 ms per character clamped to 5 to 10 seconds; e.g. 200 characters give 6000 ms, 50
            // give 1500 raised to 5000, 400 give 12000 cut to 10000.
            showTimer.Interval = PnlToolTip.Text.Length*30;
            if (showTimer.Interval > 10000) showTimer.Interval = 10000;
            if (showTimer.Interval < 5000) showTimer.Interval = 5000;
            // tolTipTimer keeps its default interval, so the tooltip appears after that delay
            // unless MouseLeave stops the timer first.
            tolTipTimer.Start();
        }

        private void button_2_Click(object sender, EventArgs e)
        {
            // Aggregate starts from a line break and adds one " - name" line per indicator, e.g. A
            // and B give a break, then " - A" and " - B" each on its own line.
            var strCostring = ClosingIndWithFilters.Aggregate(Environment.NewLine, (current, t) => current + " - " + t + Environment.NewLine);

            MessageBox.Show(
                "You can use Closing Logic Conditions only if the Closing Point of the Position slot contains one of the following indicators:" +
                strCostring, "Closing Logic Condition", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void StrategyLayout_Resize(object sender, EventArgs e)
        {
            // Every resize measures all panels again because wrapping changes with width.
            SuspendLayout();
            RearangeControls();
            ResumeLayout(true);
        }

        private void flpStrategy_MouseEnter(object sender, EventArgs e)
        {
            if (scrollBar.Enabled) scrollBar.Select();
        }


        ////
        // Implements the IStrateyLayout interface
        ////

        #region IControlLayout Members

        public SlotSize SlotSize
        {
            get { return slotSize; }
            set { slotSize = value; }
        }

        public bool ShowAddSlotButtons
        {
            // Writable only from outside; set it before RebuildStrategyControls, since building
            // and layout read the field.
            private get { return showAddSlotButtons; }
            set { showAddSlotButtons = value; }
        }

        public bool ShowRemoveSlotButtons
        {
            private get { return showRemoveSlotButtons; }
            set { showRemoveSlotButtons = value; }
        }

        public bool ShowPadlockImg
        {
            private get { return showPadlockImg; }
            set { showPadlockImg = value; }
        }

        public ToolTipPanel PnlToolTip
        {
            // Assigned by InitializeToolTipPanel; the hover code reads and sets its Text, Visible,
            // size and location.
            get { return toolTipPanel; }
            set { toolTipPanel = value; }
        }

        /// <summary>
        /// -1 marks the properties panel active, a slot index marks that slot, -2 none; setting it
        /// does not repaint.
        /// </summary>
        public int ActiveSlot { get; set; }
        public bool ShowToolTipPanel { get; set; }

        public string PropertiesSlotToolTipText
        {
            get { return propertiesSlotToolTipText; }
            set { propertiesSlotToolTipText = value; }
        }

        public string IndicatorSlotToolTipText
        {
            get { return indicatorSlotToolTipText; }
            set { indicatorSlotToolTipText = value; }
        }

        // Initializes the tooltip panel and necessary timers
        public void InitializeToolTipPanel()
        {
            // Creates the hidden panel and both timers; must run before mouse events reach the
            // panels.
            PnlToolTip = new ToolTipPanel {Visible = false};
            tolTipTimer = new Timer();
            showTimer = new Timer();

            tolTipTimer.Tick += timer_1_Tick;
            showTimer.Tick += timer_0_Tick;
        }

        public void RebuildStrategyControls(IStrategy newStrategy)
        {
            // A null strategy empties the flow panel and drops the panel references, so the next
            // non-null call creates a new properties panel.
            if (newStrategy == null)
            {
                strategy = null;
                flpStrategy.Controls.Clear();
                strSlot = null;
                strPropSlot = null;
                return;
            }

            SuspendLayout();
            strategy = newStrategy;
            // slotCount must be updated before BuildStrategyLayout, which sizes strSlot from it.
            slotCount = strategy.Slots;
            // Clearing first is needed because BuildStrategyLayout only adds controls.
            flpStrategy.Controls.Clear();
            BuildStrategyLayout();
            // Layout must follow building because it sizes the new panels, and
            // SetControlsVisibility needs the buttons building created.
            RearangeControls();
            if (showAddSlotButtons) SetControlsVisibility();
            ResumeLayout(true);
        }

        public void SuspendMouseHoverActivities()
        {
            // Detaches click and hover handlers but leaves Paint and Resize, so the panels keep
            // drawing without reacting to the mouse; the panels must already exist.
            strPropSlot.Click -= dibPanel_0_Click;
            strPropSlot.MouseEnter -= dibPanel_0_MouseEnter;
            strPropSlot.MouseLeave -= dibPanel_0_MouseLeave;
            for (int i = 0; i < slotCount; i++)
            {
                strSlot[i].Click -= SlotDibPanelClick;
                strSlot[i].MouseMove -= SlotDibPanelMouseMove;
                strSlot[i].MouseEnter -= dibPanel_0_MouseEnter;
                strSlot[i].MouseLeave -= dibPanel_0_MouseLeave;
            }
        }

        // Resets all event handler
        public void ClearEvents()
        {
            // Removes every handler this control attached, including the timer ticks, and stops
            // the timers; the null checks let it run before anything was built.
            if (strPropSlot != null)
            {
                strPropSlot.Paint -= dibPanel_0_Paint;
                strPropSlot.Resize -= dibPanel_0_Resize;
                strPropSlot.Click -= dibPanel_0_Click;
                strPropSlot.MouseEnter -= dibPanel_0_MouseEnter;
                strPropSlot.MouseLeave -= dibPanel_0_MouseLeave;
            }

            if (strSlot != null && strSlot.Length > 0)
                for (int i = 0; i < slotCount; i++)
                {
                    strSlot[i].Paint -= StrategySlotDibPanelPaint;
                    strSlot[i].Resize -= dibPanel_0_Resize;
                    strSlot[i].Click -= SlotDibPanelClick;
                    strSlot[i].MouseMove -= SlotDibPanelMouseMove;
                    strSlot[i].MouseEnter -= dibPanel_0_MouseEnter;
                    strSlot[i].MouseLeave -= dibPanel_0_MouseLeave;
                }

            if (btOpeningIndFilter != null)
                btOpeningIndFilter.Click -= button_1_Click;
            if (btClosingIndFilter != null)
                btClosingIndFilter.Click -= button_0_Click;
            if (btNotEligible != null)
                btNotEligible.Click -= button_2_Click;

            if (tolTipTimer != null)
            {
                tolTipTimer.Tick -= timer_1_Tick;
                tolTipTimer.Stop();
            }
            if (showTimer != null)
            {
                showTimer.Tick -= timer_0_Tick;
                showTimer.Stop();
            }
        }

        // Repaint all strategy controls
        public void RepaintStrategyControls()
        {
            SuspendLayout();
            // Invalidates every panel without a new layout, for changes that leave each panel's
            // height unchanged.
            strPropSlot.Invalidate();
            foreach (var t in strSlot)
            {
                t.Invalidate();
            }
            ResumeLayout(true);
        }

        public void InvalidateStrategyProperties(IStrategy newStrategy)
        {
            // Only the properties panel is repainted, which is enough because its height never
            // depends on the strategy.
            strategy = newStrategy;
            strPropSlot.SuspendLayout();
            strPropSlot.Invalidate();
            strPropSlot.ResumeLayout();
        }

        public void InvalidateStrategySlot(IStrategy newStrategy, int slotNumber)
        {
            // All panels are laid out again because new parameters can change the slot's height;
            // strSlot is reused, so the slot count must be unchanged and slotNumber a valid index.
            strategy = newStrategy;
            flpStrategy.SuspendLayout();
            RearangeControls();
            // Filter counts may have changed, so the add buttons' enabled state is refreshed.
            if (showAddSlotButtons) SetControlsVisibility();
            strSlot[slotNumber].Invalidate();
            flpStrategy.ResumeLayout();
        }

        public void RearrangeStrategyControls()
        {
            // Measures and sizes all panels again with layout suspended while their sizes change.
            SuspendLayout();
            RearangeControls();
            ResumeLayout(true);
        }

        /// <summary>
        /// Subscribers are stored in private delegate fields, which the raise methods copy before
        /// invoking.
        /// </summary>
        public event EventHandler AddOpenFilterClicked
        {
            add { addOpenFilterClicked += value; }
            remove { addOpenFilterClicked -= value; }
        }

        public event EventHandler AddCloseFilterClicked
        {
            add { addCloseFilterClicked += value; }
            remove { addCloseFilterClicked -= value; }
        }

        public event EventHandler<StrategySlotClickedEventArgs> StrategySlotClicked
        {
            add { strategySlotClicked += value; }
            remove { strategySlotClicked -= value; }
        }

        public event EventHandler<StrategySlotClosingEventArgs> StrategySlotClosing
        {
            add { strategySlotClosing += value; }
            remove { strategySlotClosing -= value; }
        }

        public event EventHandler PropertiesSlotClicked
        {
            add { propertiesSlotClicked += value; }
            remove { propertiesSlotClicked -= value; }
        }

        public string[] ClosingIndWithFilters
        {
            // Must be set before a strategy is shown with add buttons, since SetControlsVisibility
            // calls Contains on it.
            get { return closingIndWithFilters; }
            set { closingIndWithFilters = value; }
        }

        #endregion

        private static string IsOneLot(double times, string unitSingular, string unitPlural)
        {
            // The singular unit is chosen when the absolute amount is 1 within 1e-10, so 1, -1 and
            // 1.0000000000001 are singular and 0.1 or 2 plural.
            return Math.Abs(Math.Abs(times) - 1) < 1e-10
                       ? unitSingular
                       : unitPlural;
        }

        #region Overrides of UserControl

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container before the base class disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flpStrategy = new System.Windows.Forms.FlowLayoutPanel();
            this.scrollBar = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // flpStrategy
            // 
            this.flpStrategy.Location = new System.Drawing.Point(3, 3);
            this.flpStrategy.Name = "flpStrategy";
            this.flpStrategy.Size = new System.Drawing.Size(280, 444);
            this.flpStrategy.TabIndex = 0;
            this.flpStrategy.MouseEnter += new System.EventHandler(this.flpStrategy_MouseEnter);
            // 
            // scrollBar
            // 
            this.scrollBar.Location = new System.Drawing.Point(287, 0);
            this.scrollBar.Name = "scrollBar";
            this.scrollBar.Size = new System.Drawing.Size(16, 450);
            this.scrollBar.TabIndex = 1;
            this.scrollBar.TabStop = true;
            this.scrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBar_Scroll);
            // 
            // StrategyLayout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.scrollBar);
            this.Controls.Add(this.flpStrategy);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "StrategyLayout";
            this.Size = new System.Drawing.Size(307, 451);
            this.Resize += new System.EventHandler(this.StrategyLayout_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        #region IStrategyLayout members

        Control IStrategyLayout.Parent
        {
            // Explicit members expose the Control's own Parent, Visible and Click through
            // IStrategyLayout.
            get { return Parent; }
            set { Parent = value; }
        }

        bool IStrategyLayout.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        event EventHandler IStrategyLayout.Click
        {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }

        #endregion

        private int GetNumericHeight(NumericParam param)
        {
            // Used with Sum in GetClientSlotHeight; a disabled parameter adds no row, just as the
            // painter skips it.
            return param.Enabled ? Font.Height : 0;
        }

        private int GetCheckHeight(CheckParam param)
        {
            // Same rule for check parameters: one control-font line when enabled, none otherwise.
            return param.Enabled ? Font.Height : 0;
        }
    }
}
