/*
 * Declares one parameterless Initialize method, with the same signature as IModule.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IOnStartup
    {
        void Initialize();
    }
}
