/*
 * Cleaning steps for an IDataSet: gap filling returns nothing and so works on the given set, while
 * the other cuts return a data set and CheckData reports through an OperationResult.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IDataFiltering
    {
        void FillInDataGaps(IDataSet dataSet);
        IDataSet CutBadData(IDataSet dataSet);
        IDataSet DataHorizon(IDataSet dataSet);
        IDataSet CutData(IDataSet dataSet, int startBar, int length);
        OperationResult<string> CheckData(IDataSet dataSet);
        IDataSet CutOffSatSunData(IDataSet dataSet);
    }
}
