// Stand-in for the usage statistics reporter's licence kinds (the reporter cannot be had here).
namespace ProgReporter
{
    public enum LicenseType
    {
        Unlicensed,
        Evaluation,
        EvaluationExpired,
        Licensed
    }
}
