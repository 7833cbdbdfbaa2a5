/*
 * Updates an entry by StrategyMeta or removes one by path, and exposes a LastStrategiesChanged
 * event.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ILastStrategiesManager
    {
        event EventHandler LastStrategiesChanged;
        void UpdateStrategy(StrategyMeta meta);
        void RemoveStrategy(string path);
    }
}
