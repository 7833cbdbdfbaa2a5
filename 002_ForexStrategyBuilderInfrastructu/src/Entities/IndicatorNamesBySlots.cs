using System.Collections.Generic;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> Indicator names by slot type. A new instance has empty lists. </summary>
    public class IndicatorNamesBySlots
    {
        public IndicatorNamesBySlots()
        {
            OpenSlotIndicators = new List<string>();
            OpenFilterIndicators = new List<string>();
            CloseSlotIndicators = new List<string>();
            CloseFilterIndicators = new List<string>();
            ClosingIndicatorsWithClosingFilters = new List<string>();
        }

        /// <summary> Opening point indicators </summary>
        public List<string> OpenSlotIndicators { get; set; }

        /// <summary> Opening logic condition indicators </summary>
        public List<string> OpenFilterIndicators { get; set; }

        /// <summary> Closing point indicators </summary>
        public List<string> CloseSlotIndicators { get; set; }

        /// <summary> Closing logic condition indicators </summary>
        public List<string> CloseFilterIndicators { get; set; }

        /// <summary> Closing point indicators that allow closing logic conditions </summary>
        public List<string> ClosingIndicatorsWithClosingFilters { get; set; }

        /// <summary> A deep copy: the lists are copied too </summary>
        public IndicatorNamesBySlots GetClone()
        {
            return new IndicatorNamesBySlots
            {
                OpenSlotIndicators = new List<string>(OpenSlotIndicators),
                OpenFilterIndicators = new List<string>(OpenFilterIndicators),
                CloseSlotIndicators = new List<string>(CloseSlotIndicators),
                CloseFilterIndicators = new List<string>(CloseFilterIndicators),
                ClosingIndicatorsWithClosingFilters = new List<string>(ClosingIndicatorsWithClosingFilters)
            };
        }
    }
}
