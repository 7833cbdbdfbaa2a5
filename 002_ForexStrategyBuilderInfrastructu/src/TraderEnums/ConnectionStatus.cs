/*
 * Lists the states a trade connection can report; Undefined is the first member, so an unset value
 * reads as Undefined.
 */
namespace ForexStrategyBuilder.Infrastructure.TraderEnums
{
    public enum ConnectionStatus
    {
        Undefined,
        NotConnected,
        WrongPings,
        WrongPing,
        NoTicks,
        Connected,
        Loading,
        ConnectionFailed,
        Disconnection,
        Subscribed
    }
}
