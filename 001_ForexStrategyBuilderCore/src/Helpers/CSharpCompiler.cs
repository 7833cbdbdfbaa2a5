using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Microsoft.CSharp;

namespace ForexStrategyBuilder.Core.Helpers
{
    /// <summary>
    /// Compiles the user's C# source through CodeDom, referencing the framework assemblies and
    /// the program's own, so custom code can derive from the program's types.
    /// </summary>
    public class CSharpCompiler : ICSharpCompiler
    {
        private static readonly string[] FrameworkReferences = {"System.dll", "System.Core.dll", "System.Drawing.dll"};

        /// <summary>
        /// Returns null when there are errors. The keys of compilerErrors are the messages with
        /// their line and column; the values count how often each occurred.
        /// </summary>
        public Assembly CompileSource(string source, out Dictionary<string, int> compilerErrors)
        {
            CompilerParameters parameters = CreateParameters();
            parameters.GenerateInMemory = true;
            CompilerResults results = Compile(source, parameters);

            compilerErrors = new Dictionary<string, int>();
            foreach (CompilerError error in results.Errors)
            {
                if (error.IsWarning)
                    continue;
                string message = string.Format("Line {0} Column {1}: {2}", error.Line, error.Column, error.ErrorText);
                int count;
                compilerErrors.TryGetValue(message, out count);
                compilerErrors[message] = count + 1;
            }

            return compilerErrors.Count > 0 ? null : results.CompiledAssembly;
        }

        /// <summary> Throws when the source does not compile. </summary>
        public void CompileSourceToDll(string source, string targetFilePath)
        {
            CompilerParameters parameters = CreateParameters();
            parameters.GenerateInMemory = false;
            parameters.OutputAssembly = targetFilePath;
            CompilerResults results = Compile(source, parameters);

            foreach (CompilerError error in results.Errors)
                if (!error.IsWarning)
                    throw new InvalidOperationException(string.Format("Line {0} Column {1}: {2}",
                        error.Line, error.Column, error.ErrorText));
        }

        private static CompilerParameters CreateParameters()
        {
            var parameters = new CompilerParameters
            {
                GenerateExecutable = false,
                IncludeDebugInformation = false,
                TreatWarningsAsErrors = false
            };
            parameters.ReferencedAssemblies.AddRange(FrameworkReferences);
            parameters.ReferencedAssemblies.Add(typeof(IIndicator).Assembly.Location);
            parameters.ReferencedAssemblies.Add(typeof(CSharpCompiler).Assembly.Location);
            return parameters;
        }

        private static CompilerResults Compile(string source, CompilerParameters parameters)
        {
            using (var provider = new CSharpCodeProvider())
                return provider.CompileAssemblyFromSource(parameters, source);
        }
    }
}
