namespace ForexStrategyBuilder.Infrastructure.Events
{
    public class SymbolChangedEventArgs
    {
    }
}
