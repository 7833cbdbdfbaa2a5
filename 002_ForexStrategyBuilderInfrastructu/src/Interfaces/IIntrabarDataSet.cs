/*
 * Holds intrabar data for one DataId: a flag, a count of loaded periods, an array of periods, and
 * a jagged Bar array with two int arrays beside it. It also carries statistics, error messages and
 * a modelling quality figure.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIntrabarDataSet
    {
        DataId DataId { get; set; }
        bool IsIntraBarData { get; set; }
        int LoadedIntraBarPeriods { get; set; }
        DataPeriod[] IntraBarsPeriods { get; set; }
        Bar[][] IntraBarData { get; set; }
        int[] IntraBarBars { get; set; }
        int[] IntraBars { get; set; }
        List<IntrabarDataStats> Stats { get; set; }
        List<string> ErrorMessages { get; set; }
        double ModellingQuality { get; set; }
    }
}
