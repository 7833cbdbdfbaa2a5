using System;
using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary> One message of the trade journal, from one connection </summary>
    public class JournalRecord
    {
        public JournalRecord(JournalIcons icon, DateTime time, int connectionId, string strategyName, string message)
        {
            Icon = icon;
            Time = time;
            ConnectionId = connectionId;
            StrategyName = strategyName;
            Message = message;
        }

        /// <summary> Icon shown beside the message </summary>
        public JournalIcons Icon { get; private set; }

        /// <summary> Time of the message </summary>
        public DateTime Time { get; private set; }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }

        /// <summary> Message text </summary>
        public string Message { get; private set; }
    }
}
