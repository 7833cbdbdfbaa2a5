namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum ProxyType
    {
    }
}
