using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace ForexStrategyBuilder.Tests
{
    /// <summary>
    /// User folders in a temporary root, as an install lays them: the current folder is two levels
    /// under the root, so that "User Files" stands in the root.
    /// </summary>
    internal sealed class UserFolders : IDisposable
    {
        /// <summary> The folder that holds the program's parts and stubs/. </summary>
        public static readonly string Repository = FindRepository();

        public readonly string Root = Path.Combine(Path.GetTempPath(), "fsb-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string previousDirectory = Environment.CurrentDirectory;

        /// <param name="shipped"> Puts the files that ship in the Core part's "User Files" in place, as an install does. </param>
        public UserFolders(bool shipped = false)
        {
            Environment.CurrentDirectory = Folder("Program", "bin");
            if (!shipped)
                return;
            string source = Path.Combine(Repository, "001_ForexStrategyBuilderCore", "User Files");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Root, "User Files", file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        /// <summary> A folder under the root, made if missing. </summary>
        public string Folder(params string[] names)
        {
            string path = Path.Combine(Root, Path.Combine(names));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary> Starts a stand-in server of stubs/ over a folder; it prints its address first. </summary>
        public static Process StartServer(string stub, string folder, out string address)
        {
            Process server = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" \"{1}\"", Path.Combine(Repository, "stubs", stub, "server.py"), folder))
                {UseShellExecute = false, RedirectStandardOutput = true});
            address = server.StandardOutput.ReadLine();
            return server;
        }

        /// <summary> Starts python's http.server over a folder, for a server that is only files. </summary>
        public static Process StartFileServer(string folder, out string address)
        {
            Process server = Process.Start(new ProcessStartInfo("python3",
                string.Format("-u -m http.server 0 --bind 127.0.0.1 --directory \"{0}\"", folder))
                {UseShellExecute = false, RedirectStandardOutput = true});
            address = Regex.Match(server.StandardOutput.ReadLine(), @"http://[\d.:]+").Value;
            return server;
        }

        private static string FindRepository()
        {
            string repository = Path.GetDirectoryName(typeof(UserFolders).Assembly.Location);
            while (!Directory.Exists(Path.Combine(repository, "stubs")))
                repository = Path.GetDirectoryName(repository);
            return repository;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(Root, true);
        }
    }
}
