/*
 * Holds the state of one strategy slot: indicator parameters, slot number, logical group, signal
 * shift and repeat, symbol, period, the list of indicator names, warning text and a
 * professional-mode flag. Clone takes the indicator parameters from their own Clone and copies the
 * name array, so replacing an array element in the copy leaves the source unchanged.
 */
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Entities
{
  public class StrategySlotDto
  {
    public IIndicatorParam IndicatorParam { get; set; }
    public int SlotNumber { get; set; }
    public string LogicalGroup { get; set; }
    public int SignalShift { get; set; }
    public int SignalRepeat { get; set; }
    public string IndicatorSymbol { get; set; }
    public DataPeriod IndicatorPeriod { get; set; }
    public string[] IndicatorsList { get; set; }
    public string WarningMessage { get; set; }
    public bool IsProfessionalMode { get; set; }

    /// <summary>
    /// IndicatorParam and IndicatorsList must be non-null, since both are cloned.
    /// </summary>
    public StrategySlotDto Clone()
    {
      return new StrategySlotDto
      {
        IndicatorParam = IndicatorParam.Clone(),
        SlotNumber = SlotNumber,
        LogicalGroup = LogicalGroup,
        SignalShift = SignalShift,
        SignalRepeat = SignalRepeat,
        IndicatorSymbol = IndicatorSymbol,
        IndicatorPeriod = IndicatorPeriod,
        IndicatorsList = (string[])IndicatorsList.Clone(),
        WarningMessage = WarningMessage,
        IsProfessionalMode = IsProfessionalMode
      };
    }
  }
}
