/*
 * Compiles C# source either to an in-memory Assembly, with errors returned in a dictionary, or
 * straight to a DLL file.
 */
using System.Collections.Generic;
using System.Reflection;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface ICSharpCompiler
    {
        Assembly CompileSource(string source, out Dictionary<string, int> compilerErrors);
        void CompileSourceToDll(string source, string targetFilePath);
    }
}
