using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using Unity;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The program's container, as Program.Main fills it, after start-up over user folders in a
    /// temporary root (see UserFolders); pages are shown in a form.
    /// </summary>
    internal sealed class PageHost : IDisposable
    {
        public readonly UserFolders Folders;
        public readonly IUnityContainer Container = Program.CreateContainer();
        private readonly Form form = new Form { Width = 900, Height = 700 };

        public PageHost() : this(new UserFolders(true))
        {
        }

        private PageHost(UserFolders folders)
        {
            Folders = folders;
            // The update check asks this machine, where nothing answers, not the internet.
            Container.Resolve<ISettings>().UpdateUrl = "http://127.0.0.1:1";
            Container.Resolve<IOnStartup>().Initialize();
            form.Show();
        }

        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary> Opens a page as the page factory does and shows it. </summary>
        public T Show<T>(string pageName, object pageDto = null)
        {
            IPage page = Resolve<IPageFactory>().GetPage(pageName, pageDto);
            var control = (Control) page;
            control.Dock = DockStyle.Fill;
            // The page shown before is disposed, as a container page disposes a replaced sub-page.
            foreach (Control shown in form.Controls.Cast<Control>().ToArray())
                shown.Dispose();
            form.Controls.Add(control);
            Application.DoEvents();
            return (T) page;
        }

        /// <summary> Runs the closing of the program and starts it again over the same folders. </summary>
        public PageHost Restart()
        {
            foreach (Control control in form.Controls)
                ((IPage) control).OnClosing();
            Resolve<IOnClosing>().OnAppClosing();
            form.Dispose();
            return new PageHost(Folders);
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

        /// <summary> The controls of type T inside a control, each before its own children. </summary>
        public static IEnumerable<T> Find<T>(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is T)
                    yield return (T) (object) control;
                foreach (T child in Find<T>(control))
                    yield return child;
            }
        }

        /// <summary> A private field of a page or a control. </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T) owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public void Dispose()
        {
            form.Dispose();
            Folders.Dispose();
        }
    }
}
