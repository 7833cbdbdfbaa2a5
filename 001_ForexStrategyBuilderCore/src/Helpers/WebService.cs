using System;
using System.Diagnostics;
using System.Net;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.RedLine;

namespace ForexStrategyBuilder.Core.Helpers
{
    /// <summary>
    /// Receives data from the Web.
    /// </summary>
    public class WebService : IWebService
    {
        private readonly ISettings settings;

        public WebService(ISettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(@"settings");

            this.settings = settings;
        }

        //--------------------------------------------
        // Commands

        /// <summary>
        /// Opens service 'Our email'.
        /// </summary>
        public void GoToContactsEmail()
        {
            try
            {
                LinkCommand("mailto:" + Configuration.SupportEmail);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the specified page.
        /// </summary>
        public void GoToWebTag(string tag)
        {
            try
            {
                string link = tag == "purchase"
                    ? Configuration.PurchaseUrl
                    : "http://vendor-site.example/goto.php?tag=" + tag;

                LinkCommand(link);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Gets a web client that uses the configured proxy.
        /// </summary>
        public WebClient GetWebClient()
        {
            try
            {
                // A null proxy here (the Browser setting) is replaced by the system default proxy.
                WebClient webClient = new WebClient { Proxy = GetWebProxy() ?? WebRequest.DefaultWebProxy };
                return webClient;
            }
            catch
            {
                throw;
            }
        }

        public WebProxy GetWebProxy()
        {
            try
            {
                WebProxy webProxy = new WebProxy();

                // A stored value that matches no ProxyType member falls through and returns an
                // empty WebProxy.
                switch ((ProxyType)settings.ProxyType)
                {
                    case ProxyType.Auto:
                        // The Browser choice returns null; GetWebClient then uses the system
                        // default proxy.
                        webProxy = null;
                        break;
                    case ProxyType.Custom:
                        // The address must be filled; credentials are added when user name and
                        // password are both filled. If the address is empty, the Manual setting
                        // yields an empty WebProxy with no address, which means a direct
                        // connection.
                        if (!string.IsNullOrEmpty(settings.ProxyAddress))
                        {
                            webProxy.Address =
                                new Uri(settings.ProxyAddress);
                            if (!string.IsNullOrEmpty(settings.ProxyUsername)
                                && !string.IsNullOrEmpty(settings.ProxyPassword))
                                webProxy.Credentials = new NetworkCredential(
                                    settings.ProxyUsername,
                                    settings.ProxyPassword);
                        }
                        break;
                    case ProxyType.None:
                        break;
                }
                return webProxy;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Downloads the resource with the specified URI as a byte array.
        /// </summary>
        public OperationResult<byte[]> DownloadData(string url)
        {
            try
            {
                OperationResult<byte[]> result;

                try
                {
                    byte[] buffer = GetWebClient().DownloadData(url);
                    result = new OperationResult<byte[]>(buffer);
                }
                catch (WebException ex)
                {
                    // Only WebException is turned into a failed result with an empty buffer. A
                    // null or malformed url, for example, still throws to the caller.
                    result = new OperationResult<byte[]>(new byte[0], ex.Message);
                }
                return result;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Downloads the resource with the specified URI as a string.
        /// </summary>
        public OperationResult<string> DownloadString(string url)
        {
            try
            {
                OperationResult<string> result;

                try
                {
                    // The WebClient is not disposed after the download.
                    string resultString = GetWebClient().DownloadString(url);
                    result = new OperationResult<string>(resultString);
                }
                catch (WebException ex)
                {
                    result = new OperationResult<string>(string.Empty, ex.Message);
                }
                return result;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Determine whether network connection is available.
        /// </summary>
        public bool IsInternet()
        {
            try
            {
                bool connectionPassed = false;
                try
                {
                    using (var wc = GetWebClient())
                    {
                        // Success means only that the first response stream opened. Any exception
                        // at all, including a proxy setup error, counts as offline.
                        using (var stream = wc.OpenRead("http://www.google.com"))
                        {
                            connectionPassed = true;
                        }
                    }
                }
                catch
                {
                    connectionPassed = false;
                }
                return connectionPassed;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a link.
        /// </summary>
        private static void LinkCommand(string link)
        {
            try
            {
                try
                {
                    // Process.Start hands the link to the shell, so mailto: and http links open in
                    // the user's default handlers. Failures are written to the console and not
                    // reported.
                    Process.Start(link);
                }
                catch (Exception ex)
                {
                    // The Link is not readable.
                    Console.WriteLine(ex.Message);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
