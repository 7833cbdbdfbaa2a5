namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class ComparatorDtoEventArgs
    {
    }
}
