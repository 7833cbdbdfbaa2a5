/*
 * Holds program version text and the maximum counts of opening and closing filters, all settable.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IInitData
    {
        string ProgramVersion { get; set; }
        string VersionNumber { get; set; }
        int MaxOpenFilters { get; set; }
        int MaxCloseFilters { get; set; }
    }
}
