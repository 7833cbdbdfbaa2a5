namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What an optimizer parameter changes: an indicator's numeric parameter or a protection of
    /// the strategy.
    /// </summary>
    public enum OptimizerParameterType
    {
        StrategyParameter,
        PermanentSL,
        PermanentTP,
        BreakEven
    }
}
