/*
 * Two-state start/stop flag; Start is 0 and so is the default.
 */
namespace ForexStrategyBuilder.Presentation.Enums
{
    public enum StartStopStatus
    {
        Start,
        Stop
    }
}
