/*
 * Runs one indicator instance through each slot type it accepts: Initialize, then Calculate on the
 * data set, then a check of every component. Messages are collected per slot and component, and
 * the test passes only when none were written.
 */
using System;
using System.Text;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Tests a custom indicator: in every slot type it allows, it must calculate on the data set
    /// without an error and give components of one value a bar, with a first bar inside the data
    /// and real numbers from the first bar on.
    /// </summary>
    public class IndicatorTester : IIndicatorTester
    {
        public bool CustomIndicatorThoroughTest(IIndicator indicator, IDataSet dataSet, out string errorsList)
        {
            var errors = new StringBuilder();
            foreach (SlotTypes slotType in Enum.GetValues(typeof(SlotTypes)))
            {
                if (!indicator.TestPossibleSlot(slotType))
                    continue;

                try
                {
                    // The same instance is re-initialized for each slot, so after the test it
                    // holds the state of the last accepted slot type.
                    indicator.Initialize(slotType);
                    indicator.Calculate(dataSet);
                }
                catch (Exception exception)
                {
                    errors.AppendLine(string.Format("{0}: {1}", slotType, exception.Message));
                    // After a thrown error, the components are not checked for that slot, since
                    // they may be left over from an earlier slot.
                    continue;
                }

                foreach (IndicatorComp component in indicator.Component)
                    TestComponent(slotType, component, dataSet.Bars, errors);
            }

            errorsList = errors.ToString();
            return errors.Length == 0;
        }

        /// <summary>
        /// Stops at the first problem of a component, and values before FirstBar are not checked.
        /// For 100 bars, a FirstBar of 100 is rejected, while 99 checks only the last value.
        /// </summary>
        private static void TestComponent(SlotTypes slotType, IndicatorComp component, int bars, StringBuilder errors)
        {
            string name = string.Format("{0}, {1}", slotType, component.CompName);
            if (component.Value == null || component.Value.Length != bars)
            {
                errors.AppendLine(string.Format("{0}: the component must have {1} values.", name, bars));
                return;
            }

            if (component.FirstBar < 0 || component.FirstBar >= bars)
            {
                errors.AppendLine(string.Format("{0}: the first bar {1} is outside the data.", name, component.FirstBar));
                return;
            }

            for (int bar = component.FirstBar; bar < bars; bar++)
                if (double.IsNaN(component.Value[bar]) || double.IsInfinity(component.Value[bar]))
                {
                    errors.AppendLine(string.Format("{0}: the value at bar {1} is not a number.", name, bar));
                    return;
                }
        }
    }
}
