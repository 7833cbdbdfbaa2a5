namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Icon of a position in the journals. No caller names a member yet.
    /// </summary>
    public enum PositionIcons
    {
    }
}
