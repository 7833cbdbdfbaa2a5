using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the results of a completed comparator run. </summary>
    public class ComparatorDtoEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the ComparatorDtoEventArgs class. </summary>
        public ComparatorDtoEventArgs(ComparatorDto comparatorDto)
        {
            ComparatorDto = comparatorDto;
        }

        /// <summary> Comparator results </summary>
        public ComparatorDto ComparatorDto { get; private set; }
    }
}
