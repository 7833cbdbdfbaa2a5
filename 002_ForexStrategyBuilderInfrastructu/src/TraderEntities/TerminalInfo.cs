namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    public class TerminalInfo
    {
    }
}
