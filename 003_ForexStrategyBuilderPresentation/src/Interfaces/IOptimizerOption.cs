/*
 * Describes one optimizable parameter row. It holds the parameter type and slot, the initial,
 * current, minimum and maximum values, three NudDto objects for the minimum, maximum and step
 * editors, a point count, and the enabled and checked state. Clone returns another
 * IOptimizerOption.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the optimizer option UI strip.
    /// </summary>
    public interface IOptimizerOption
    {
        OptimizerParameterType ParameterType { get; set; }

        int SlotNumber { get; set; }

        /// <summary>
        /// Typed as object, so a reader must cast it to whatever type was stored.
        /// </summary>
        Object OptionTag { get; set; }

        bool OptionChecked { get; set; }

        double InitialValue { get; set; }

        double CurrentValue { get; set; }

        double Minimum { get; set; }

        double Maximum { get; set; }

        NudDto NudMinimum { get; set; }

        NudDto NudMaximum { get; set; }

        NudDto NudStep { get; set; }

        int Point { get; set; }

        bool OptionEnable { get; set; }

        int NumParam { get; set; }

        IOptimizerOption Clone();
    }
}
