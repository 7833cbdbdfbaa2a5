using System;
using ForexStrategyBuilder.Infrastructure;
using Xunit;

namespace ForexStrategyBuilder.Tests
{
    public class ExceptionManagerTests
    {
        [Fact]
        public void PublishNeverThrows()
        {
            ExceptionManager.Publish(new InvalidOperationException("x"), this, null);
        }
    }
}
