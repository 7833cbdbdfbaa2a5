using System;
using System.IO;
using System.Windows.Forms;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Core.Trader;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Presentation.Presenters;
using ForexStrategyBuilder.Presentation.Utilis;
using Unity;
using Unity.Lifetime;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The program's container, as Program.Main fills it, after start-up over user folders in a
    /// temporary root (current folder two levels under it); pages are shown in a form.
    /// </summary>
    internal sealed class PageHost : IDisposable
    {
        public readonly string Root;
        public readonly IUnityContainer Container = Program.CreateContainer();
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly Form form = new Form { Width = 900, Height = 700 };
        private bool ownsRoot = true;

        public PageHost() : this(Path.Combine(Path.GetTempPath(), "fsb-pages-" + Guid.NewGuid().ToString("N")))
        {
        }

        private PageHost(string root)
        {
            Root = root;
            string current = Path.Combine(root, "Program", "bin");
            Directory.CreateDirectory(current);
            Environment.CurrentDirectory = current;
            if (!Directory.Exists(Path.Combine(root, "User Files")))
                CopyUserFiles(root);

            Container.Resolve<IOnStartup>().Initialize();
            form.Show();
        }

        /// <summary> Puts the files that ship in the Core part's "User Files" in place, as an install does. </summary>
        private static void CopyUserFiles(string root)
        {
            string repository = Path.GetDirectoryName(typeof(PageHost).Assembly.Location);
            while (!Directory.Exists(Path.Combine(repository, "001_ForexStrategyBuilderCore")))
                repository = Path.GetDirectoryName(repository);
            string shipped = Path.Combine(repository, "001_ForexStrategyBuilderCore", "User Files");
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(root, "User Files", file.Substring(shipped.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        /// <summary> Opens a page as the page factory does and shows it. </summary>
        public T Show<T>(string pageName, object pageDto = null)
        {
            IPage page = Container.Resolve<IPageFactory>().GetPage(pageName, pageDto);
            var control = (Control) page;
            control.Dock = DockStyle.Fill;
            form.Controls.Clear();
            form.Controls.Add(control);
            Application.DoEvents();
            return (T) page;
        }

        /// <summary> Runs the closing of the program and starts it again over the same folders. </summary>
        public PageHost Restart()
        {
            foreach (Control control in form.Controls)
                ((IPage) control).OnClosing();
            Container.Resolve<IOnClosing>().OnAppClosing();
            ownsRoot = false;
            Dispose();
            return new PageHost(Root);
        }

        /// <summary> Pumps the form's messages until the condition holds or the time is out. </summary>
        public bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        public void Dispose()
        {
            form.Dispose();
            Environment.CurrentDirectory = previousDirectory;
            if (ownsRoot)
                Directory.Delete(Root, true);
        }
    }
}
