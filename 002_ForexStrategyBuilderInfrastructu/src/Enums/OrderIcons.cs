namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Icon of an order in the journals. No caller names a member yet.
    /// </summary>
    public enum OrderIcons
    {
    }
}
