/*
 * Starts testing a collection of strategies under MultiTesterSettings and can be stopped. It
 * reports progress, calculated, collected and optimization counts as numbers through events, along
 * with logged text messages and a ready signal.
 */
using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IMultiTesterService
    {
        bool IsWorking { get; }
        void Start(IEnumerable<IStrategy> strategies, MultiTesterSettings settings);
        void Stop();
        event EventHandler<ProgressNumberEventArgs> ProgressChanged;
        event EventHandler<ProgressNumberEventArgs> CalculatedChanged;
        event EventHandler<ProgressNumberEventArgs> CollectedChanged;
        event EventHandler<ProgressNumberEventArgs> OptimizationProgressChanged;
        event EventHandler<TextMessageEventArgs> MessageLogged;
        event EventHandler<EventArgs> ServiceReady;
    }
}
