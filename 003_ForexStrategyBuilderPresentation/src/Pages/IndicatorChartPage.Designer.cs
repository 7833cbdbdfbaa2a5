using ForexStrategyBuilder.Infrastructure;
using System;
using ForexStrategyBuilder.Presentation.Controls;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed partial class IndicatorChartPage
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                    components.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, disposing);
                throw;
            }
        }

        #region Component Designer generated code

        /// <summary> Required method for Designer support - do not modify
        /// the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            try
            {
                this.indicatorChart = new IndicatorChart();
                this.SuspendLayout();
                // 
                // indicatorChart
                // 
                this.indicatorChart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
                this.indicatorChart.BalanceLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
                this.indicatorChart.BarPixels = 16;
                this.indicatorChart.ColorBarBlack = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.indicatorChart.ColorBarBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.indicatorChart.ColorBarWhite = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
                this.indicatorChart.ColorChartCross = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(163)))), ((int)(((byte)(204)))));
                this.indicatorChart.ColorChartGrid = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
                this.indicatorChart.ColorIndicatorText = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(105)))), ((int)(((byte)(225)))));
                this.indicatorChart.ColorLabelBack = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
                this.indicatorChart.ColorLabelText = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
                this.indicatorChart.ColorSignalRed = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.indicatorChart.ColorTradeClose = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(130)))), ((int)(((byte)(30)))));
                this.indicatorChart.ColorTradeLong = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(160)))), ((int)(((byte)(30)))));
                this.indicatorChart.ColorTradeShort = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
                this.indicatorChart.ColorVolume = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(0)))), ((int)(((byte)(210)))));
                this.indicatorChart.Dock = System.Windows.Forms.DockStyle.Fill;
                this.indicatorChart.EquityLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(130)))), ((int)(((byte)(30)))));
                this.indicatorChart.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.indicatorChart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
                this.indicatorChart.Location = new System.Drawing.Point(0, 0);
                this.indicatorChart.Name = "indicatorChart";
                this.indicatorChart.ShowAmbiguousBars = true;
                this.indicatorChart.ShowCross = false;
                this.indicatorChart.ShowGrid = true;
                this.indicatorChart.ShowIndicators = true;
                this.indicatorChart.ShowInfoPanel = false;
                this.indicatorChart.ShowOrders = true;
                this.indicatorChart.ShowPositionLots = true;
                this.indicatorChart.ShowPositionPrice = true;
                this.indicatorChart.ShowProtections = false;
                this.indicatorChart.ShowVolume = false;
                this.indicatorChart.Size = new System.Drawing.Size(457, 349);
                this.indicatorChart.TabIndex = 0;
                this.indicatorChart.TrueCharts = false;
                // 
                // IndicatorChartPage
                // 
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                this.Controls.Add(this.indicatorChart);
                this.Name = "IndicatorChartPage";
                this.Size = new System.Drawing.Size(457, 349);
                this.Load += new System.EventHandler(this.Page_Load);
                this.Enter += new System.EventHandler(this.Page_Enter);
                this.Leave += new System.EventHandler(this.Page_Leave);
                this.ResumeLayout(false);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        private IndicatorChart indicatorChart;

        #endregion Component Designer generated code
    }
}
