/*
 * Declares a single call that turns a strategy into a BbCode string.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IBbCodeService
    {
        string GetBbCode(IStrategy strategy);
    }
}
