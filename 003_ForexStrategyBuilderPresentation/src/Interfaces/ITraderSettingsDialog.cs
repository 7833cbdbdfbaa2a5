/*
 * Trader settings dialog view that receives a StrategyTradeSettings through SetSettings and
 * returns the edits through TradeSettings. It raises navigation events for the trader settings and
 * the auto-start page, plus close, accept, cancel, reset and option-change events. OptionsEnabled
 * turns its options on or off.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ITraderSettingsDialog
    {
        bool Visible { get; set; }
        Control Parent { get; set; }
        DockStyle Dock { get; set; }

        bool OptionsEnabled { get; set; }

        event EventHandler NavigateTraderSettingsClicked;
        event EventHandler NavigateAutoStartPageClicked;

        void SetSettings(StrategyTradeSettings settings);
        StrategyTradeSettings TradeSettings { get; }

        event EventHandler<EventArgs> CloseClicked;
        event EventHandler<EventArgs> AcceptClicked;
        event EventHandler<EventArgs> CancelClicked;
        event EventHandler<EventArgs> ResetClicked;
        event EventHandler<EventArgs> OptionChanged;
    }
}
