/*
 * Paints a fixed-layout table of intrabar data statistics, followed by a horizontal strip that
 * colors each intrabar position by its data period. Callers fill the public properties, and
 * OnPaint reads them on every paint. The header row comes first, then an optional tick row, then
 * one row per stats entry, and last the strip with a tick-coverage overlay. Painting stops early
 * when the translation manager, the stats array or the period list is missing. Each member
 * publishes any exception with its arguments and then rethrows it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class IntrabarStatsPanel : Control
    {
        /// <summary>
        /// Created once in the constructor and used only to draw the checkerboard pattern that
        /// marks tick data.
        /// </summary>
        private readonly IPaintService paintService;
        /// <summary>
        /// Must hold a color for every period drawn in a stats row or in the strip, because a
        /// missing key makes the dictionary indexer throw during painting.
        /// </summary>
        private Dictionary<DataPeriod, Color> periodColor;
        private IntrabarDataStats[] stats;
        private IntrabarDataStats tickStats;
        /// <summary>
        /// One period per strip position; runs of consecutive equal entries are merged into one
        /// colored segment.
        /// </summary>
        private DataPeriod[] intraBarPeriods;
        private ITranslationManager translationManager;
        private IContainer components;

        /// <summary>
        /// None of these setters invalidates the control, so a caller has to request a repaint for
        /// new values to appear.
        /// </summary>
        public Dictionary<DataPeriod, Color> PeriodColor
        {
            get
            {
                try
                {
                    return periodColor;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    periodColor = value;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this, value);
                    throw;
                }
            }
        }

        public IntrabarDataStats[] Stats
        {
            get
            {
                try
                {
                    return stats;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    stats = value;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this, value);
                    throw;
                }
            }
        }

        public IntrabarDataStats TickStats
        {
            get
            {
                try
                {
                    return tickStats;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    tickStats = value;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this, value);
                    throw;
                }
            }
        }

        public DataPeriod[] IntraBarPeriods
        {
            get
            {
                try
                {
                    return intraBarPeriods;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    intraBarPeriods = value;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this, value);
                    throw;
                }
            }
        }

        public ITranslationManager TranslationManager
        {
            get
            {
                try
                {
                    return translationManager;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    translationManager = value;
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The paint service must exist before any paint, and InitializeComponent creates the
        /// container that Dispose releases.
        /// </summary>
        public IntrabarStatsPanel()
        {
            paintService = new PaintService();
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                Graphics graphics = pe.Graphics;
                graphics.Clear(BackColor);
                // Without a translation manager even the headers can't be looked up, so only the
                // cleared background is shown.
                if (TranslationManager == null)
                {
                    return;
                }

                // Rows are at least 18 pixels apart and grow with the font. With an 18-pixel row
                // height the header sits at y 2, row 1 draws at y 23 and row 2 at y 41.
                int rowHeight = Math.Max(Font.Height, 18);
                using (var center = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Near
                })
                using (Brush foreBrush = new SolidBrush(ForeColor))
                {
                    // Header text is centered on fixed column x positions; the data cells below
                    // use the same centers shifted half a pixel left.
                    graphics.DrawString(TranslationManager.T("Statistics", "Period"), Font, foreBrush, 22.5f, 2f, center);
                    graphics.DrawString(TranslationManager.T("Statistics", "Count"), Font, foreBrush, 77.5f, 2f, center);
                    graphics.DrawString(TranslationManager.T("Statistics", "From"), Font, foreBrush, 142.5f, 2f, center);
                    graphics.DrawString(TranslationManager.T("Statistics", "Until"), Font, foreBrush, 207.5f, 2f, center);
                    graphics.DrawString(TranslationManager.T("Statistics", "Coverage"), Font, foreBrush, 272.5f, 2f, center);
                    graphics.DrawString("%", Font, foreBrush, 332.5f, 2f, center);
                    graphics.DrawString(TranslationManager.T("Statistics", "Label"), Font, foreBrush, 397.5f, 2f, center);

                    int row = 0;
                    // If no row is drawn, y stays at rowHeight, so the strip later lands at twice
                    // the row height plus 10.
                    int y = rowHeight;
                    if (TickStats != null)
                    {
                        row++;
                        y = row * rowHeight + 5;
                        // Counts up to 999999 print in full. Larger ones are integer-divided by
                        // 1000 and get a K suffix, so 2345678 prints as 2345K.
                        string intraBars = TickStats.IntraBars <= 999999L
                            ? TickStats.IntraBars.ToString(CultureInfo.InvariantCulture)
                            : (TickStats.IntraBars / 1000L).ToString(CultureInfo.InvariantCulture) + "K";
                        graphics.DrawString(TranslationManager.T("Statistics", "Tick"), Font, foreBrush, 22f, y, center);
                        graphics.DrawString(intraBars, Font, foreBrush, 77f, y, center);
                        // Tick bar indices are printed one higher than stored, while the period
                        // rows below print FromBar and TillBar as stored.
                        graphics.DrawString((TickStats.FromBar + 1).ToString(CultureInfo.InvariantCulture), Font, foreBrush, 142f, y, center);
                        graphics.DrawString((TickStats.TillBar + 1).ToString(CultureInfo.InvariantCulture), Font, foreBrush, 207f, y, center);
                        graphics.DrawString(TickStats.CoveredBars.ToString(CultureInfo.InvariantCulture), Font, foreBrush, 272f, y, center);
                        graphics.DrawString(TickStats.PercentCovered.ToString("F2"), Font, foreBrush, 332f, y, center);
                        // Tick coverage is marked with a green checkerboard rather than a solid
                        // period color, matching the overlay drawn on the strip.
                        paintService.DrawCheckerBoard(graphics, Color.ForestGreen, new Rectangle(370, y + 4, 56, 9));
                    }

                    // Without stats, neither the period rows nor the strip are drawn, even when a
                    // tick row was.
                    if (Stats == null)
                    {
                        return;
                    }

                    foreach (IntrabarDataStats dataStats in Stats)
                    {
                        // The loop ends at the first entry whose period is larger than its main
                        // data period, so every entry after it is skipped whatever its own period.
                        if (dataStats.DataId.Period > dataStats.MainDataId.Period)
                        {
                            break;
                        }
                        row++;
                        y = row * rowHeight + 5;
                        graphics.DrawString(dataStats.DataId.Period.ToString(), Font, foreBrush, 22f, y, center);
                        graphics.DrawString(dataStats.IntraBars.ToString(CultureInfo.InvariantCulture), Font, foreBrush, 77f, y, center);
                        graphics.DrawString(dataStats.FromBar.ToString(CultureInfo.InvariantCulture), Font, foreBrush, 142f, y, center);
                        graphics.DrawString(dataStats.TillBar.ToString(CultureInfo.InvariantCulture), Font, foreBrush, 207f, y, center);
                        // An asterisk after the covered count shows that the entry is flagged as
                        // multi-area.
                        graphics.DrawString(dataStats.CoveredBars.ToString(CultureInfo.InvariantCulture) + (dataStats.IsMultiAreas ? "*" : ""), Font, foreBrush, 272f, y, center);
                        graphics.DrawString(dataStats.PercentCovered.ToString("F2"), Font, foreBrush, 332f, y, center);
                        var rectangle = new RectangleF(370f, y + 4, 56f, 9f);
                        // A new brush is made for each row and disposed right after the fill;
                        // PeriodColor must contain this period.
                        using (Brush fillBrush = new SolidBrush(PeriodColor[dataStats.DataId.Period]))
                        {
                            graphics.FillRectangle(fillBrush, rectangle);
                        }
                    }

                    // No strip is drawn without intrabar periods, and this check also keeps the
                    // per-position scale below finite.
                    if (IntraBarPeriods == null || IntraBarPeriods.Length == 0)
                    {
                        return;
                    }

                    DataPeriod period = IntraBarPeriods[0];
                    int length = IntraBarPeriods.Length;
                    int segmentStart = 0;
                    // Each strip position gets 435/length pixels. With 870 positions the scale is
                    // 0.5, so position 100 starts at x 50.
                    double scale = 435.0 / length;
                    // The strip sits one row height plus 10 pixels below the last drawn row.
                    y += rowHeight + 10;
                    for (int i = 0; i < length; i++)
                    {
                        // A segment closes when the period changes or the last position is
                        // reached. With periods M1, M1, M5 and a scale of 10, reaching index 2
                        // fills x 0 to 22 in the M1 color.
                        if (IntraBarPeriods[i] != period || i == length - 1)
                        {
                            int left = (int)(segmentStart * scale);
                            int right = (int)(i * scale);
                            // The next run starts here, but period is switched only after the
                            // fill, so the closed segment keeps its own color.
                            segmentStart = i;
                            using (Brush periodBrush = new SolidBrush(PeriodColor[period]))
                            {
                                // The two extra pixels of width overlap the start of the next
                                // segment and cover gaps left by truncating positions to whole
                                // pixels.
                                graphics.FillRectangle(periodBrush, new RectangleF(left, y, right - left + 2, 9f));
                            }
                            period = IntraBarPeriods[i];
                        }
                    }

                    if (TickStats != null)
                    {
                        // Tick FromBar and TillBar are mapped with the same scale as strip
                        // positions, and the 7-pixel checkerboard at y+1 lies inside the 9-pixel
                        // strip.
                        int tickLeft = (int)(TickStats.FromBar * scale);
                        int tickRight = (int)(TickStats.TillBar * scale);
                        paintService.DrawCheckerBoard(graphics, Color.ForestGreen, new Rectangle(tickLeft, y + 1, tickRight - tickLeft + 2, 7));
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, pe);
                throw;
            }
        }

        /// <summary>
        /// The component container is released only on an explicit dispose, before the base control
        /// frees its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Creates the empty container that Dispose later releases; nothing is added to it here.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                components = new System.ComponentModel.Container();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }
    }
}
