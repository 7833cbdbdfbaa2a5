namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDataSet
    {
    }
}
