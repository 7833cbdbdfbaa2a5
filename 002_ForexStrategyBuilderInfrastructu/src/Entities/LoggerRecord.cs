using System;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> One message of the program's log </summary>
    public class LoggerRecord
    {
        /// <summary> Time of logging </summary>
        public DateTime Time { get; set; }

        /// <summary> Kind of message </summary>
        public LoggerTags Tag { get; set; }

        /// <summary> Message text </summary>
        public string Message { get; set; }
    }
}
