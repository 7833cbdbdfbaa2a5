/*
 * Declares one parameterless Initialize method for a module.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IModule
    {
        void Initialize();
    }
}
