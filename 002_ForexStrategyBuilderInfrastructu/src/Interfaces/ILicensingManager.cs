/*
 * Declares license handling: status and machine code queries, validity and evaluation checks,
 * setting a code with a bool result, deactivation and a finishing call.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ILicensingManager
    {
        string LicenseInfo { get; }
        string GetAllStatusExceptionsAsString();
        void ProceedLicensing();
        bool IsLicenseValid();
        bool IsEvaluationLicense();
        string GetMachineCode();
        bool SetLicenseCode(string code);
        void FinishWork();
        void DeactivateLicense();
    }
}
