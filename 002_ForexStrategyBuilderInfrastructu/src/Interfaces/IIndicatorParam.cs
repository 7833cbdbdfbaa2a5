using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// The parameters of an indicator in a slot: five list, six numeric and two check parameters.
    /// The first list parameter holds the logic rule.
    /// </summary>
    public interface IIndicatorParam
    {
        string IndicatorName { get; }
        SlotTypes SlotType { get; }
        ExecutionTime ExecutionTime { get; }

        /// <summary> True when the indicator may use another symbol or a longer period. </summary>
        bool IsAllowLTF { get; }

        ListParam[] ListParam { get; }
        NumericParam[] NumParam { get; }
        CheckParam[] CheckParam { get; }

        /// <summary> A deep copy: the parameter objects are copied too. </summary>
        IIndicatorParam Clone();

        /// <summary> The enabled parameters, one per line, with translated captions. </summary>
        string ToString(ITranslationManager tm);
    }
}
