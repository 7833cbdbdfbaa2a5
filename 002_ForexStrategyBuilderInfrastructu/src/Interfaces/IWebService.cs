using ForexStrategyBuilder.Infrastructure.Entities;
using System.Net;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// Opens web pages and downloads data, using the proxy settings of the application.
    /// </summary>
    public interface IWebService
    {
        #region Go to service methods
        /// <summary>
        /// Opens the contact mail address.
        /// </summary>
        void GoToContactsEmail();
        /// <summary>
        /// Opens the web page that matches the tag.
        /// </summary>
        void GoToWebTag(string tag);
        #endregion

        /// <summary>
        /// Web client already set up with the proxy settings of the application.
        /// </summary>
        WebClient GetWebClient();
        /// <summary>
        /// Proxy built from the application settings.
        /// </summary>
        WebProxy GetWebProxy();

        /// <summary>
        /// Failures come back in the result instead of as an exception.
        /// </summary>
        OperationResult<byte[]> DownloadData(string url);
        OperationResult<string> DownloadString(string url);

        /// <summary>
        /// Checks whether the internet can be reached.
        /// </summary>
        bool IsInternet();
    }
}
