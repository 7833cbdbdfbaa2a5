/*
 * Manual order panel view in which every property is write-only. Strategy name, symbol, button
 * captions, enable flags and error texts are pushed in, and no state is read back. SetLots takes
 * the minimum lot, lot step and maximum lot. The four decimal setters load the stop loss, take
 * profit, break even and trailing stop values.
 */
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ITraderOrderPanel
    {
        Control Parent { set; }
        DockStyle Dock { set; }

        string StrategyName { set; }
        string Symbol { set; }
        string BuyText { set; }
        string SellText { set; }

        bool BuyEnabled { set; }
        bool SellEnabled { set; }
        bool ModifyEnabled { set; }
        bool CloseEnabled { set; }
        bool LotsEnabled { set; }

        bool StopLossEnabled { set; }
        bool TakeProfitEnabled { set; }
        bool BreakEvenEnabled { set; }
        bool TrailingStopEnabled { set; }

        string StopLossErrorText { set; }
        string TakeProfitErrorText { set; }
        string BreakEvenErrorText { set; }
        string TrailingStopErrorText { set; }

        void SetLots(double minLot, double lotStep, double maxLot);
        void SetStopLoss(decimal stopLoss);
        void SetTakeProfit(decimal takeProfit);
        void SetBreakEven(decimal breakEven);
        void SetTrailingStop(decimal trailingStop);

        void CloseControl();

        void Dispose();
    }
}
