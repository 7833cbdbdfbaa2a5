/*
 * Turns a strategy into MQL4 and MQL5 expert-advisor source text, writes it into terminal folders,
 * and reads a strategy back out of such a file. Generation starts from a template file, fills
 * numbered placeholders with strategy values, pastes in the text of each .mqh library file at its
 * import marker, and replaces marker lines with generated input declarations and
 * strategy-construction code. The indicator-manager library is pruned to the indicators the
 * strategy uses, and their class code, prerequisite files and custom-indicator factory lines are
 * added; two file-name list fields carry that state through one generation. The strategy's XML is
 * embedded in a comment, which is what the import path parses back. Terminal discovery scans the
 * application-data and program-files folders for Experts subfolders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ProgReporter;
using Configuration = ForexStrategyBuilder.RedLine.Configuration;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Every dependency is injected and required to be non-null. The only mutable state is the two
    /// indicator file-name lists, which ManageIndicatorManager resets and GetIndicatorCode appends
    /// to, so that state lives per instance.
    /// </summary>
    public class EaManager : IEaManager
    {
        private readonly IAppInfo appInfo;
        private readonly IDirStructure dirStructure;
        private readonly IEventAggregator eventAggregator;
        private readonly IFunctions functions;
        private readonly IIndicatorManager indicatorManager;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;
        private readonly IProgStats progStats;
        private readonly ISettings settings;
        private readonly IStrategySerializer strategySerializer;
        private readonly IStrategyParser strategyParser;
        private readonly ITimeService timeService;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// File names (ClassName.mqh) already pasted into the current generation; it is checked
        /// before custom and prerequisite files are added, so the same class text is not emitted
        /// twice.
        /// </summary>
        private List<string> addedIndicatorFileNames;
        /// <summary>
        /// File names taken from '//## Requires' lines of pasted indicator files, kept without
        /// duplicates and appended after the indicator pass unless already in
        /// addedIndicatorFileNames.
        /// </summary>
        private List<string> preRequiredIndicatorFileNames;

        public EaManager(
            IDirStructure dirStructure,
            IEventAggregator eventAggregator,
            IIoHelper ioHelper,
            ISettings settings,
            IStrategySerializer strategySerializer,
            IStrategyParser strategyParser,
            IIndicatorManager indicatorManager,
            ILogger logger,
            IProgStats progStats,
            IFunctions functions,
            ITranslationManager translationManager,
            ITimeService timeService,
            IAppInfo appInfo)
        {
            // Each dependency is checked in turn and the first null one throws with its parameter
            // name, before any field is assigned.
            if(settings == null) throw new ArgumentNullException("settings");
            if(ioHelper == null) throw new ArgumentNullException("ioHelper");
            if(dirStructure == null) throw new ArgumentNullException("dirStructure");
            if(strategySerializer == null) throw new ArgumentNullException("strategySerializer");
            if(strategyParser == null) throw new ArgumentNullException("strategyParser");
            if(indicatorManager == null) throw new ArgumentNullException("indicatorManager");
            if(logger == null) throw new ArgumentNullException("logger");
            if(progStats == null) throw new ArgumentNullException("progStats");
            if(functions == null) throw new ArgumentNullException("functions");
            if(translationManager == null) throw new ArgumentNullException("translationManager");
            if(timeService == null) throw new ArgumentNullException("timeService");
            if(appInfo == null) throw new ArgumentNullException("appInfo");
            if(eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            this.settings = settings;
            this.strategySerializer = strategySerializer;
            this.strategyParser = strategyParser;
            this.ioHelper = ioHelper;
            this.dirStructure = dirStructure;
            this.indicatorManager = indicatorManager;
            this.logger = logger;
            this.progStats = progStats;
            this.functions = functions;
            this.translationManager = translationManager;
            this.timeService = timeService;
            this.appInfo = appInfo;
            this.eventAggregator = eventAggregator;
        }

        public string GetExpertAdvisor4(IStrategy strategy)
        {
            // The MQL4 template is read from the user-files folder. GenerateExpertAdvisor returns
            // an empty string on any failure, which is logged here and handed on as empty rather
            // than thrown.
            string fileName = Path.Combine(dirStructure.PathUserFiles, "MT4 Files\\MQL\\FSB_Expert_MT4.mq4");
            var mql4 = GenerateExpertAdvisor(strategy, fileName);
            if (string.IsNullOrEmpty(mql4))
            {
                logger.LogError(Translate("Expert Advisor is not exported. Cannot create the expert file."));
                return string.Empty;
            }

            // Usage is counted only after generation succeeded.
            progStats.FeatureClick(5);
            return mql4;
        }

        public string GetExpertAdvisor5(IStrategy strategy)
        {
            // Same flow as GetExpertAdvisor4, but with the MQL5 template and its own usage
            // counter.
            string fileName = Path.Combine(dirStructure.PathUserFiles, "MT4 Files\\MQL\\FSB_Expert_MT5.mq5");
            var mql5 = GenerateExpertAdvisor(strategy, fileName);
            if (string.IsNullOrEmpty(mql5))
            {
                logger.LogError(Translate("Expert Advisor is not exported. Cannot create the expert file."));
                return string.Empty;
            }

            progStats.FeatureClick(6);
            return mql5;
        }

        public bool ExportEa(IStrategy strategy)
        {
            // The setting holds one folder per line; PrepareExportPathList drops blank and
            // non-existent ones, so a setting with only invalid folders is treated like an unset
            // one.
            string pathText = settings.ExpertAdvisor4Export;
            string[] exportPaths = PrepareExportPathList(pathText).ToArray();
            if (exportPaths.Length == 0)
            {
                string message = Translate("The export path is not set. Set it in the Control Panel -> Expert Advisor page.");
                // The warning carries button data so a listener can offer a shortcut to the
                // settings page named by the tag and sub-tag.
                var e = new WarningMessageEventArgs(Translate("Exporting Expert Advisor"), message, WarningType.Warning)
                {
                    ButtonText = "Set Export Path",
                    ButtonTag = "Expert Advisor",
                    ButtonSubTag = "Control Panel"
                };
                eventAggregator.OnWarningMessageSend(e);
                logger.LogError(message);

                return false;
            }

            // With overriding off, GetUniqueExpertName bumps the name's suffix while a matching
            // source file is found in the export folders; with overriding on, the strategy name is
            // used as is and existing files are overwritten.
            string expertName = strategy.StrategyName;
            if(!settings.IsOverrideExistingExpert)
            expertName = GetUniqueExpertName(strategy.StrategyName, exportPaths);
            string fileName = Path.Combine(dirStructure.PathUserFiles, "MT4 Files\\MQL\\FSB_Expert_MT4.mq4");
            // Both variants are generated before anything is written, so a failure in either one
            // leaves every export folder untouched.
            string mql4Code = GenerateExpertAdvisor(strategy, fileName);
            if (string.IsNullOrEmpty(mql4Code))
            {
                logger.LogError(Translate("Expert Advisor is not exported. Cannot create the expert file."));
                return false;
            }

            fileName = Path.Combine(dirStructure.PathUserFiles, "MT4 Files\\MQL\\FSB_Expert_MT5.mq5");
            string mql5Code = GenerateExpertAdvisor(strategy, fileName);
            if (string.IsNullOrEmpty(mql5Code))
            {
                logger.LogError(Translate("Expert Advisor is not exported. Cannot create the expert file."));
                return false;
            }

            var exportedFiles = new List<string>();
            // Each folder is written independently: a folder whose path contains 'MQL5' gets the
            // .mq5 text and file name, and any other folder gets the .mq4 ones. For example, a
            // path ending in MQL5\Experts with expert name Trend gets Trend.mq5 and, when
            // overriding, loses Trend.ex5.
            exportPaths.ToList().ForEach(exportPath =>
            {
                bool isMql5 = exportPath.Contains("MQL5");
                string sourceFileName = expertName + (isMql5 ? ".mq5" : ".mq4");
                string compiledFileName = expertName + (isMql5 ? ".ex5" : ".ex4");
                string sourcePath = Path.Combine(exportPath, sourceFileName);
                try
                {
                    ioHelper.WriteTextFile(sourcePath, isMql5 ? mql5Code : mql4Code);
                    // When overwriting, the compiled file of the same name is deleted so it does
                    // not remain beside the replaced source.
                    if (settings.IsOverrideExistingExpert)
                    {
                        string compiledPath = Path.Combine(exportPath, compiledFileName);
                        ioHelper.DeleteFile(compiledPath);
                    }

                    logger.LogInfo(Translate("Expert Advisor is exported: {0}"), sourcePath);
                    if (!exportedFiles.Contains(sourcePath))
                    {
                        exportedFiles.Add(sourcePath);
                    }
                }
                catch (Exception exception)
                {
                    logger.LogError(Translate("Error with exporting {0}: {1}"), expertName, exception.Message);
                }
            });
            progStats.FeatureClick(4);
            // Success means at least one source file was written; the duplicate check above keeps
            // the list to distinct paths.
            return exportedFiles.Count > 0;
        }

        /// <summary>
        /// Returns the Experts folders it finds, one per line. Program Files locations are searched
        /// only when the application-data search yields nothing, and a null list from any search is
        /// skipped.
        /// </summary>
        public string FindTerminals()
        {
            var terminals = new StringBuilder();
            List<string> list = GetAppDataExpertsFolders();
            if (list != null)
            {
                list.ForEach(folder => terminals.AppendLine(folder));
            }

            if (terminals.Length == 0)
            {
                list = GetProgramFilesExpertsFolders();
                if (list != null)
                {
                    list.ForEach(folder => terminals.AppendLine(folder));
                }

                list = GetProgramFilesX86ExpertsFolders();
                if (list != null)
                {
                    list.ForEach(folder => terminals.AppendLine(folder));
                }
            }

            return terminals.ToString();
        }

        /// <summary>
        /// Splits only on Environment.NewLine, drops empty entries and folders that do not exist,
        /// and removes exact duplicates. The result is lazy, so DirectoryExists runs each time it
        /// is enumerated; a null pathText throws from Split.
        /// </summary>
        public IEnumerable<string> PrepareExportPathList(string pathText)
        {
            return pathText.Split(new[] {Environment.NewLine}, StringSplitOptions.None).ToList()
                .Where(path => !string.IsNullOrEmpty(path) && ioHelper.DirectoryExists(path)).Distinct();
        }

        /// <summary>
        /// Reverses the embedding done in GenerateExpertAdvisor: it finds the XML after 'STRATEGY
        /// CODE ', turns each \" back into a quote and parses it. A missing file, no match or a
        /// parse failure all yield null, and a parse failure is also logged.
        /// </summary>
        public IStrategy ImportExpertAdvisor(string eaPath)
        {
            if (!ioHelper.FileExists(eaPath))
            {
                return null;
            }
            string input = ioHelper.ReadTextFile(eaPath);
            var regex = new Regex("/*STRATEGY CODE (<\\?xml.+strategy>) \\*/");
            Match match = regex.Match(input);
            if (match.Success && match.Groups.Count > 0)
            {
                try
                {
                    string xml = match.Groups[1].Value.Replace("\\\"", "\"");
                    // XmlResolver is cleared so the document loads without resolving external
                    // references.
                    var xmlDocument = new XmlDocument {XmlResolver = null};
                    xmlDocument.LoadXml(xml);
                    return strategyParser.ParseStrategy(xmlDocument);
                }
                catch (Exception exception)
                {
                    logger.LogError("Error with importing Expert Advisor {0}", exception.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// All user-facing messages are looked up in the 'General' translation section, with the
        /// English text as the key.
        /// </summary>
        private string Translate(string text)
        {
            return translationManager.T("General", text);
        }

        private string GenerateExpertAdvisor(IStrategy strategy, string templatePath)
        {
            // Sets the strategy's Description before the template is read, so the stamp appears
            // both in the generated description line and in the embedded XML.
            DateTime dateTime = timeService.TimeNow();
            strategy.Description = string.Format("Exported on {0} from {1}, {2}", dateTime.ToShortDateString(),
                Configuration.ProgramSlogan, appInfo.ProgramVersionText);
            // Folder holding the shared .mqh library files that are pasted into the expert.
            string mqlPath = Path.Combine(dirStructure.PathUserFiles, "MT4 Files\\MQL\\Melvifen.com");
            try
            {
                string code = ioHelper.ReadTextFile(templatePath);
                // Placeholder values are filled before any library text is pasted in, so these
                // replacements touch only the template itself.
                code = SetTemplateValues(code, strategy);
                // The include lines are removed because the library text is pasted into the file
                // below, making the output self-contained.
                code = code.Replace("#include <Melvifen.com\\ActionTrade4.mqh>", string.Empty);
                code = code.Replace("#include <Melvifen.com\\ActionTrade5.mqh>", string.Empty);
                string[] files = ioHelper.DirectoryGetFiles(mqlPath);
                for (int i = 0; i < files.Length; i++)
                {
                    string file = files[i];
                    if (file.EndsWith("mqh"))
                    {
                        string importMarker = "//##IMPORT " + Path.GetFileName(file);
                        string importCode = ioHelper.ReadTextFile(file);
                        int start = importCode.IndexOf("//## Import Start", StringComparison.InvariantCulture);
                        importCode = importCode.Substring(start);
                        // Only the indicator-manager file is pruned. An empty return from that
                        // step means indicators are missing and aborts the whole generation.
                        if (importMarker.Contains("IndicatorManager"))
                        {
                            importCode = ManageIndicatorManager(strategy, importCode, mqlPath);
                        }

                        if (string.IsNullOrEmpty(importCode))
                        {
                            return string.Empty;
                        }

                        code = code.Replace(importMarker, importCode);
                    }
                }

                string indicatorParams = GenerateIndicatorParamsCode(strategy);
                code = code.Replace("//##INDICATORS_INPUT_PARAMS", indicatorParams);
                string strategyCode = GenerateStrategyCode(strategy);
                // The placeholder line must match exactly, including its four leading spaces, or
                // the template's default strategy construction stays in place.
                code = code.Replace("    Strategy *strategy = new Strategy(0, 0); //##STRATEGY_CREATION_CODE##",
                    strategyCode);
                if (code.Contains("/*STRATEGY CODE*/"))
                {
                    // Quotes in the serialized XML are escaped as \" before it is written into the
                    // comment; ImportExpertAdvisor undoes exactly that replacement.
                    string strategyXml = strategySerializer.SerializeStrategy(strategy, null).InnerXml.Replace("\"", "\\\"");
                    code = code.Replace("/*STRATEGY CODE*/", "/*STRATEGY CODE " + strategyXml + " */");
                }

                return code;
            }
            catch (Exception exception)
            {
                logger.LogError(Translate("Cannot generate Expert Advisor file: {0}"), exception.Message);

                return string.Empty;
            }
        }

        /// <summary>
        /// Emits one MQL input per enabled numeric parameter, grouped under a name line for each
        /// slot; a slot with no enabled numeric parameter is skipped entirely. The names
        /// Slot{i}IndParam{k} use the slot and parameter indexes, matching the references written
        /// by GenerateStrategyCode.
        /// </summary>
        private string GenerateIndicatorParamsCode(IStrategy strategy)
        {
            var stringBuilder = new StringBuilder();
            for (int i = 0; i < strategy.Slots; i++)
            {
                IIndicatorSlot indicatorSlot = strategy.Slot[i];
                if (indicatorSlot.IndParam.NumParam.All(p => !p.Enabled))
                    continue;

                stringBuilder.AppendLine(string.Format("static input string IndicatorName{0} = \"{1}\"; // ------ Indicator parameters ------",
                    i, indicatorSlot.IndicatorName));
                for (int num = 0; num < indicatorSlot.IndParam.NumParam.Length; num++)
                {
                    NumericParam numericParam = indicatorSlot.IndParam.NumParam[num];
                    if (!numericParam.Enabled) continue;
                    string paramName = string.Format("Slot{0}IndParam{1}", i, num);
                    // A Point of zero gives int and any other Point gives double. For example,
                    // slot 1, parameter 0 with Point 2 and Value 1.5 yields 'input double
                    // Slot1IndParam0 = 1.5; // <caption>'.
                    string paramType = ((numericParam.Point != 0) ? "double" : "int");
                    stringBuilder.AppendLine(string.Format("input {0} {1} = {2}; // {3}", paramType, paramName,
                        numericParam.Value.ToString(CultureInfo.InvariantCulture), numericParam.Caption));
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds the MQL statements that construct and configure the strategy object, which
        /// replace the template's placeholder construction line. Lot sizes and descriptive fields
        /// are written as literals, while stop loss, take profit, break even and martingale refer
        /// to named identifiers, so their values come from the expert at run time.
        /// </summary>
        private string GenerateStrategyCode(IStrategy strategy)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(string.Format("   Strategy *strategy = new Strategy({0}, {1});",
                strategy.OpenFilters, strategy.CloseFilters));
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(string.Format("   strategy.StrategyName           = \"{0}\";",
                strategy.StrategyName));
            stringBuilder.AppendLine(string.Format("   strategy.SameSignalAction       = SameDirSignalAction_{0};",
                strategy.SameSignalAction));
            stringBuilder.AppendLine(string.Format("   strategy.OppSignalAction        = OppositeDirSignalAction_{0};",
                strategy.OppSignalAction));
            stringBuilder.AppendLine(string.Format("   strategy.MaxOpenLots            = {0};",
                strategy.MaxOpenLots.ToString(CultureInfo.InvariantCulture)));
            // .NET formats booleans as True/False, so they are lowercased to true/false.
            stringBuilder.AppendLine(string.Format("   strategy.UseAccountPercentEntry = {0};",
                strategy.UseAccountPercentEntry.ToString().ToLower()));
            stringBuilder.AppendLine(string.Format("   strategy.EntryLots              = {0};",
                strategy.EntryLots.ToString(CultureInfo.InvariantCulture)));
            stringBuilder.AppendLine(string.Format("   strategy.AddingLots             = {0};",
                strategy.AddingLots.ToString(CultureInfo.InvariantCulture)));
            stringBuilder.AppendLine(string.Format("   strategy.ReducingLots           = {0};",
                strategy.ReducingLots.ToString(CultureInfo.InvariantCulture)));
            stringBuilder.AppendLine("   strategy.MartingaleMultiplier   = Martingale_Multiplier;");
            stringBuilder.AppendLine("   strategy.UseMartingale          = Martingale_Multiplier > 0;");
            stringBuilder.AppendLine(string.Format("   strategy.Description            = \"{0}\";",
                strategy.Description));
            stringBuilder.AppendLine(string.Format("   strategy.RecommendedBars        = {0};",
                strategy.RecommendedBars));
            stringBuilder.AppendLine(string.Format("   strategy.FirstBar               = {0};",
                strategy.FirstBar));
            stringBuilder.AppendLine(string.Format("   strategy.MinBarsRequired        = {0};",
                strategy.MinBarsRequired));
            stringBuilder.AppendLine("   strategy.PermanentSL            = Stop_Loss;");
            stringBuilder.AppendLine("   strategy.UsePermanentSL         = Stop_Loss > 0;");
            stringBuilder.AppendLine(string.Format("   strategy.PermanentSLType        = PermanentProtectionType_{0};",
                strategy.PermanentSLType));
            stringBuilder.AppendLine("   strategy.PermanentTP            = Take_Profit;");
            stringBuilder.AppendLine("   strategy.UsePermanentTP         = Take_Profit > 0;");
            stringBuilder.AppendLine(string.Format("   strategy.PermanentTPType        = PermanentProtectionType_{0};",
                strategy.PermanentTPType));
            stringBuilder.AppendLine("   strategy.BreakEven              = Break_Even;");
            stringBuilder.AppendLine("   strategy.UseBreakEven           = Break_Even > 0;");
            stringBuilder.AppendLine();
            // Every slot is emitted, including slots without enabled parameters, and each one gets
            // its indicator created through the manager's factory by name and slot type.
            for (int i = 0; i < strategy.Slots; i++)
            {
                IIndicatorSlot indicatorSlot = strategy.Slot[i];
                stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorName    = \"{1}\";", i,
                    indicatorSlot.IndicatorName));
                stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].SlotType         = SlotTypes_{1};", i,
                    indicatorSlot.SlotType));
                stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].SignalShift      = {1};", i,
                    indicatorSlot.SignalShift));
                stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].SignalRepeat     = {1};", i,
                    indicatorSlot.SignalRepeat));
                stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPeriod  = DataPeriod_{1};",
                    i, indicatorSlot.IndicatorPeriod));
                stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorSymbol  = \"{1}\";", i,
                    indicatorSlot.IndicatorSymbol));
                stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].LogicalGroup     = \"{1}\";", i,
                    indicatorSlot.LogicalGroup));
                stringBuilder.AppendLine(string.Format(
                    "   strategy.Slot[{0}].IndicatorPointer = indicatorManager.CreateIndicator(\"{1}\", SlotTypes_{2});",
                    i, indicatorSlot.IndicatorName, indicatorSlot.SlotType));
                stringBuilder.AppendLine();
                // List, numeric and check parameters keep their original array index, so disabled
                // entries leave gaps instead of shifting later indexes. A blank line follows a
                // group only when that group had an enabled entry.
                for (int j = 0; j < indicatorSlot.IndParam.ListParam.Length; j++)
                {
                    ListParam listParam = indicatorSlot.IndParam.ListParam[j];
                    if (!listParam.Enabled) continue;
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.ListParam[{1}].Enabled = true;",
                        i, j));
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.ListParam[{1}].Caption = \"{2}\";",
                        i, j, listParam.Caption));
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.ListParam[{1}].Index   = {2};",
                        i, j, listParam.Index));
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.ListParam[{1}].Text    = \"{2}\";",
                        i, j, listParam.Text));
                }

                if (indicatorSlot.IndParam.ListParam.Any(param => param.Enabled))
                {
                    stringBuilder.AppendLine();
                }

                for (int k = 0; k < indicatorSlot.IndParam.NumParam.Length; k++)
                {
                    NumericParam numericParam = indicatorSlot.IndParam.NumParam[k];
                    if (!numericParam.Enabled) continue;
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.NumParam[{1}].Enabled = true;",
                        i, k));
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.NumParam[{1}].Caption = \"{2}\";",
                        i, k, numericParam.Caption));
                    // The value is bound to the input emitted by GenerateIndicatorParamsCode, for
                    // example Slot2IndParam1 for slot 2, parameter 1, so both methods must skip
                    // the same disabled entries.
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.NumParam[{1}].Value   = Slot{2}IndParam{3};",
                        i, k, i, k));
                }

                if (indicatorSlot.IndParam.NumParam.Any(param => param.Enabled))
                {
                    stringBuilder.AppendLine();
                }

                for (int l = 0; l < indicatorSlot.IndParam.CheckParam.Length; l++)
                {
                    CheckParam checkParam = indicatorSlot.IndParam.CheckParam[l];
                    if (!checkParam.Enabled) continue;
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.CheckParam[{1}].Enabled = true;",
                        i, l));
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.CheckParam[{1}].Caption = \"{2}\";",
                        i, l, checkParam.Caption));
                    stringBuilder.AppendLine(string.Format("   strategy.Slot[{0}].IndicatorPointer.CheckParam[{1}].Checked = {2};",
                        i, l, checkParam.Checked.ToString().ToLower()));
                }

                if (indicatorSlot.IndParam.CheckParam.Any(param => param.Enabled))
                {
                    stringBuilder.AppendLine();
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Replaces fixed placeholder literals in the template with strategy values, using
        /// invariant culture. Stop loss, take profit, break even and martingale are written as 0
        /// when their Use flag is off.
        /// </summary>
        private string SetTemplateValues(string code, IStrategy strategy)
        {
            code = code.Replace("#TRADEUNIT#", strategy.UseAccountPercentEntry ? "[%]" : "[lot]");
            code = code.Replace("77701", strategy.EntryLots.ToString(CultureInfo.InvariantCulture));
            code = code.Replace("77702", strategy.MaxOpenLots.ToString(CultureInfo.InvariantCulture));
            code = code.Replace("77703", strategy.AddingLots.ToString(CultureInfo.InvariantCulture));
            code = code.Replace("77704", strategy.ReducingLots.ToString(CultureInfo.InvariantCulture));
            code = code.Replace("77705", strategy.UsePermanentSL
                ? strategy.PermanentSL.ToString(CultureInfo.InvariantCulture)
                : "0");
            code = code.Replace("77706", strategy.UsePermanentTP
                ? strategy.PermanentTP.ToString(CultureInfo.InvariantCulture)
                : "0");
            code = code.Replace("77707", strategy.UseBreakEven
                ? strategy.BreakEven.ToString(CultureInfo.InvariantCulture)
                : "0");
            code = code.Replace("77708", strategy.UseMartingale
                ? strategy.MartingaleMultiplier.ToString(CultureInfo.InvariantCulture)
                : "0");
            // The placeholder becomes the current time as day of month, hour, minute and second,
            // with no padding on the day; for example, the 5th at 14:03:09 gives 5140309.
            code = code.Replace("20011023", timeService.TimeNow().ToString("dHHmmss"));
            return code;
        }

        /// <summary>
        /// Rebuilds the indicator-manager library text so that it keeps only the factory lines for
        /// indicators the strategy uses and carries the class code those indicators need. After
        /// logging, it returns an empty string when any used indicator ends up without its quoted
        /// name in the result.
        /// </summary>
        private string ManageIndicatorManager(IStrategy strategy, string code, string mqlPath)
        {
            // The shared lists are reset here, so GetIndicatorCode must only run inside this call.
            addedIndicatorFileNames = new List<string>();
            preRequiredIndicatorFileNames = new List<string>();
            // Duplicate indicator names across slots are collapsed, so each class is pulled in
            // once.
            string[] indicatorNames = (from slot in strategy.Slot.ToList()
                select slot.IndicatorName).Distinct().ToArray();
            string[] lines = code.Split(new[] {Environment.NewLine}, StringSplitOptions.None);
            var indicatorsCode = new StringBuilder();
            var managerCode = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Lines without 'return new' are kept as they are. A factory line survives only
                // when it contains a used indicator's name in quotes, and each surviving line
                // pulls in that indicator's class file.
                if (!line.Contains("return new"))
                {
                    managerCode.AppendLine(line);
                    continue;
                }

                if (!indicatorNames.Any(indicator => line.Contains("\"" + indicator + "\""))) continue;
                string indicatorCode = GetIndicatorCode(line, mqlPath);
                indicatorsCode.AppendLine(indicatorCode);
                managerCode.AppendLine(line);
            }

            var missingIndicatorsList = new List<string>();
            var customIndicatorsCode = new StringBuilder();
            var customFactoryCode = new StringBuilder();
            // Custom indicators are looked up in the Custom folder under a class name made from
            // the display name: ' of ' becomes 'Of', '-' and '.' become '_', and spaces and
            // apostrophes are dropped. For example, 'Ratio of Prices 2.0' becomes RatioOfPrices2_0
            // and is read from RatioOfPrices2_0.mqh.
            indicatorNames.Where(indicator => indicatorManager.CustomIndicatorNames.Contains(indicator)).ToList()
                .ForEach(indicator =>
                {
                    string className = indicator.Replace(" of ", "Of").Replace("-", "_").Replace(".", "_")
                        .Replace(" ", string.Empty).Replace("'", string.Empty);
                    string fileName = className + ".mqh";
                    if (addedIndicatorFileNames.Contains(fileName))
                    {
                        return;
                    }

                    string customPath = Path.Combine(mqlPath, "Custom", fileName);
                    // A missing custom file is recorded once and the indicator is skipped; the
                    // failure is reported only after all indicators are examined.
                    if (!ioHelper.FileExists(customPath))
                    {
                        if (!missingIndicatorsList.Contains(indicator))
                        {
                            missingIndicatorsList.Add(indicator);
                        }

                        return;
                    }

                    string customCode = ioHelper.ReadTextFile(customPath);
                    if (customCode.Contains("//## Requires"))
                    {
                        // 14 is the length of '//## Requires ' including its trailing space, and
                        // +4 past the first '.' takes a three-letter extension. For example, '//##
                        // Requires Helper.mqh' yields Helper.mqh.
                        int start = customCode.IndexOf("//## Requires", StringComparison.InvariantCulture) + 14;
                        int end = customCode.IndexOf(".", start, StringComparison.InvariantCulture) + 4;
                        string requiredFileName = customCode.Substring(start, end - start);
                        if (!preRequiredIndicatorFileNames.Contains(requiredFileName))
                        {
                            preRequiredIndicatorFileNames.Add(requiredFileName);
                        }
                    }

                    // Everything before the first occurrence of 'class' is dropped. A file without
                    // it makes Substring throw, and GenerateExpertAdvisor's catch handles that.
                    int classStart = customCode.IndexOf("class", StringComparison.InvariantCulture);
                    customCode = customCode.Substring(classStart);
                    customIndicatorsCode.AppendLine(customCode);
                    addedIndicatorFileNames.Add(fileName);
                    // Adds a factory line such as 'if (indicatorName == "Ratio of Prices 2.0")
                    // return new RatioOfPrices2_0(slotType);', placed later at the '//## Add
                    // Custom' marker.
                    customFactoryCode.AppendLine(string.Format("if (indicatorName == \"{0}\") return new {1}(slotType);",
                        indicator, className));
                });
            var requiredCode = new StringBuilder();
            // Prerequisites are read from the Indicators folder after the indicator pass and added
            // only once, so a prerequisite that is also a used indicator is not repeated.
            foreach (string requiredFileName in preRequiredIndicatorFileNames)
            {
                if (!addedIndicatorFileNames.Contains(requiredFileName))
                {
                    string path = Path.Combine(mqlPath, "Indicators", requiredFileName);
                    string input = ioHelper.ReadTextFile(path);
                    int classStart = input.IndexOf("class", StringComparison.InvariantCulture);
                    input = input.Substring(classStart);
                    requiredCode.AppendLine(input);
                    addedIndicatorFileNames.Add(requiredFileName);
                }
            }

            managerCode = managerCode.Replace("//## Add Custom", customFactoryCode.ToString());
            // The order is prerequisite classes, then built-in indicator classes, then custom
            // indicator classes, then the manager text.
            string result = requiredCode + Environment.NewLine + indicatorsCode + Environment.NewLine +
                            customIndicatorsCode + Environment.NewLine + managerCode;
            // An indicator counts as missing when its quoted name appears nowhere in the assembled
            // text, which happens when neither a kept factory line nor a custom factory line names
            // it.
            foreach (string indicator in indicatorNames)
            {
                if (!result.Contains("\"" + indicator + "\"") && !missingIndicatorsList.Contains(indicator))
                {
                    missingIndicatorsList.Add(indicator);
                }
            }

            if (missingIndicatorsList.Count > 0)
            {
                result = string.Empty;
                string missingIndicators = string.Join(", ", missingIndicatorsList);
                logger.LogError(Translate("Cannot find the following indicator: {0}"), missingIndicators);
            }

            return result;
        }

        /// <summary>
        /// Derives the class file name from a factory line by taking the text between the last
        /// space and '(slotType)'. For example, 'if (indicatorName == "RSI") return new
        /// RSI(slotType);' gives RSI.mqh. The file name is recorded as added, its '//## Requires'
        /// file is queued, and the text from the first 'class' onward is returned.
        /// </summary>
        private string GetIndicatorCode(string line, string mqlPath)
        {
            int nameStart = line.LastIndexOf(" ", StringComparison.InvariantCulture) + 1;
            int nameEnd = line.IndexOf("(slotType)", StringComparison.InvariantCulture);
            string fileName = line.Substring(nameStart, nameEnd - nameStart) + ".mqh";
            addedIndicatorFileNames.Add(fileName);
            string path = Path.Combine(mqlPath, "Indicators", fileName);
            string input = ioHelper.ReadTextFile(path);
            if (input.Contains("//## Requires"))
            {
                int start = input.IndexOf("//## Requires", StringComparison.InvariantCulture) + 14;
                int end = input.IndexOf(".", start, StringComparison.InvariantCulture) + 4;
                string requiredFileName = input.Substring(start, end - start);
                if (!preRequiredIndicatorFileNames.Contains(requiredFileName))
                {
                    preRequiredIndicatorFileNames.Add(requiredFileName);
                }
            }

            int classStart = input.IndexOf("class", StringComparison.InvariantCulture);
            input = input.Substring(classStart);
            return input;
        }

        /// <summary>
        /// Appends suffixes through SetNextSuffixToName while the current name has an .mq4 or .mq5
        /// file in the folder being checked. It moves through the folders in order and carries the
        /// adjusted name into the next one.
        /// </summary>
        private string GetUniqueExpertName(string expertName, IEnumerable<string> exportPaths)
        {
            foreach (string exportPath in exportPaths)
            {
                while (ioHelper.FileExists(Path.Combine(exportPath, expertName + ".mq4")) ||
                       ioHelper.FileExists(Path.Combine(exportPath, expertName + ".mq5")))
                {
                    expertName = functions.SetNextSuffixToName(expertName);
                }
            }

            return expertName;
        }

        /// <summary>
        /// Looks in each subfolder of the per-user terminal data folder under application data.
        /// </summary>
        private List<string> GetAppDataExpertsFolders()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "MetaQuotes\\Terminal\\");
            string[] folders = ioHelper.GetDirectories(path);
            return GetExpertsFolders(folders);
        }

        private List<string> GetProgramFilesExpertsFolders()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            // Only the top-level folders of Program Files are taken as candidate terminal folders.
            string[] folders = ioHelper.GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
            return GetExpertsFolders(folders);
        }

        private List<string> GetProgramFilesX86ExpertsFolders()
        {
            string path = GetProgramFilesX86Path();
            string[] folders = ioHelper.GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
            return GetExpertsFolders(folders);
        }

        /// <summary>
        /// Returns the existing MQL4\Experts folders followed by the existing MQL5\Experts folders
        /// of the given folders, or null when none are given. An empty list means folders were
        /// given but none had an Experts subfolder.
        /// </summary>
        private List<string> GetExpertsFolders(string[] terminalFolders)
        {
            if (terminalFolders != null && terminalFolders.Length != 0)
            {
                List<string> folders = terminalFolders.Select(folder => Path.Combine(folder, "MQL4\\Experts"))
                    .Where(path => ioHelper.DirectoryExists(path))
                    .ToList();
                List<string> mql5Folders = terminalFolders.Select(folder => Path.Combine(folder, "MQL5\\Experts"))
                    .Where(path => ioHelper.DirectoryExists(path))
                    .ToList();
                folders.AddRange(mql5Folders);
                return folders;
            }

            return null;
        }

        private static string GetProgramFilesX86Path()
        {
            // A 32-bit process without PROCESSOR_ARCHITEW6432 is running on 32-bit Windows, where
            // ProgramFiles is the only program folder; otherwise ProgramFiles(x86) names the
            // 32-bit one.
            if (8 != IntPtr.Size && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
                return Environment.GetEnvironmentVariable("ProgramFiles");

            return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
        }
    }
}
