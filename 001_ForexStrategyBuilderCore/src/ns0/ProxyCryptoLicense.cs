/*
 * Subclasses the CryptoLicensing license type so that each web request it initializes uses the
 * proxy supplied at construction.
 */
namespace ns0
{
    using ForexStrategyBuilder.Infrastructure;
    using System;
    using System.Net;
    using LogicNP.CryptoLicensing;

    internal sealed class ProxyCryptoLicense : CryptoLicense
    {
        private readonly WebProxy proxy;

        public ProxyCryptoLicense(WebProxy webProxy)
        {
            proxy = webProxy;
        }

        public override void InitWebRequest(HttpWebRequest request)
        {
            try
            {
                // Failures are published together with the request and then rethrown.
                request.Proxy = proxy;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, request);
                throw;
            }
        }
    }
}
