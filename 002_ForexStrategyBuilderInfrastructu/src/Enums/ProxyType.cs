namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Proxy for web requests: none, the system's own, or a custom address with credentials.
    /// </summary>
    public enum ProxyType
    {
        None,
        Auto,
        Custom
    }
}
