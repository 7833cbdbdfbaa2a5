/*
 * Holds a decimal range, a current value, a step size and a decimal-place count, and Clone copies
 * all five into a new instance.
 */
namespace ForexStrategyBuilder.Presentation.Entities
{
  public class NudDto
  {
    /// <summary>
    /// Defaults give a range of 0 to 100 in steps of 1, starting at 0 with no decimal places.
    /// </summary>
    public NudDto()
    {
      Minimum = 0;
      Maximum = 100;
      Value = 0;
      DecimalPlaces = 0;
      Increment = 1;
    }

    public decimal Minimum { get; set; }
    public decimal Maximum { get; set; }
    public decimal Value { get; set; }
    public decimal Increment { get; set; }
    public int DecimalPlaces { get; set; }

    public NudDto Clone()
    {
      return new NudDto
      {
        Minimum = Minimum,
        Maximum = Maximum,
        Value = Value,
        DecimalPlaces = DecimalPlaces,
        Increment = Increment
      };
    }
  }
}
