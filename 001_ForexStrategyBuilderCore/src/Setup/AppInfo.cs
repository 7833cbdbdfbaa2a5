using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// The running program's version, read from the start-up values.
    /// </summary>
    public class AppInfo : IAppInfo
    {
        public AppInfo()
        {
            IInitData initData = new InitData();
            ProgramVersion = initData.VersionNumber;
            ProgramVersionText = initData.ProgramVersion;
        }

        public string ProgramVersion { get; private set; }
        public string ProgramVersionText { get; private set; }
    }
}
