/*
 * Event data wrapping the StrategyProperties passed to its constructor, exposed through a settable
 * property with no null check.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Events
{
    public class StrategyPropertiesChangedEventArgs : EventArgs
    {
        public StrategyPropertiesChangedEventArgs(StrategyProperties properties)
        {
            Properties = properties;
        }

        public StrategyProperties Properties { get; set; }
    }
}
