/*
 * Tracks trader connections by int id: AddConnection returns the ITraderActions for a new id,
 * GetTraderActions looks one up, and GetConnections lists the ids tied to a strategy name.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    public interface ITraderManager
    {
        int[] Connections { get; }

        ITraderActions AddConnection(int connectionId);

        void RemoveConnection(int connectionId);

        bool ContainsId(int connectionId);
        int[] GetConnections(string strategyName);
        ITraderActions GetTraderActions(int connectionId);

        ValidationResponce ValidateId(string connectionId);
        string GetStrategyName(int connectionId);
    }
}
