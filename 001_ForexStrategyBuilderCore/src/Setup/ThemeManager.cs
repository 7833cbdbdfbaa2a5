/*
 * Finds the theme files in the system folder and picks the active theme from the saved theme name.
 * InitializeThemeManager must run before Theme or ThemeList are read, since both stay null until
 * then. It turns each "Theme_*.json" path into a bare theme name. When settings.ThemeName is in
 * that list, it loads that file as JSON through ISettingsFileIo; otherwise it falls back to a new
 * default Theme.
 */
namespace ForexStrategyBuilder.Core.Setup
{
    using System;
    using System.IO;
    using System.Linq;
    using ForexStrategyBuilder.Core.Interfaces;
    using ForexStrategyBuilder.Infrastructure.Interfaces;

    public class ThemeManager : IThemeManager
    {
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ISettings settings;
        private readonly ISettingsFileIo settingsFileIo;
        /// <summary>
        /// Holds bare theme names produced by GetThemeName, not file paths.
        /// </summary>
        private string[] themeList;
        private ITheme theme;

        public ThemeManager(ISettings settings, ISettingsFileIo settingsFileIo, IIoHelper ioHelper, IDirStructure dirStructure)
            {
                if (settings == null) throw new ArgumentNullException("settings");
                if (settingsFileIo == null) throw new ArgumentNullException("settingsFileIo");
                if (ioHelper == null) throw new ArgumentNullException("ioHelper");
                if (dirStructure == null) throw new ArgumentNullException("dirStructure");

                this.settings = settings;
                this.settingsFileIo = settingsFileIo;
                this.ioHelper = ioHelper;
                this.dirStructure = dirStructure;
            }

        public string[] ThemeList
        {
            get
            {
                try
                {
                    return this.themeList;
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.themeList = value;
                }
                catch
                {
                    throw;
                }
            }
        }

        public ITheme Theme
        {
            get
            {
                try
                {
                    return this.theme;
                }
                catch
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    this.theme = value;
                }
                catch
                {
                    throw;
                }
            }
        }

        public void InitializeThemeManager()
        {
            try
            {
                this.ThemeList = Enumerable.ToArray<string>(
                    Enumerable.Select<string, string>(
                        Enumerable.ToList<string>(this.ioHelper.DirectoryGetFiles(this.dirStructure.PathSystem, "Theme_*.json")), 
                        new Func<string, string>(this.GetThemeName)));
                // A saved name that has no matching file selects a default-constructed Theme, so a
                // missing theme file does not cause a load attempt.
                this.Theme = Enumerable.Contains<string>(this.ThemeList, this.settings.ThemeName) ? ((ITheme)this.LoadTheme(this.settings.ThemeName)) : ((ITheme)new Theme());
            }
            catch
            {
                throw;
            }
        }

        private string GetThemeName(string path)
        {
            string str;
            try
            {
                str = Path.GetFileNameWithoutExtension(path);
                // For a path ending in "Theme_Dark.json", GetFileNameWithoutExtension already
                // drops the extension and the Replace removes the prefix, giving "Dark". Every
                // occurrence of "Theme_" is removed, not only the prefix, and a name without it
                // maps to an empty string.
                if ((str != null) && str.Contains("Theme_"))
                {
                    return str.Replace("Theme_", string.Empty).Replace(".json", string.Empty);
                }
                return string.Empty;
            }
            catch
            {
                throw;
            }
        }

        private string GetThemeFileName(string themeName)
        {
            try
            {
                // Path.Combine with a single part returns just the file name, so for "Dark" this
                // yields "Theme_Dark.json" with no folder added here.
                return Path.Combine(new[] { string.Format("Theme_{0}.json", themeName) });
            }
            catch
            {
                throw;
            }
        }

        private ITheme LoadTheme(string themeName)
        {
            string str;
            try
            {
                str = this.GetThemeFileName(themeName);
                Theme loadedTheme = this.settingsFileIo.LoadJsonSystemFile<Theme>(str);
                // SetDictionaries is called on each theme read from file before it is returned to
                // InitializeThemeManager.
                loadedTheme.SetDictionaries();
                return loadedTheme;
            }
            catch
            {
                throw;
            }
        }
    }
}
