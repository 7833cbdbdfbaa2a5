/*
 * Runs a text command console for a page view: the page's input is passed to ProcedeCommand, which
 * matches it by prefix and writes results back through the view's AppendOutput. The position,
 * order and strategy commands read the active strategy name from the strategy holder, then read
 * backtest results and the account profile to format what they print. Indicator debug commands
 * list indicator names as include or factory lines, or convert each custom indicator's calculation
 * source into a target-language text file through a long chain of string rewrites. SetView must be
 * called before any command, because every output goes to the view it stores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class CommandConsolePagePresenter : ICommandConsolePagePresenter
    {
        /// <summary>
        /// Not readonly because it is only known once SetView runs; it stays null until then, so
        /// any output before SetView would fail.
        /// </summary>
        private ICommandConsolePage commandConsolePage;
        
        private readonly IBacktestManager backtestManager;
        private readonly IIndicatorManager indicatorManager;
        private readonly IIoHelper ioHelper;
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        /// <summary>
        /// Constructor.
        /// </summary>
        public CommandConsolePagePresenter(IStrategyHolder strategyHolder, IBacktestManager backtestManager, IProfileManager profileManager, IIoHelper ioHelper, IIndicatorManager indicatorManager)
        {
            // Each dependency is checked here so that the command methods can use them without
            // null checks later.
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");
            if (backtestManager == null)
                throw new ArgumentNullException("backtestManager");
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            if (indicatorManager == null)
                throw new ArgumentNullException("indicatorManager");
            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.profileManager = profileManager;
            this.ioHelper = ioHelper;
            this.indicatorManager = indicatorManager;
        }
        /// <summary>
        /// Sets CommandConsolePage.
        /// </summary>
        public void SetView(ICommandConsolePage commandConsolePage)
        {
            if (commandConsolePage == null)
                throw new ArgumentNullException("commandConsolePage");
            // Help is printed as soon as the view is attached, so the console never opens empty.
            this.commandConsolePage = commandConsolePage;
            // Commands
            ShowHelp();
        }
        /// <summary>
        /// Does a command.
        /// </summary>
        public void ProcedeCommand(string input)
        {
            // System
            if (input.StartsWith("help") || input.StartsWith("?"))
                ShowHelp();
 
            // The pos and ord branches pass the whole input along, because their handlers parse
            // the number themselves and ignore input that is not in their exact form.
            if (input.StartsWith("str"))
                ShowStrategy(); // str - Shows the active strategy.
            else if (input.StartsWith("pos"))
                ShowPosition(input); // pos - Shows the parameters of a position.
            else if (input.StartsWith("ord"))
                ShowOrder(input); // ord - Shows the parameters of an order.
            else if (input.StartsWith("mqli"))
                ExportIndicatorsToMql(); // mqli - Shows the indicators for an export into MQL format.
            else if (input.StartsWith("ili"))
                ShowIndicatorsInclude(); // ili - Shows the include list for the indicators.
            else if (input.StartsWith("lil"))
                ShowIndicatorsInclude2(); // lil - Shows the list for the indicators.
            else if (input.StartsWith("clr"))
                ClearCommandConsole(); // clr - Clears the screen.
        }
        /// <summary>
        /// Needs to be called when the page is closing.
        /// </summary>
        public void OnPageClosing()
        {
            // Nothing to do
        }
        /// <summary>
        /// Debug mode. Exports the custom indicators of FSB into MQL format.
        /// </summary>
        private void ExportIndicatorsToMql()
        {
            // The template is read once, and each indicator starts from a fresh copy of it. The
            // placeholders replaced below must appear in it verbatim, and a placeholder that is
            // missing is simply left out.
            string baseText = ioHelper.ReadTextFile(@"d:\MQL4\indicator_base.txt");
 				
            indicatorManager.CustomIndicatorNames.ForEach(
                delegate(string name)
                {
                    string text = baseText;
 				
                    // An indicator is created from every custom name, and a return here only ends
                    // this delegate call, so the ForEach goes on to the next name.
                    IIndicator ind = indicatorManager.CreateIndicator(name);
                    if (!ind.CustomIndicator)
                        return;
 
                    // Turns the display name into an identifier. For example, "A-B. C of D"
                    // becomes "A-B. COfD", then "A_B. COfD", then "A_B_ COfD", and finally
                    // "A_B_COfD". The result names both the source file that is read and the
                    // output file that is written.
                    string className = name.Replace(" of ", "Of").Replace("-", "_").Replace(".", "_").Replace(" ", String.Empty).Replace("'", String.Empty);
                    
                    text = text.Replace("#CLASSNAME#", className);
                    text = text.Replace("#NAME#", name);
                    text = text.Replace("#WARMSG#", ind.WarningMessage);
                    text = text.Replace("#ISLTF#", ind.IndParam.IsAllowLTF ? "true" : "false");
                    text = text.Replace("#EXECTIME#", ind.IndParam.ExecutionTime.ToString());
                    text = text.Replace("#SEPCHART#", ind.SeparatedChart ? "true" : "false");
                    // Only the indicator named exactly "Aroon Histogram" gets true here; every
                    // other one gets false.
                    text = text.Replace("#DISCVAL#", (name == "Aroon Histogram") ? "true" : "false");
                    text = text.Replace("#GRPALL#", ind.IsDeafultGroupAll ? "true" : "false");
 
                    // Calculation Body
                    try
                    {
                        // DOTNET
                        string calcBody = ioHelper.ReadTextFile(Path.Combine(@"d:\MQL4\Store\", className + ".cs"));
                        // The calculation code is cut out in four steps. The text is kept from the
                        // "IDataSet dataSet" signature onward, then from two characters past its
                        // first ';'. It is then cut before "SetDescription()", and finally before
                        // the last '}' ahead of that, which drops the calculation method's closing
                        // brace. If any marker is missing, IndexOf returns -1, Substring throws,
                        // and the catch below reports it.
                        int pos = calcBody.IndexOf("IDataSet dataSet", StringComparison.Ordinal);
                        calcBody = calcBody.Substring(pos);
                        pos = calcBody.IndexOf(';') + 2;
                        calcBody = calcBody.Substring(pos);
                        pos = calcBody.IndexOf("SetDescription()", StringComparison.Ordinal);
                        calcBody = calcBody.Substring(0, pos);
                        pos = calcBody.LastIndexOf('}');
                        calcBody = calcBody.Substring(0, pos);
 
                        // Processing
                        calcBody = calcBody.Replace("IndParam.", "");
                        calcBody = calcBody.Replace("Math.", "Math");
                        calcBody = calcBody.Replace("\r", "");
                        // Indices 0 to 9 are covered. Each component creation becomes a resize of
                        // that component's value array to the bar count.
                        for (int i = 0; i < 10; i++)
                            calcBody = calcBody.Replace("Component[" + i + "] = new IndicatorComp", "ArrayResize(Component[" + i + "].Value, Data.Bars);");
                        // These replacements depend on exactly eight spaces of indent. The '#' is
                        // kept in the output as the component index.
                        calcBody = calcBody.Replace("        CompName", "Component[#].CompName");
                        calcBody = calcBody.Replace("        DataType", "Component[#].DataType");
                        calcBody = calcBody.Replace("        FirstBar", "Component[#].FirstBar");
                        calcBody = calcBody.Replace("var indLogic", "IndicatorLogic indLogic");
                        calcBody = calcBody.Replace("IndicatorLogic.", "IndicatorLogic_");
                        calcBody = calcBody.Replace("BandIndLogic.", "BandIndLogic_");
                        calcBody = calcBody.Replace("SlotTypes.", "SlotTypes_");
                        calcBody = calcBody.Replace("PositionPriceDependence.", "PositionPriceDependence_");
                        calcBody = calcBody.Replace("IndComponentType.", "IndComponentType_");
                        calcBody = calcBody.Replace("MAMethod.", "MAMethod_");
                        calcBody = calcBody.Replace("double.MinValue", "DBL_MIN");
                        calcBody = calcBody.Replace("double.MaxValue", "DBL_MAX");
                        calcBody = calcBody.Replace("Epsilon", "Epsilon()");
                        calcBody = calcBody.Replace("ref Component", "Component");
                        calcBody = calcBody.Replace("break;", "}");
                        
                        // Lines that set special values, chart type or chart colour are removed
                        // before the line-by-line pass, so later checks that look at neighbouring
                        // lines see the filtered list.
                        string[] cLines = calcBody.Split('\n').ToList().Where(line => !(line.Contains("SpecialValues") || line.Contains("ChartType") || line.Contains("ChartColor"))).ToArray();
                        List<string> calcBodyList = new List<string>();
                        for (int i = 0; i < cLines.Length; i++)
                        {
                            // Switch headers and whole-component creations are dropped, since the
                            // cases become if-blocks and the components already exist.
                            if (cLines[i].Contains("switch") || cLines[i].Contains("Component = new IndicatorComp"))
                                continue;
                            // Drops the opening brace of an object initializer whose members were
                            // rewritten into Component[#] assignments. This look-ahead reads
                            // cLines[i + 1].
                            if (cLines[i].Contains("{") && cLines[i + 1].Contains("Component[#]"))
                                continue;
                            if (cLines[i].Contains("Value = new double[Bars]"))
                                continue;
                            // A plain "Value = x" assignment (not an allocation) is turned into an
                            // ArrayCopy into the component's value array.
                            if (cLines[i].Contains("        Value = ") && !cLines[i].Contains("new double"))
                            {
                                string code = cLines[i].Replace("Value = ", "");
                                code = code.Trim();
                                calcBodyList.Add("    ArrayCopy(Component[#].Value, " + code + ");");
                                continue;
                            }
                            if (cLines[i].Contains("};") && cLines[i - 1].Contains("Component[#]"))
                                continue;
                            // Initializer members carry commas instead of semicolons, so the
                            // commas are turned into statement ends.
                            if (cLines[i].Contains("Component[#]") && !cLines[i].Contains(";"))
                                cLines[i] = cLines[i].Replace(",", ";");
                            // The target language has no var, so the type is taken from the cast
                            // on the right-hand side. The order of the checks decides which type
                            // wins when several casts occur on one line.
                            if (cLines[i].Contains(" var ") && cLines[i].Contains("(MAMethod)"))
                                cLines[i] = cLines[i].Replace("var", "MAMethod");
                            else if (cLines[i].Contains(" var ") && cLines[i].Contains("(BasePrice)"))
                                cLines[i] = cLines[i].Replace("var", "BasePrice");
                            else if (cLines[i].Contains(" var ") && cLines[i].Contains("(int)"))
                                cLines[i] = cLines[i].Replace("var", "int");
                            // A case label becomes a test on the first list parameter's text. For
                            // example, "    case \"Rising\":" becomes "if (ListParam[0].Text ==
                            // \"Rising\") {". When the next line is also a case, as with stacked
                            // labels, no brace is opened. The "break;" to "}" rewrite above closes
                            // the block.
                            if (cLines[i].Contains("    case "))
                            {
                                cLines[i] = cLines[i].Replace("    case ", "if (ListParam[0].Text == ");
                                if (cLines[i + 1].Contains("case"))
                                    cLines[i] = cLines[i].Replace(":", ")");
                                else
                                    cLines[i] = cLines[i].Replace(":", ") {");
                            }
                            // Removes two indent levels of eight characters. Lines of eight
                            // characters or fewer, including empty lines, are kept unchanged.
                            if (cLines[i].Length > 8)
                                cLines[i] = cLines[i].Substring(8);
                            calcBodyList.Add(cLines[i]);
                        }

                        List<string> finalCalcBodyList = new List<string>();
                        for (int i = 0; i < calcBodyList.Count; i++)
                        {
                            // This second pass runs on the already-shifted lines, and it looks
                            // back one line to catch initializer closers that the first pass
                            // missed.
                            if (!string.IsNullOrEmpty(calcBodyList[i]) && calcBodyList[i].Contains("};") && calcBodyList[i - 1].Contains("Component[#]"))
                                continue;
                            // Splits an array allocation into a declaration and a resize. For
                            // example, "    var adMA = new double[Bars];" becomes "    double
                            // adMA[];" and "    ArrayResize(adMA, Bars);", and the Bars there
                            // later becomes Data.Bars. The int[] branch below works the same way.
                            if (!string.IsNullOrEmpty(calcBodyList[i]) && calcBodyList[i].Contains(" var ") && calcBodyList[i].Contains("= new double[Bars]"))
                            {
                                var codeLine = calcBodyList[i].Replace("var ", "");
                                codeLine = codeLine.Replace("= new double[Bars];", "");
                                codeLine = codeLine.Trim();
                                finalCalcBodyList.Add("    double " + codeLine + "[];");
                                finalCalcBodyList.Add("    ArrayResize(" + codeLine + ", Bars);");
                            }
                            else if (!string.IsNullOrEmpty(calcBodyList[i]) && calcBodyList[i].Contains(" var ") && calcBodyList[i].Contains("= new int[Bars]"))
                            {
                                var codeLine = calcBodyList[i].Replace("var ", "");
                                codeLine = codeLine.Replace("= new int[Bars];", "");
                                codeLine = codeLine.Trim();
                                finalCalcBodyList.Add("    int " + codeLine + "[];");
                                finalCalcBodyList.Add("    ArrayResize(" + codeLine + ", Bars);");
                            }
                            else if (!string.IsNullOrEmpty(calcBodyList[i]) && calcBodyList[i].Contains("MovingAverage(") && calcBodyList[i].Contains("Price(basePrice)"))
                            {
                                finalCalcBodyList.Add("    double basePrc[];");
                                finalCalcBodyList.Add("    Price(basePrice, basePrc);");
                                finalCalcBodyList.Add(calcBodyList[i].Replace("Price(basePrice)", "basePrc"));
                            }
                            else
                            {
                                finalCalcBodyList.Add(calcBodyList[i]);
                            }
                        }

                        List<string> fFinalCalcBodyList = new List<string>();
                        foreach (var fcl in finalCalcBodyList)
                        {
                            // Turns an assignment from a MovingAverage call into an output
                            // argument. For example, "double[] adMA = MovingAverage(n, s, m,
                            // src);" gives "double adMA[];" and "MovingAverage(n, s, m, src,
                            // adMA);". The target name is the text before the first space once the
                            // type is removed.
                            if (!string.IsNullOrEmpty(fcl) && fcl.Contains("double[]") &&
                                fcl.Contains("MovingAverage("))
                            {
                                var codeLine2 = fcl.Replace("double[] ", "");
                                codeLine2 = codeLine2.Trim();
                                codeLine2 = codeLine2.Substring(0,codeLine2.IndexOf(' '));
                                var codeLine3 = fcl.Substring(fcl.IndexOf("MovingAverage", StringComparison.Ordinal));
                                fFinalCalcBodyList.Add("    double " + codeLine2 + "[];");
                                fFinalCalcBodyList.Add("    " + codeLine3.Replace(");", ", " + codeLine2 + ");"));
                            }
                            else
                            {
                                fFinalCalcBodyList.Add(fcl);
                            }
                        }
 
                        // The remaining rewrites add the Data. prefix to bar counts, points and
                        // price series. Some of them need a leading space or an opening
                        // parenthesis, so identifiers that only contain these words are not
                        // changed.
                        calcBody = string.Join(Environment.NewLine, fFinalCalcBodyList);
                        calcBody = calcBody.Replace("*Point", "*Data.Point");
                        calcBody = calcBody.Replace(" Bars", " Data.Bars");
                        calcBody = calcBody.Replace(" Open", " Data.Open");
                        calcBody = calcBody.Replace(" High", " Data.High");
                        calcBody = calcBody.Replace(" Close", " Data.Close");
                        calcBody = calcBody.Replace(" Bars", " Data.Bars");
                        calcBody = calcBody.Replace("[Bars]", "[Data.Bars]");
                        calcBody = calcBody.Replace("(Open[", "(Data.Open[");
                        calcBody = calcBody.Replace("(High[", "(Data.High[");
                        calcBody = calcBody.Replace("(Low[", "(Data.Low[");
                        calcBody = calcBody.Replace("(Close[", "(Data.Close[");
 
                        text = text.Replace("#CALCBODY#", calcBody);
                    }
                    catch (Exception ex)
                    {
                        // A failure in the body extraction is reported per indicator with its
                        // identifier. Execution then goes on to the write below, so the output
                        // file is still produced, with #CALCBODY# left unreplaced.
                        commandConsolePage.AppendOutput(className + " - " + ex.Message + Environment.NewLine) ;
                    }
 
                    // An existing output file with the same identifier is overwritten by this
                    // indicator's text on every run.
                    string filePath = Path.Combine(@"d:\MQL4\Output\" , className + ".mqh");
                    ioHelper.WriteTextFile(filePath, text);
                });
        }
        
 
 
        /// <summary>
        /// Shows the commands list.
        /// </summary>
        private void ShowHelp()
        {
            // This is only the text shown to the user. ProcedeCommand's prefix chain decides what
            // is actually run.
            string[] builtIn = 
                { "help   - Shows the commands list.",
                  "clr    - Clears the screen.", 
                  "pos #  - Shows the parameters of position #.", 
                  "ord #  - Shows the parameters of order #.",
                  "ind #  - Shows the indicators for bar #.",
                  "str    - Shows the active strategy."
                };
            commandConsolePage.AppendOutput(string.Format("Commands{0}-----------------{0}", Environment.NewLine));
            foreach (string com in builtIn)
                commandConsolePage.AppendOutput(com + Environment.NewLine);
        }
        /// <summary>
        /// Clears the input.
        /// </summary>
        private void ClearCommandConsole()
        {
            commandConsolePage.ClearCommandConsole();
        }
        /// <summary>
        /// Shows a position's parameters.
        /// </summary>
        private void ShowPosition(string input)
        {
            // The number must follow "pos " exactly, with nothing after it. It is one-based, so
            // "pos 3" looks up index 2. A digit string beyond the Int32 range makes Int32.Parse
            // throw.
            Regex reg = new Regex("^pos (?<numb>\\d+)$", RegexOptions.Compiled);
            Match match = reg.Match(input);
            if (!match.Success)
                return;
            int numb = Int32.Parse(match.Groups["numb"].Value) - 1;
            string activeStrategy = strategyHolder.ActiveStrategyName;
            // With no active strategy, a message is printed instead of looking up backtest
            // results.
            if (string.IsNullOrEmpty(activeStrategy))
            {
                commandConsolePage.AppendOutput(string.Format("{0}There is no strategy selected!{0}", Environment.NewLine));
                return;
            }
            IStatsBuffer statsBuffer = backtestManager.GetStatsBuffer(activeStrategy);
            // The profile is found through the name stored on the strategy inside the stats
            // buffer, and its account currency is used to format the position's amounts.
            string profileName = statsBuffer.Strategy.ProfileName;
            IProfile profile = profileManager.GetProfile(profileName);
            string posString = statsBuffer.PosFromNumb(numb).ToString(profile.AccountCurrency);
            string str = string.Format("Position{0}-----------------{0}{1}{0}", Environment.NewLine, posString);
            commandConsolePage.AppendOutput(str);
        }
        /// <summary>
        /// Shows an orders' parameters.
        /// </summary>
        private void ShowOrder(string input)
        {
            // Parses the same way as ShowPosition: "ord 1" gives index 0. The order's ToString
            // takes no currency, so no profile lookup is needed here.
            Regex reg = new Regex("^ord (?<numb>\\d+)$", RegexOptions.Compiled);
            Match match = reg.Match(input);
            if (!match.Success)
                return;
            int numb = Int32.Parse(match.Groups["numb"].Value)-1;
            string activeStrategy = strategyHolder.ActiveStrategyName;
            if (string.IsNullOrEmpty(activeStrategy))
            {
                commandConsolePage.AppendOutput(string.Format("{0}There is no strategy selected!{0}", Environment.NewLine));
                return;
            }
            string ordString = backtestManager.GetStatsBuffer(activeStrategy).OrdFromNumb(numb).ToString();
            string str = string.Format("Order{0}-----------------{0}{1}{0}", Environment.NewLine, ordString);
            commandConsolePage.AppendOutput(str);
        }
        /// <summary>
        /// Shows the active strategy.
        /// </summary>
        private void ShowStrategy()
        {
            string activeStrategy = strategyHolder.ActiveStrategyName;
            // Unlike the pos and ord commands, this one prints nothing at all when there is no
            // valid active strategy.
            if (string.IsNullOrEmpty(activeStrategy) || !strategyHolder.IsStrategy(activeStrategy))
                return;
            // The shallow copy is formatted through its ToString by string.Format.
            IStrategy strategy = strategyHolder.GetStrategyShallowCopy(activeStrategy);
            string str = string.Format("Strategy{0}-----------------{0}{1}{0}", Environment.NewLine, strategy);
            commandConsolePage.AppendOutput(str);
        }
        #region Indicator debug
        /// <summary>
        /// Shows the Include list for the custom indicators.
        /// </summary>
        private void ShowIndicatorsInclude()
        {
            indicatorManager.AllIndicatorsNames.ForEach(
                delegate(string name)
                {
                    // The class name is the display name with the spaces removed. Two names whose
                    // class names differ from that are mapped by hand: for example, "Day of Week"
                    // gives "DayofWeek", which becomes "DaysOfWeek". ShowIndicatorsInclude2
                    // repeats the same mapping and must be kept in step with it.
                    string className = name.Replace(" ", String.Empty);
                    if (className == "DayofWeek") className = "DaysOfWeek";
                    if (className == "Williams'PercentRange") className = "WilliamsPercentRange";
                    // Each line is printed already commented out, as text ready to paste. It
                    // covers all indicators, not only custom ones.
                    commandConsolePage.AppendOutput("//#include <Melvifen.com\\Indicators\\" + className + ".mqh>\r\n");
                });
        }
        /// <summary>
        /// Shows the Include2 list for the custom indicators.
        /// </summary>
        private void ShowIndicatorsInclude2()
        {
            indicatorManager.AllIndicatorsNames.ForEach(
                delegate(string name)
                {
                    string className = name.Replace(" ", String.Empty);
                    if (className == "DayofWeek") className = "DaysOfWeek";
                    if (className == "Williams'PercentRange") className = "WilliamsPercentRange";
                    // Prints one commented factory line per indicator. It compares the display
                    // name and returns a new instance of the mapped class for the slot type.
                    commandConsolePage.AppendOutput("//    if (indicatorName == \"" + name + "\")        return new " + className + "(slotType);\r\n");
                });
        }
        #endregion
    }
}
