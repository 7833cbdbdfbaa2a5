/*
 * Declares a startup check of a strategy, profile and indicator choices that returns its result as
 * a string.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IGeneratorValidator
    {
        string ValidateStartup(IStrategy strategy, IProfile profile, IndicatorNamesBySlots generatorIndicators);
    }
}
