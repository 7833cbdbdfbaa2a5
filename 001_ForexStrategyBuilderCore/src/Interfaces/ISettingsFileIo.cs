using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Interfaces
{
    /// <summary>
    /// Reads and writes the JSON files of the system folder: settings objects, profiles and data
    /// source definitions.
    /// </summary>
    public interface ISettingsFileIo
    {
        T LoadJsonSystemFile<T>(string fileName);
        void SaveJsonSystemFile<T>(T instance, string fileName);
        IProfile LoadProfile(string fileName);
        void SaveProfile(IProfile profile, string fileName);
        IDataSource LoadDataSource(string fileName);
        void SaveDataSource(IDataSource dataSource, string fileName);
        void DeleteFile(string path);
        bool CreateDirIfDoesNotExist(string dirPath);
    }
}
