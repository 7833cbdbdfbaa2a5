using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the symbol whose usage changed. </summary>
    public class SymbolChangedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the SymbolChangedEventArgs class. </summary>
        public SymbolChangedEventArgs(string symbol)
        {
            Symbol = symbol;
        }

        /// <summary> Symbol </summary>
        public string Symbol { get; private set; }
    }
}
