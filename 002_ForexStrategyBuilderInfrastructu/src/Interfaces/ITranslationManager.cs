/*
 * Declares phrase translation by group for the current language, plus loading one of the available
 * languages and converting language files between XDocument and a nested dictionary.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ITranslationManager
    {
        /// <summary>
        /// Returns translation of a string by group, available in the current language.
        /// </summary>
        string T(string group, string phrase);

        string[] GetAvailableTranslations();
        void LoadTranslation(string language);

        /// <summary>
        /// ParseLangFile returns the same nested dictionary type that CreateLangFile accepts, so
        /// the result of one can be passed straight to the other.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> ParseLangFile(XDocument xdoc);
        XDocument CreateLangFile(Dictionary<string, Dictionary<string, string>> data);
        void SaveNotTranslatedPhrases();

        InfoRecord[] TranslateInfoRecords(InfoRecord[] records);
        string TranslateIndicatorParam(string parameter, string indicatorName);
    }
}
