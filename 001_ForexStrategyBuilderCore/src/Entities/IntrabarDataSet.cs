/*
 * Plain state holder for the intrabar data of one data set: every member is a settable
 * auto-property with no checks, so keeping the arrays' lengths and counts consistent with one
 * another falls to the code that fills and reads them.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Entities
{
    /// <summary>
    /// The shorter-period bars inside each bar of a data set, filled in by DataHolder.
    /// </summary>
    public class IntrabarDataSet : IIntrabarDataSet
    {
        public DataId DataId { get; set; }
        public bool IsIntraBarData { get; set; }
        public int LoadedIntraBarPeriods { get; set; }
        public DataPeriod[] IntraBarsPeriods { get; set; }
        public Bar[][] IntraBarData { get; set; }
        public int[] IntraBarBars { get; set; }
        public int[] IntraBars { get; set; }
        public List<IntrabarDataStats> Stats { get; set; }
        public List<string> ErrorMessages { get; set; }
        public double ModellingQuality { get; set; }
    }
}
