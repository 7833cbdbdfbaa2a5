/*
 * View contract that redraws a balance chart from a DTO, a data set and a profile.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IBalanceChartPage
    {
        void UpdateBalanceChart(BalanceChartDto chartDto, IDataSet dataSet, IProfile profile);
    }
}
