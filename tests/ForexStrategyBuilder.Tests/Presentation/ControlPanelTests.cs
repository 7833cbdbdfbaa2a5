/*
 * Drives the data sources, symbols and general settings pages through controls found by name. Two
 * tests restart the host over the same user folders to show that a change outlives the program's
 * closing. Each of them disposes whichever host is current in a finally block.
 */
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary> The control panel's pages, driven through their controls as a user does. </summary>
    public class ControlPanelTests
    {
        private static T Find<T>(Control page, string name) where T : Control
        {
            // Searches all nested children; Single throws unless exactly one control has the name.
            return (T) page.Controls.Find(name, true).Single();
        }

        [Fact]
        public void DataSourceAddedIsListedAfterARestart()
        {
            var host = new PageHost();
            try
            {
                var page = host.Show<DataSourcesPage>("Data Sources");
                Find<TextBox>(page, "tbxNewDataSourceName").Text = "Broker Data";
                Find<Button>(page, "btnAdd").PerformClick();
                // Adding the source selects it.
                Assert.Equal("Broker Data", page.SelectedDataSourceName);

                // Restart disposes the old form and returns a new host over the same folders, so
                // host now names the new one for the finally block.
                host = host.Restart();
                page = host.Show<DataSourcesPage>("Data Sources");
                Assert.Contains("Broker Data", page.DataSourceNames);
                page.SelectedDataSourceName = "Broker Data";
                // The new source's data directory reads the same as its name.
                Assert.Equal("Broker Data", page.SettingsDataDirectory);
            }
            finally
            {
                host.Dispose();
            }
        }

        [Fact]
        public void SymbolsPageOpensOnADataSourceThatHoldsNoSymbols()
        {
            using (var host = new PageHost())
            {
                var dataSourceManager = host.Resolve<IDataSourceManager>();
                dataSourceManager.AddDataSource("Broker Data", "Broker Data");
                IDataSource dataSource = dataSourceManager.GetDataSource("Broker Data");
                // The source is stored again without any instruments and made last used, so the
                // symbols page opens on it.
                dataSource.InstrumentProperties.Clear();
                dataSourceManager.ChangeDataSource("Broker Data", dataSource);
                dataSourceManager.LastUsedDataSourceName = "Broker Data";

                var page = host.Show<SymbolsPage>("Symbols");
                Assert.Equal("Broker Data", page.SelectedDataSourceName);
                // An empty source gives an empty symbols list, and the page still opens.
                Assert.Empty(Find<ListBox>(page, "lbxSymbols").Items);
            }
        }

        [Fact]
        public void ChangedGeneralSettingIsSaved()
        {
            var host = new PageHost();
            try
            {
                var page = host.Show<GeneralSettings>("General");
                bool autoscan = page.Autoscan;
                // Flips autoscan and switches the proxy to a custom address; the restart's closing
                // steps run before these are read back.
                Find<CheckBox>(page, "cbxAutoscan").Checked = !autoscan;
                Find<RadioButton>(page, "rbProxyCustom").Checked = true;
                Find<TextBox>(page, "tbxProxyAddress").Text = "proxy.local:8080";

                host = host.Restart();
                page = host.Show<GeneralSettings>("General");
                Assert.Equal(!autoscan, page.Autoscan);
                Assert.Equal("proxy.local:8080", page.ProxyAddress);
            }
            finally
            {
                host.Dispose();
            }
        }
    }
}
