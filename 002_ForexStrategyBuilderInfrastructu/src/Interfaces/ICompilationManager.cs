/*
 * Declares loading, checking and compiling of source code and library settings. LoadSourceFile and
 * CompileSourceCode report failures through an out error string, while CompileSourceToDll takes a
 * target path and returns nothing.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ICompilationManager
    {
        void LoadLibrarySettings(string path);
        void SaveLibrarySettings(string path);
        string LoadSourceFile(string path, out string error);
        bool IsSourceCompiled(string sourcePath, string libDirPath);
        object CompileSourceCode(string source, string name, Type type, out string error);
        void CompileSourceToDll(string sourceCode, string targetPath);
        void AddRecord(LibRecord record);
    }
}
