using System.Drawing;
using System.Reflection;
using ForexStrategyBuilder.Presentation.Utilis;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    public class ResourcesTests
    {
        [Fact]
        public void ImagePropertyReturnsAnImage()
        {
            var resources = typeof(PaintService).Assembly.GetType("ForexStrategyBuilder.Presentation.Properties.Resources");
            var image = resources.GetProperty("close_blue", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

            Assert.IsType<Bitmap>(image);
        }
    }
}
