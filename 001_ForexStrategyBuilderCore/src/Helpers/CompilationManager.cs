/*
 * Compiles C# source or prebuilt library DLLs through an injected compiler, and keeps a record of
 * compiled libraries through an injected ILibraries store. Errors are not thrown. They come back
 * as text in an out parameter, and the return value is an empty string or null on failure.
 * CompileSourceCode builds an in-memory assembly, then reflection finds a matching type and runs
 * its public constructor to return a live instance. The library-settings methods only forward to
 * the store, so LoadLibrarySettings is expected to run first to set it up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;


namespace ForexStrategyBuilder.Core.Helpers
{
    public class CompilationManager : ICompilationManager
    {
        private readonly ICSharpCompiler csharpCompiler;
        private readonly ILibraries libraries;

        /// <summary>
        /// Both dependencies are required, and a null for either throws at construction, not later
        /// on first use.
        /// </summary>
        public CompilationManager(ICSharpCompiler compiler, ILibraries libraries)
        {
            if (compiler == null)
                throw new ArgumentNullException("compiler");
            if (libraries == null)
                throw new ArgumentNullException("libraries");

            csharpCompiler = compiler;
            this.libraries = libraries;
        }

        #region ICompilationManager Members

        /// <summary>
        /// Returns the whole file text with an empty error, or an empty string with an error that
        /// names only the file, not its full path.
        /// </summary>
        public string LoadSourceFile(string path, out string error)
        {
            string sourceCode = string.Empty;
            StreamReader sr;

            if (!File.Exists(path))
            {
                error = string.Format("ERROR \"{0}\" source file does not exist.", Path.GetFileName(path));
                return sourceCode;
            }

            try
            {
                using (sr = new StreamReader(path))
                {
                    sourceCode = sr.ReadToEnd();
                }
            }
            catch
            {
                error = string.Format("ERROR Cannot read \"{0}\" file.", Path.GetFileName(path));
                return sourceCode;
            }

            error = string.Empty;
            return sourceCode;
        }

        /// <summary>
        /// Returns an instance of the first type in the compiled assembly that fits, or null with a
        /// multi-line error listing every compiler message.
        /// </summary>
        public object CompileSourceCode(string source, string name, Type type, out string error)
        {
            Dictionary<string, int> errors;
            var assembly = csharpCompiler.CompileSource(source, out errors);
            if (assembly == null)
            {
                var strBuilder = new StringBuilder();
                strBuilder.AppendLine(string.Format("ERROR: \"{0}\" compilation failed.", name));
                // Only the dictionary keys hold the messages, and each goes on its own
                // tab-indented line.
                foreach (string err in errors.Keys)
                    strBuilder.AppendLine("\t" + err);

                error = strBuilder.ToString();
                return null;
            }

            return GetInstanceFromAssembly(assembly, type, name, out error);
        }

        public void LoadLibrarySettings(string path)
        {
            libraries.LoadSettings(path);
        }

        public void SaveLibrarySettings(string path)
        {
            libraries.SaveSettings(path);
        }

        public bool IsSourceCompiled(string sourcePath, string libDirPath)
        {
            return libraries.IsSourceCompiled(sourcePath, libDirPath);
        }

        public void CompileSourceToDll(string sourceCode, string targetPath)
        {
            csharpCompiler.CompileSourceToDll(sourceCode, targetPath);
        }

        public void AddRecord(LibRecord record)
        {
            libraries.AddRecord(record);
        }

        #endregion

        /// <summary>
        /// The first type that either derives from the requested base type or has a simple name
        /// equal to name is chosen, so an unrelated type with a matching name can win over a later
        /// subclass.
        /// </summary>
        private object GetInstanceFromAssembly(System.Reflection.Assembly assembly, Type type, string name, out string error)
        {
            Type[] types = assembly.GetTypes();
            int index;
            for (index = 0; index < types.Length; index++)
            {
                Type t = types[index];
                if (t.IsSubclassOf(type) || t.Name == name)
                    break;
            }

            if (index == types.Length)
            {
                // Here the assembly formats as its display name, not the requested name.
                error = string.Format("ERROR: Cannot create an object instance from \"{0}\".", assembly);
                return null;
            }

            var objType = types[index];
            // GetConstructors without flags returns only public instance constructors, so the loop
            // takes the first one in reflection order.
            var constructors = objType.GetConstructors();
            int index2;
            for (index2 = 0; index2 < constructors.Length; index2++)
                if (constructors[index2].IsConstructor && constructors[index2].IsPublic)
                    break;

            if (index2 == constructors.Length)
            {
                error = string.Format("ERROR: Cannot find an appropriate constructor for \"{0}\".", name);
                return null;
            }

            // The constructor is invoked with no arguments, so one that takes parameters throws a
            // parameter-count exception, and that is reported through the catch below.
            var constructor = constructors[index2];

            object obj;
            try
            {
                error = string.Empty;
                obj = constructor.Invoke(null);
            }
            catch (Exception exception)
            {
                error = string.Format("ERROR: \"{0}\" {1}", name, exception.Message);
                // Exceptions thrown inside the constructor arrive wrapped by reflection, so the
                // inner message, which holds the real cause, is appended on a new tab-indented
                // line.
                if (exception.InnerException != null && !string.IsNullOrEmpty(exception.InnerException.Message))
                    error += string.Format("{0}\t{1}", Environment.NewLine, exception.InnerException.Message);
                obj = null;
            }

            return obj;
        }
    }
}
