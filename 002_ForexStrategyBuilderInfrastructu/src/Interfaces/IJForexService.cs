/*
 * Describes an importer with JForexSettings, a working flag, and start and stop calls, plus
 * initialize and finalize steps. It reports text messages, completion, and current and total
 * progress through events.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IJForexService
    {
        JForexSettings Settings { get; set; }
        bool IsWorking { get; }
        void InitializeImporter();
        void FinalizeImporter();
        void StartImport();
        void StopImport();
        event EventHandler<TextMessageEventArgs> MessageShown;
        event EventHandler<EventArgs> ImportFinished;
        event EventHandler<ProgressNumberEventArgs> CurrentProgressChanged;
        event EventHandler<ProgressNumberEventArgs> TotalProgressChanged;
    }
}
