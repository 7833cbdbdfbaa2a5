/*
 * Checks three infrastructure rules without a host: DataId equality and its string round trip, the
 * depth of IndicatorNamesBySlots.GetClone, and ExceptionManager publishing one exception once.
 */
using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Tests.Core;
using Xunit;

namespace ForexStrategyBuilder.Tests.Infrastructure
{
    public class EntityRulesTests
    {
        [Fact]
        public void DataIdKeysADictionaryAndRoundTripsItsString()
        {
            var first = new DataId("Broker", "EURUSD", DataPeriod.H1);
            var same = new DataId("Broker", "EURUSD", DataPeriod.H1);
            // ContainsKey finds an equal, separately built id only if DataId's Equals and
            // GetHashCode both compare its values.
            var map = new Dictionary<DataId, int> { { first, 1 } };

            Assert.True(map.ContainsKey(same));
            Assert.False(map.ContainsKey(new DataId("Broker", "EURUSD", DataPeriod.H4)));
            // Converting to text and parsing it back must give an equal id.
            Assert.Equal(first, new DataId(first.ToString()));
        }

        [Fact]
        public void IndicatorNamesCloneIsDeep()
        {
            var names = new IndicatorNamesBySlots();
            names.OpenSlotIndicators.Add("Bar Opening");

            IndicatorNamesBySlots clone = names.GetClone();
            clone.OpenSlotIndicators.Add("Moving Average");

            Assert.Single(names.OpenSlotIndicators);
            Assert.Equal(2, clone.OpenSlotIndicators.Count);
        }

        [Fact]
        public void ExceptionHookLogsOnceAndNeverThrows()
        {
            var logger = new ListLogger();
            // Logger is static, so the finally block resets it and later code logs nothing into
            // this list.
            ExceptionManager.Logger = logger;
            try
            {
                var exception = new InvalidOperationException("boom");
                // The same exception, published twice with and without the third argument, must be
                // logged once.
                ExceptionManager.Publish(exception, this, null);
                ExceptionManager.Publish(exception, this);

                Assert.Single(logger.Errors);
                Assert.Contains("boom", logger.Errors[0]);
            }
            finally
            {
                ExceptionManager.Logger = null;
            }
        }
    }
}
