namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDataSource
    {
    }
}
