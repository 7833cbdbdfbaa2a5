/*
 * Translates interface phrases from English into a selected language, using nested group-to-phrase
 * dictionaries read from an XML file named after that language in the language folder.
 * LoadTranslation sets the current language and clears the dictionary, then loads the XML file and
 * an indicator abbreviation list. T and its helpers look up the group first and then the phrase,
 * and fall back to the English text when no entry exists. Phrases that T cannot find are collected
 * per group, and SaveNotTranslatedPhrases writes them out as one text file per group.
 * ParseLangFile and CreateLangFile convert between the XML layout and the nested dictionary.
 */
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using System;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Class responsible for all translations.
    /// </summary>
    public class TranslationManager : ITranslationManager
    {
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        /// <summary>
        /// Maps each group to the distinct phrases T failed to find; nothing shown clears it, so
        /// entries build up across language changes.
        /// </summary>
        private readonly Dictionary<string, List<string>> notTranslatedPhrases;

        /// <summary>
        /// Substrings searched by TranslateIndicatorParam; assigned only when a non-English
        /// translation is loaded.
        /// </summary>
        private string[] indicatorAbbreviations;
        /// <summary>
        /// Outer key is the group name, inner key is the English phrase and the value is its
        /// translation.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> translations;
        private string currentLanguage = "English";

        public TranslationManager(IDirStructure dirStructure, IIoHelper ioHelper, ILogger logger)
        {
            if (dirStructure == null)
            {
                throw new ArgumentNullException("dirStructure");
            }
            if (ioHelper == null)
            {
                throw new ArgumentNullException("ioHelper");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.logger = logger;
            notTranslatedPhrases = new Dictionary<string, List<string>>();
            translations = new Dictionary<string, Dictionary<string, string>>
            {
                {"English", new Dictionary<string, string>()}
            };
        }

        /// <summary>
        /// Returns translated phrase.
        /// </summary>
        public string T(string group, string phrase)
        {
            // The English check runs before the empty check, so in English a null phrase comes
            // back as null; in other languages it comes back as an empty string.
            if (currentLanguage == "English")
            {
                return phrase;
            }
            if (string.IsNullOrEmpty(phrase))
            {
                return string.Empty;
            }

            if (translations.ContainsKey(group))
            {
                if (translations[group].ContainsKey(phrase))
                {
                    return translations[group][phrase];
                }
            }

            // Reached when either the group or the phrase is missing; the English text is returned
            // and the phrase is queued for SaveNotTranslatedPhrases.
            AddNotTranslatedPhrase(group, phrase);
            return phrase;
        }

        public string[] GetAvailableTranslations()
        {
            // Each language is the XML file name without its extension, so a file "X.xml" lists as
            // "X".
            List<string> langs = ioHelper.DirectoryGetFiles(dirStructure.PathLangFiles, "*.xml")
                .ToList()
                .Select(Path.GetFileNameWithoutExtension)
                .ToList();

            // English needs no file, so it is always offered.
            if (!langs.Contains("English"))
            {
                langs.Add("English");
            }

            return langs.ToArray();
        }

        public void LoadTranslation(string lang)
        {
            try
            {
                // The language is set and the dictionary emptied before anything is read. If the
                // file is missing or fails to load, the language stays selected with no entries,
                // and T returns English text while recording every phrase.
                currentLanguage = lang;
                translations = new Dictionary<string, Dictionary<string, string>>();

                if (currentLanguage == "English")
                {
                    return;
                }

                // The language file is read before the abbreviation list; both are read only for
                // non-English languages.
                LoadLanguageFile(lang);
                LoadIndicatorAbbreviationsFile();
            }
            catch (Exception ex)
            {
                logger.LogError("Loading translation {0}: {1}", lang, ex.Message);
            }
        }

        public Dictionary<string, Dictionary<string, string>> ParseLangFile(XDocument xdoc)
        {
            Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
            XElement groupsElement = null;

            try
            {
                // Expects a root element "groups". Each child's element name becomes a group, and
                // each grandchild must contain "eng" and "alt" elements.
                groupsElement = xdoc.Element("groups");
                if (groupsElement != null)
                {
                    groupsElement.Elements().ToList().ForEach(groupElement =>
                    {
                        string groupName = groupElement.Name.ToString();
                        // A repeated group name makes Add throw. The catch below then returns
                        // whatever groups were parsed up to that point.
                        result.Add(groupName, new Dictionary<string, string>());

                        groupElement.Elements().ToList().ForEach(phraseElement =>
                        {
                            // A phrase without "eng" or "alt" raises a null reference, which ends
                            // parsing in the same way.
                            string eng = phraseElement.Element("eng").Value;
                            string alt = phraseElement.Element("alt").Value;
                            // When an English phrase appears twice in a group, the first
                            // translation is kept.
                            if (!result[groupName].ContainsKey(eng))
                            {
                                result[groupName].Add(eng, alt);
                            }
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                logger.LogError("Parsing language file: {0}", ex.Message);
            }

            return result;
        }

        public XDocument CreateLangFile(Dictionary<string, Dictionary<string, string>> data)
        {
            var declaration = new XDeclaration("1.0", "utf-8", null);
            // Produces the layout ParseLangFile reads. Group keys become element names, so each
            // key must be a valid XML name.
            var xdoc = new XDocument(declaration, new XElement("groups",
                from groups in data
                select new XElement(groups.Key, from phrases in groups.Value
                                                select new XElement("phrase", new XElement("eng", phrases.Key),
                                                                              new XElement("alt", phrases.Value)))));

            return xdoc;
        }

        public void SaveNotTranslatedPhrases()
        {
            if (currentLanguage == "English")
            {
                return;
            }

            try
            {
                // Each group goes to "<group>.txt" in the language folder, one phrase per line.
                foreach (KeyValuePair<string, List<string>> keyValuePair in notTranslatedPhrases)
                {
                    string contents = string.Join(Environment.NewLine, notTranslatedPhrases[keyValuePair.Key]);
                    string path = Path.Combine(dirStructure.PathLangFiles, keyValuePair.Key + ".txt");
                    ioHelper.WriteTextFile(path, contents);
                }
            }
            catch (Exception ex)
            {
                logger.LogError("Save not translate phrases {0}", ex.Message);
            }
        }

        public InfoRecord[] TranslateInfoRecords(InfoRecord[] records)
        {
            // Null or empty input and English mode return the same array; otherwise a new
            // translated array is built.
            if (records == null || records.Length == 0)
            {
                return records;
            }
            if (currentLanguage == "English")
            {
                return records;
            }

            return records.Select(TranslateInfoRecord).ToArray();
        }

        public string TranslateIndicatorParam(string parameter, string indicatorName)
        {
            string abbreviation = indicatorName;
            string[] abbreviations = null;
            int index = 0;
            string listedAbbreviation = null;

            if (currentLanguage == "English")
            {
                return parameter;
            }
            if (parameter == indicatorName)
            {
                return parameter;
            }
            // A parameter with its own full entry in the "Indicator" group is used as is.
            if (IsTranslated("Indicator", parameter))
            {
                return T("Indicator", parameter);
            }

            // Parameters containing "Oscillator of" or "MA Oscillator" skip the abbreviation
            // search. The first listed abbreviation found anywhere in the parameter wins, so list
            // order matters.
            if (!parameter.Contains("Oscillator of") && !parameter.Contains("MA Oscillator"))
            {
                abbreviations = indicatorAbbreviations;
                for (index = 0; index < abbreviations.Length; index++)
                {
                    listedAbbreviation = abbreviations[index];

                    if (parameter.Contains(listedAbbreviation))
                    {
                        abbreviation = listedAbbreviation;
                        // Example: with "MA" listed, "MA rises" becomes "##### rises". That
                        // template is translated, and "#####" is then replaced with the translated
                        // "MA".
                        parameter = parameter.Replace(listedAbbreviation, "#####");
                        break;
                    }
                }
            }
            // When no abbreviation matched, the indicator name itself is swapped for the
            // placeholder.
            if (abbreviation == indicatorName && parameter.Contains(indicatorName))
            {
                parameter = parameter.Replace(indicatorName, "#####");
            }

            // The abbreviation is looked up without recording it as missing. The template at the
            // next line goes through T, so untranslated templates are recorded with "#####" in
            // them.
            abbreviation = TranslateWithoutTracking("Indicator", abbreviation);
            parameter = T("Indicator", parameter);
            parameter = parameter.Replace("#####", abbreviation);

            return parameter;
        }

        /// <summary>
        /// Same lookup as T, except misses are not added to the not-translated list.
        /// </summary>
        private string TranslateWithoutTracking(string group, string phrase)
        {
            if (currentLanguage == "English")
            {
                return phrase;
            }
            if (string.IsNullOrEmpty(phrase))
            {
                return string.Empty;
            }

            if (translations.ContainsKey(group))
            {
                if (translations[group].ContainsKey(phrase))
                {
                    return translations[group][phrase];
                }
            }

            return phrase;
        }

        private bool IsTranslated(string group, string phrase)
        {
            // Everything counts as translated in English.
            if (currentLanguage == "English")
            {
                return true;
            }
            if (string.IsNullOrEmpty(phrase))
            {
                return false;
            }

            if (translations.ContainsKey(group))
            {
                if (translations[group].ContainsKey(phrase))
                {
                    return true;
                }
            }

            return false;
        }

        private void LoadIndicatorAbbreviationsFile()
        {
            string path = null;
            string content = null;

            // This single-entry default remains if reading the file throws.
            indicatorAbbreviations = new string[]
            {
                "AC"
            };
            path = Path.Combine(dirStructure.PathLangFiles, "Indicators_abbreviation.txt");

            try
            {
                content = ioHelper.ReadTextFile(path);
                // Splits only on Environment.NewLine and drops empty lines.
                indicatorAbbreviations = content.Split(new string[]
                {
                    Environment.NewLine
                }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                // Read failures are written to the console, not to the logger.
                Console.WriteLine(ex);
            }
        }

        private void LoadLanguageFile(string lang)
        {
            string path = null;
            XDocument xdocument = null;

            path = Path.Combine(dirStructure.PathLangFiles, lang + ".xml");
            // A missing file returns silently, leaving the dictionary that LoadTranslation just
            // emptied.
            if (!ioHelper.FileExists(path))
            {
                return;
            }

            try
            {
                xdocument = ioHelper.LoadXDocument(path);
                translations = ParseLangFile(xdocument);
            }
            catch (Exception ex)
            {
                logger.LogError("Loading language file {0}: {1}", lang, ex.Message);
            }
        }

        private void AddNotTranslatedPhrase(string group, string phrase)
        {
            if (string.IsNullOrEmpty(phrase))
            {
                return;
            }

            if (!notTranslatedPhrases.ContainsKey(group))
            {
                notTranslatedPhrases.Add(group, new List<string>());
            }
            // Keeps each group's list free of duplicates, in first-seen order.
            if (!notTranslatedPhrases[group].Contains(phrase))
            {
                notTranslatedPhrases[group].Add(phrase);
            }
        }

        private InfoRecord TranslateInfoRecord(InfoRecord infoRecord)
        {
            // Flag and Value are copied unchanged. Name and Unit go through the "Statistics"
            // group, so misses are recorded there.
            InfoRecord tradeRecord = default(InfoRecord);
            tradeRecord.Flag = infoRecord.Flag;
            tradeRecord.Name = T("Statistics", infoRecord.Name);
            tradeRecord.Value = infoRecord.Value;
            tradeRecord.Unit = T("Statistics", infoRecord.Unit);

            return tradeRecord;
        }
    }
}
