/*
 * Builds the objects a backtest run needs: a fresh backtester wrapped in a BacktestObject, account
 * statistics, and statistics helpers tied to a given backtester. When the setting allows it,
 * LoadCustomCode compiles AccountStatistics.cs from the code directory and keeps the resulting
 * instance. GetAccountStats then creates a new object of that compiled type on each call. Call
 * LoadCustomCode before GetAccountStats, otherwise the built-in AccountStatistics is returned. The
 * constructor rejects any null dependency, so every later method can use the fields without
 * checks.
 */
using System;
using System.IO;
using System.Text;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Backtest
{
    public class BacktestFactory : IBacktestFactory
    {
        private readonly ICompilationManager compilationManager;
        private readonly IDialogService dialogService;
        private readonly IDirStructure dirStructure;
        private readonly ILogger logger;
        private readonly ISettings settings;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Holds the compiled custom statistics object; it stays null until
        /// LoadCustomAccountStatistics assigns it.
        /// </summary>
        private IAccountStatistics customAccountStatistics;
        public BacktestFactory(IDirStructure dirStructure, ICompilationManager compilationManager,
            IDialogService dialogService, ISettings settings, ILogger logger, ITranslationManager translationManager)
        {
            if (dirStructure == null)
            {
                throw new ArgumentNullException("dirStructure");
            }
            if (compilationManager == null)
            {
                throw new ArgumentNullException("compilationManager");
            }
            if (dialogService == null)
            {
                throw new ArgumentNullException("dialogService");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }

            this.dirStructure = dirStructure;
            this.compilationManager = compilationManager;
            this.dialogService = dialogService;
            this.settings = settings;
            this.logger = logger;
            this.translationManager = translationManager;
        }

        public void LoadCustomCode()
        {
            // Compiling is skipped entirely when custom statistics are switched off, so no source
            // file is read.
            if (settings.UseCustomAccountStats)
            {
                LoadCustomAccountStatistics();
            }
        }

        public BacktestObject GetBackTestObject()
        {
            return new BacktestObject {Backtester = new Backtester()};
        }

        public IAccountStatistics GetAccountStats()
        {
            // Both conditions are needed: the setting may be on while nothing compiled, and then
            // the built-in statistics are used.
            if (settings.UseCustomAccountStats && (customAccountStatistics != null))
            {
                // Activator.CreateInstance makes a new object of the compiled type on every call,
                // so callers never share one statistics object; the type needs a public
                // parameterless constructor.
                return (IAccountStatistics) Activator.CreateInstance(customAccountStatistics.GetType());
            }
            return new AccountStatistics();
        }

        public IAdditionalStatistics GetAdditionalStats(IBacktester backtester)
        {
            return new AdditionalStatistics(backtester, translationManager);
        }

        public IStatsBuffer GetStatsBuffer(IBacktester backtester)
        {
            return new StatsBuffer(backtester);
        }

        public IBalanceChartStats GetBalanceChartStats(IBacktester backtester)
        {
            return new BalanceChartStats(backtester);
        }

        /// <summary>
        /// Reads the source, compiles it, shows any compile error in a dialog, then stores the
        /// result and logs.
        /// </summary>
        private void LoadCustomAccountStatistics()
        {
            string path = Path.Combine(dirStructure.PathCode, "AccountStatistics.cs");
            string errorMessage;
            string sourceCode = compilationManager.LoadSourceFile(path, out errorMessage);
            // If no source text comes back, the loader's error message is logged and the method
            // returns, leaving customAccountStatistics as it was.
            if (string.IsNullOrEmpty(sourceCode))
            {
                logger.LogError(errorMessage, new object[0]);
                return;
            }
            object compiledObject;
            // A thrown compile exception is turned into an error message and a null result, so it
            // reaches the same dialog as an ordinary compile failure.
            try
            {
                compiledObject = compilationManager
                    .CompileSourceCode(sourceCode, "AccountStatistics", typeof (AccountStatistics),
                        out errorMessage);
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                compiledObject = null;
            }
            if (compiledObject == null)
            {
                // The error text becomes HTML: newlines turn into line breaks and each tab into
                // spaced non-breaking spaces, so the compiler's layout survives in the dialog.
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("<h1>Account Statistics</h1>");
                stringBuilder.AppendLine("<h2>File name: " + Path.GetFileName(path) + "</h2>");
                string message = errorMessage.Replace(Environment.NewLine, "</br>");
                message = message.Replace("\t", "&nbsp; &nbsp; &nbsp;");
                stringBuilder.AppendLine("<p>" + message + "</p>");
                dialogService.ShowFancyMessageBox(stringBuilder.ToString(), "Custom Code");
            }
            customAccountStatistics = (IAccountStatistics) compiledObject;
            logger.LogInfo(translationManager.T("General", "Custom Account Statistics loaded."),
                new object[0]);
        }
    }
}
