/*
 * Carries one optimizer parameter's settings together with the option fields of IOptimizerOption.
 * It names the slot and parameter, keeps the initial and current values beside their text forms
 * and holds double limits. Three NudDto objects hold the minimum, maximum and step settings. Clone
 * returns a copy whose three NudDto members are new objects, while the other fields are copied by
 * value or by reference.
 */
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Entities
{
  public class OptimizerParameterDto : IOptimizerOption
  {
    public OptimizerParameterType ParameterType { get; set; }
    public int SlotNumber { get; set; }
    public string ParameterName { get; set; }
    public bool ParameterCheck { get; set; }

    public bool OptionChecked { get; set; }
    public string OptionText { get; set; }
    public object OptionTag { get; set; }
    public int Point { get; set; }
    public bool OptionEnable { get; set; }

    public int NumParam { get; set; }

    public string InitialValueText { get; set; }
    public double InitialValue { get; set; }

    public string CurrentValueText { get; set; }
    public double CurrentValue { get; set; }

    public double Minimum { get; set; }
    public double Maximum { get; set; }
    public NudDto NudMinimum { get; set; }
    public NudDto NudMaximum { get; set; }
    public NudDto NudStep { get; set; }

    /// <summary>
    /// NudMaximum, NudMinimum and NudStep must all be non-null, since each is cloned here.
    /// OptionTag is copied by reference, so the copy and the source share that object.
    /// </summary>
    public IOptimizerOption Clone()
    {
      return new OptimizerParameterDto
      {
        ParameterType = ParameterType,
        SlotNumber = SlotNumber,
        ParameterName = ParameterName,
        ParameterCheck = ParameterCheck,
        OptionChecked = OptionChecked,
        OptionText = OptionText,
        OptionTag = OptionTag,
        Point = Point,
        InitialValue = InitialValue,
        InitialValueText = InitialValueText,
        CurrentValue = CurrentValue,
        CurrentValueText = CurrentValueText,
        OptionEnable = OptionEnable,
        Minimum = Minimum,
        Maximum = Maximum,
        NudMaximum = NudMaximum.Clone(),
        NudMinimum = NudMinimum.Clone(),
        NudStep = NudStep.Clone(),
        NumParam = NumParam
      };
    }
  }
}
