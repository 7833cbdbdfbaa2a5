namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// How the optimizer parameters were last selected.
    /// </summary>
    public enum OptimizerSelectParams
    {
        All,
        None,
        Random
    }
}
