// Stand-in for the licence library's status enum (the library and its licence server cannot be had here).
namespace LogicNP.CryptoLicensing
{
    public enum LicenseStatus
    {
        NotValidated,
        Valid,
        InValid
    }
}
