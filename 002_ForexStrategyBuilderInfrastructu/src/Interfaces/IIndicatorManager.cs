/*
 * Declares the contract for a component that keeps indicator names in lists: the original set, the
 * custom set, one list for each slot role, and a combined list. It also resets, loads, saves,
 * creates and registers indicators. The lists are exposed as List<string>, not as read-only views.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIndicatorManager
    {
        IEnumerable<string> OriginalIndicatorNames { get; }

        List<string> CustomIndicatorNames { get; }

        List<string> OpenPointIndicators { get; }

        List<string> ClosePointIndicators { get; }

        List<string> OpenFilterIndicators { get; }

        List<string> CloseFilterIndicators { get; }

        List<string> ClosingIndWithFilters { get; }

        List<string> AllIndicatorsNames { get; }

        void ResetCustomIndicators(IEnumerable<IIndicator> indicatorList);

        void CombineAllIndicators();

        /// <summary>
        /// Takes a SlotTypes value and returns one name list. The interface does not fix which of
        /// the lists above that is.
        /// </summary>
        List<string> GetIndicatorNames(SlotTypes slotType);

        void LoadCustomIndicators();

        void SaveIndicator(string sourceCode, string fileName);

        IIndicator GetAverageTrueRange();

        IIndicator CreateIndicator(string indicatorName);

        void AddUpdateCustomIndicator(IIndicator indicator);
    }
}
