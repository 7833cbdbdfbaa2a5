using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the General Settings page
    /// </summary>
    public interface IGeneralSettings
    {
        /// <summary>
        /// Sets the flag that indicates a report for changes needed
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Profile names are write-only; the presenter fills the list and reads back only the
        /// selected name, which should be one of the names set here.
        /// </summary>
        string[] ProfilesNames { set; }
        string SelectedProfileName { get; set; }

        /// <summary>
        /// Sets the names of the themes
        /// </summary>
        string[] ThemeNames { set; }

        /// <summary>
        /// Gets or sets the flag whether to trade until the margin call
        /// </summary>
        bool TradeUntilMarginCall { get; set; }
        
        /// <summary>
        /// Gets or sets the Autoscan flag
        /// </summary>
        bool Autoscan { get; set; }

        /// <summary>
        /// Gets or Sets the Name of the theme
        /// </summary>
        string SelectedThemeName { get; set; }

        /// <summary>
        /// Gets or sets the flag to show price above the Balance/Equity chart
        /// </summary>
        bool ShowPriceChartOnAccountChart { get; set; }

        /// <summary>
        /// Gets or sets a flag to shows waiting long/short lines on Balance/Equity chart
        /// </summary>
        bool ShowLongShortBalanceOnAccountChart { get; set; }

        /// <summary>
        /// Gets or sets the flag to show the tooltip panel over selected slot
        /// </summary>
        bool ShowToolTipPanelOverStrategySlot { get; set; }

        /// <summary>
        /// Proxy settings used for network access; the password is held as plain text in this
        /// property.
        /// </summary>
        ProxyType ProxyType { get; set; }
        string ProxyAddress { get; set; }
        string ProxyUsername { get; set; }
        string ProxyPassword { get; set; }

        /// <summary>
        /// Gets or sets the flag to automatically download the updates
        /// </summary>
        bool IsInstallUpdatesAutomatically { get; set; }

        /// <summary>
        /// Gets or sets the flag to participate the customer experience
        /// </summary>
        bool IsParticipateCustomerExperienceProgram { get; set; }
    }
}
