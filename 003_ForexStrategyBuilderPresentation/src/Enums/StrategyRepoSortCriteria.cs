/*
 * Sort keys for strategy repository lists; Created is 0, the default.
 */
namespace ForexStrategyBuilder.Presentation.Enums
{
    public enum StrategyRepoSortCriteria
    {
        Created,
        Title,
        Symbol,
        Period,
        Downloads,
        Views,
        Rating,
        Comments
    }
}
