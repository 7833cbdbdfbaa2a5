/*
 * Keeps library records to tell whether a source is compiled into a library folder, with settings
 * persisted by path.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Core.Interfaces
{
	public interface ILibraries
    {
        bool IsSourceCompiled(string sourcePath, string libDirPath);
        void AddRecord(LibRecord record);
        void LoadSettings(string path);
        void SaveSettings(string path);
	}
}
