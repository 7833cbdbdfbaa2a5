/*
 * Starts and stops reporting, and takes a CryptoLicense through a write-only property.
 */
using LogicNP.CryptoLicensing;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IReporterService
    {
        CryptoLicense License { set; }
        void ManageStarted();
        void ManageStop();
    }
}
