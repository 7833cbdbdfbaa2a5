/*
 * Generates trading strategies at random on several BackgroundWorker threads, backtests each one,
 * and offers the better results to a collection. Start builds a template from the locked and
 * linked slots of the given strategy and can load per-slot indicator counts from the generator
 * database. It then launches one worker per ParallelThreads setting. Each worker repeatedly copies
 * the template and fills it with random indicators, parameters, signal actions and protections. A
 * result that passes the criteria and gains over 1% may be optimized and normalized, then is
 * offered to the collections manager. A run ends when its score beats every earlier finished run;
 * the completion handler reports it and restarts the worker until Stop, which writes the session's
 * added indicator counts back to the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using ForexStrategyBuilder.Core.Entities;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Core.Interfaces;

namespace ForexStrategyBuilder.Core.Generator
{
    /// <summary>
    /// Profile, DataSet, IntrabarDataSet and TickDataSet must be assigned before Start. Start reads
    /// Profile settings and the DataSet bar count and digits at once, and every backtest passes all
    /// four to the backtest manager.
    /// </summary>
    public class GeneratorService : IGeneratorService
    {
        /// <summary>
        /// Taken around generatorDbRecord_fwd, the four weighted pick arrays and some random draws.
        /// CalculateDifferenceInIndicators takes it too, so a worker still adding counts cannot
        /// change the record while it is read.
        /// </summary>
        private readonly object objectRandomLocker = new object();
        /// <summary>
        /// Serializes the compare-and-raise of highBacktestScore, so two workers cannot both pass
        /// against the same old best score.
        /// </summary>
        private readonly object objectHighBacktestScoreLocker = new object();
        /// <summary>
        /// Serializes the compare-and-raise of highCalculationsVolume, which decides when a worker
        /// run ends.
        /// </summary>
        private readonly object objectHighCalculationsVolumeLocker = new object();
        private readonly IBacktestManager ibacktestManager;
        private readonly ICollectionsManager icollectionsManager;
        private readonly IGeneratorDbManager igeneratorDbManager;
        private readonly IIndicatorManager iindicatorManager;
        private readonly IStrategyManager istrategyManager;

        /// <summary>
        /// Weighted pick lists built by FillIndicatorCount. Each indicator name appears one more
        /// time than its count, so a uniform index favours names with higher counts.
        /// </summary>
        private string[] indCloseFilterSlot;
        private string[] indCloseSlot;
        private string[] indOpenFilterSlot;
        private string[] indOpenSlot;
        /// <summary>
        /// Counts that grow during the session. It starts as a copy of the baseline and gains 1 per
        /// slot of every collected strategy.
        /// </summary>
        private GeneratorDbRecord generatorDbRecord_fwd;
        /// <summary>
        /// Baseline counts read at Start, limited to the indicators currently offered. Stop
        /// subtracts them from generatorDbRecord_fwd so only this session's additions are written.
        /// </summary>
        private GeneratorDbRecord generatorDbRecord_initial;
        /// <summary>
        /// Number of backtests run. EvaluateStrategy raises it with Interlocked, and progress
        /// reports send it out.
        /// </summary>
        private int calculationsCount;
        /// <summary>
        /// Best score reached in optimization and normalization. It is shared by all workers and is
        /// only ever raised.
        /// </summary>
        private double highBacktestScore;
        /// <summary>
        /// Best score of a finished worker run; each run keeps generating until it beats this
        /// value.
        /// </summary>
        private double highCalculationsVolume;
        private int barsCount;
        /// <summary>
        /// Strategies accepted by the collections manager. It also sets the chance of picking an
        /// indicator from the database counts.
        /// </summary>
        private int collectedCount;
        private List<string> errorIndicators;
        private IndicatorNamesBySlots indicatorNamesBySlots;
        /// <summary>
        /// The strategy given to Start. Its filter counts and slot lock statuses set the bounds for
        /// every generated strategy.
        /// </summary>
        private IStrategy initStrategy;
        private bool isFiveDigits;
        /// <summary>
        /// Set by Start and cleared by Stop, so a second Start during a session does nothing.
        /// </summary>
        private bool isSessionStarted;
        private Random random;
        private SortingMethod sortingMethod;
        /// <summary>
        /// Template that every worker copies at the start of each attempt. It holds the locked and
        /// linked slots and the adjusted protection values.
        /// </summary>
        private IStrategy strategyTmp;
        private bool useDataBaseForIndicatorSelection;
        /// <summary>
        /// One worker per parallel thread, created by Start and cancelled by Stop.
        /// </summary>
        private BackgroundWorker[] backgroundWorkerLibrary;
        private IProfile iprofile;
        private string stringCollectionId;
        private IDataSet idataSet;
        private IIntrabarDataSet iintrabarDataSet;
        private ITickDataSet itickDataSet;

        /// <summary>
        /// A null argument throws ArgumentNullException here, so the rest of the class uses the
        /// managers without null checks.
        /// </summary>
        public GeneratorService(IBacktestManager backtestManager,
                                ICollectionsManager collectionsManager,
                                IGeneratorDbManager dbManager,
                                IIndicatorManager indicatorManager,
                                IStrategyManager strategyManager)
        {
            if (strategyManager == null) throw new ArgumentNullException(nameof(strategyManager));
            if (backtestManager == null) throw new ArgumentNullException(nameof(backtestManager));
            if (dbManager == null) throw new ArgumentNullException(nameof(dbManager));
            if (indicatorManager == null) throw new ArgumentNullException(nameof(indicatorManager));
            if (collectionsManager == null) throw new ArgumentNullException(nameof(collectionsManager));

            istrategyManager = strategyManager;
            ibacktestManager = backtestManager;
            igeneratorDbManager = dbManager;
            iindicatorManager = indicatorManager;
            icollectionsManager = collectionsManager;
        }

        // Generating indicator suitability statistics
        private void CalculateStrategyIndicatorFrequency()
        {
            // The flag is read once per session here. CalculateIfStrategyOK,
            // CalculateDifferenceInIndicators and DecreaseChanceOfLosingIndicator return early
            // when it is false, so the weighted arrays are then neither built nor read.
            useDataBaseForIndicatorSelection = Profile.GeneratorSettings.UseGeneratorDataBase;

            if (!useDataBaseForIndicatorSelection)
                return;

            // Stored database record
            generatorDbRecord_initial = igeneratorDbManager.GetRecord(strategyTmp.TradeContext.DataId);

            // Each F dictionary keeps exactly the indicator names offered for its slot type. A
            // name takes its stored count, or 0 if the record has none, and stored names that are
            // not offered are dropped. Example: offered [A, B] with stored {A:5, C:2} gives {A:5,
            // B:0}.
            Dictionary<string, int> dictIndOpenR = generatorDbRecord_initial.GetData(SlotTypes.Open);
            Dictionary<string, int> dictIndOpenF = indicatorNamesBySlots.OpenSlotIndicators
                                                                        .ToDictionary(str => str, str => dictIndOpenR.ContainsKey(str) ? dictIndOpenR[str] : 0);

            Dictionary<string, int> dictIndOFilterR = generatorDbRecord_initial.GetData(SlotTypes.OpenFilter);
            Dictionary<string, int> dictIndOFilterF = indicatorNamesBySlots.OpenFilterIndicators
                                                                           .ToDictionary(str => str, str => dictIndOFilterR.ContainsKey(str) ? dictIndOFilterR[str] : 0);

            Dictionary<string, int> dictIndCloseR = generatorDbRecord_initial.GetData(SlotTypes.Close);
            Dictionary<string, int> dictIndCloseF = indicatorNamesBySlots.CloseSlotIndicators
                                                                         .ToDictionary(str => str, str => dictIndCloseR.ContainsKey(str) ? dictIndCloseR[str] : 0);

            Dictionary<string, int> dictIndCFilterR = generatorDbRecord_initial.GetData(SlotTypes.CloseFilter);
            Dictionary<string, int> dictIndCFilterF = indicatorNamesBySlots.CloseFilterIndicators
                                                                           .ToDictionary(str => str, str => dictIndCFilterR.ContainsKey(str) ? dictIndCFilterR[str] : 0);

            // Database for initial strategy
            generatorDbRecord_initial = new GeneratorDbRecord();

            // Two separate records get the same starting counts. The baseline stays fixed while
            // the fwd record is incremented, and their difference at Stop is the number added this
            // session.
            foreach (KeyValuePair<string, int> kvp in dictIndOpenF)
                generatorDbRecord_initial.DbRecord[SlotTypes.Open].Add(kvp.Key, kvp.Value);

            foreach (KeyValuePair<string, int> kvp in dictIndOFilterF)
                generatorDbRecord_initial.DbRecord[SlotTypes.OpenFilter].Add(kvp.Key, kvp.Value);

            foreach (KeyValuePair<string, int> kvp in dictIndCloseF)
                generatorDbRecord_initial.DbRecord[SlotTypes.Close].Add(kvp.Key, kvp.Value);

            foreach (KeyValuePair<string, int> kvp in dictIndCFilterF)
                generatorDbRecord_initial.DbRecord[SlotTypes.CloseFilter].Add(kvp.Key, kvp.Value);

            // Database (fwd)
            generatorDbRecord_fwd = new GeneratorDbRecord();

            foreach (KeyValuePair<string, int> kvp in dictIndOpenF)
                generatorDbRecord_fwd.DbRecord[SlotTypes.Open].Add(kvp.Key, kvp.Value);

            foreach (KeyValuePair<string, int> kvp in dictIndOFilterF)
                generatorDbRecord_fwd.DbRecord[SlotTypes.OpenFilter].Add(kvp.Key, kvp.Value);

            foreach (KeyValuePair<string, int> kvp in dictIndCloseF)
                generatorDbRecord_fwd.DbRecord[SlotTypes.Close].Add(kvp.Key, kvp.Value);

            foreach (KeyValuePair<string, int> kvp in dictIndCFilterF)
                generatorDbRecord_fwd.DbRecord[SlotTypes.CloseFilter].Add(kvp.Key, kvp.Value);

            // The pick arrays start from the baseline counts. CalculateIfStrategyOK later rebuilds
            // one array from the fwd record whenever a collected strategy has a slot of that type.
            FillIndicatorCount(dictIndOpenF, out indOpenSlot);
            FillIndicatorCount(dictIndOFilterF, out indOpenFilterSlot);
            FillIndicatorCount(dictIndCloseF, out indCloseSlot);
            FillIndicatorCount(dictIndCFilterF, out indCloseFilterSlot);
        }

        // Add indicators from backtest to database.
        private void CalculateIfStrategyOK(BacktestObject backtestObject)
        {
            if (!useDataBaseForIndicatorSelection)
                return;

            // OnDoWork calls this only after CollectIfHighScore returns true, so only collected
            // strategies raise the counts.
            var slots = backtestObject.Backtester.Strategy.Slot;

            for (int slotNumber = 0; slotNumber < slots.Length; slotNumber++)
            {
                IIndicatorSlot slot = slots[slotNumber];

                // The lock covers both the count update and the array rebuild. The GetDbIndicator
                // methods read under the same lock, so they never see an array that is assigned
                // but not yet filled; the out argument is the field itself, which gets the new
                // array before it is filled.
                lock (objectRandomLocker)
                {
                    generatorDbRecord_fwd.AddData(slot.SlotType, slot.IndicatorName, 1); // increase indicator counter in db

                    switch (slot.SlotType)
                    {
                        case SlotTypes.Close:
                            FillIndicatorCount(
                                generatorDbRecord_fwd.GetData(SlotTypes.Close), out indCloseSlot);
                            // Here continue moves on to the next slot, the same as a break out of
                            // the switch would. A slot type outside these four has its count
                            // raised but no array rebuilt.
                            continue;
                        case SlotTypes.Open:
                            FillIndicatorCount(
                                generatorDbRecord_fwd.GetData(SlotTypes.Open), out indOpenSlot);
                            continue;
                        case SlotTypes.OpenFilter:
                            FillIndicatorCount(
                                generatorDbRecord_fwd.GetData(SlotTypes.OpenFilter),
                                out indOpenFilterSlot);
                            continue;
                        case SlotTypes.CloseFilter:
                            FillIndicatorCount(
                                generatorDbRecord_fwd.GetData(SlotTypes.CloseFilter),
                                out indCloseFilterSlot);
                            continue;
                    }
                }
            }
        }

        // Accumulate stored indicator data
        private void CalculateDifferenceInIndicators()
        {
            if (!useDataBaseForIndicatorSelection)
                return;

            // Built fresh so that it holds only the per-name differences, not the totals.
            var generatorDbRecordSum = new GeneratorDbRecord();

            // Cancelled workers may still be adding to generatorDbRecord_fwd under this lock.
            lock (objectRandomLocker)
            {
                FillDictionary(SlotTypes.Open, generatorDbRecordSum);
                FillDictionary(SlotTypes.OpenFilter, generatorDbRecordSum);
                FillDictionary(SlotTypes.Close, generatorDbRecordSum);
                FillDictionary(SlotTypes.CloseFilter, generatorDbRecordSum);
            }

            // The record written holds only the increase for each name during this session.
            igeneratorDbManager.SetRecord(generatorDbRecordSum, DataSet.DataId);
        }

        //Accumulation of generator statistics in database
        private void FillDictionary(SlotTypes slotTypes, GeneratorDbRecord generatorDbRecordSum)
        {
            var dictionaryFwd = generatorDbRecord_fwd.GetData(slotTypes);
            var dictionaryInit = generatorDbRecord_initial.GetData(slotTypes);

            foreach (KeyValuePair<string, int> kvp in dictionaryFwd)
            {
                // Example: fwd {A:7} and baseline {A:5} adds A with 2. A name missing from the
                // baseline counts from 0, and a name never offered this session appears in neither
                // record, so nothing is written for it.
                int ind = dictionaryInit.ContainsKey(kvp.Key) ? dictionaryInit[kvp.Key] : 0;
                generatorDbRecordSum.AddData(slotTypes, kvp.Key, kvp.Value - ind);
            }
        }

        // Decide randomly whether to pick the indicator from the prepared statistics
        private bool DecreaseChanceOfLosingIndicator()
        {
            if (!useDataBaseForIndicatorSelection)
                return false;

            int k;

            // Chance of a database-weighted pick: 90% with no collected strategies, 70% with one,
            // 50% with two to nine, and 10% from ten on. The stored counts steer early generation,
            // and their influence fades as the collection fills.
            if (collectedCount == 0)
            {
                k = 90;
            }
            else if (collectedCount < 2)
            {
                k = 70;
            }
            else if (collectedCount < 10)
            {
                k = 50;
            }
            else
            {
                k = 10;
            }

            // random.Next(100) returns a value from 0 to 99, so k is the percentage chance of a
            // true result. This call takes objectRandomLocker.
            lock (objectRandomLocker)
                return random.Next(100) < k;
        }

        // Get random indicator name weighted by the database statistics
        private string GetDbIndicatorOpenSlot()
        {
            string indicatorName;

            lock (objectRandomLocker)
            {
                // Because each name appears count+1 times, a uniform index gives a weighted pick.
                // For example, in [A, B, B, B] the name B comes out three times in four. A name
                // with count 0 still appears once.
                indicatorName = indOpenSlot[random.Next(indOpenSlot.Length)];
            }

            return indicatorName;
        }

        // Get random indicator name weighted by the database statistics
        private string GetDbIndicatorOpenFilterSlot()
        {
            string indicatorName;

            lock (objectRandomLocker)
            {
                // Same weighted pick as for the open slot, drawn from the open filter array.
                indicatorName = indOpenFilterSlot[random.Next(indOpenFilterSlot.Length)];
            }

            return indicatorName;
        }

        // Get random indicator name weighted by the database statistics
        private string GetDbIndicatorCloseSlot()
        {
            string indicatorName;

            lock (objectRandomLocker)
            {
                // Same weighted pick, drawn from the closing indicator array.
                indicatorName = indCloseSlot[random.Next(indCloseSlot.Length)];
            }

            return indicatorName;
        }

        // Get random indicator name weighted by the database statistics
        private string GetDbIndicatorCloseFilterSlot()
        {
            string indicatorName;

            lock (objectRandomLocker)
            {
                // Same weighted pick, drawn from the closing filter array.
                indicatorName = indCloseFilterSlot[random.Next(indCloseFilterSlot.Length)];
            }

            return indicatorName;
        }

        // Arrange indicators according to the number of tests
        private void FillIndicatorCount(Dictionary<string, int> dictionary, out string[] outputArray)
        {
            // Two passes: the first sums count+1 per name to size the array, and the second writes
            // each name that many times. Example: {A:0, B:2} gives a total of 1+3 = 4 and the
            // array [A, B, B, B]. A negative count adds no entries.
            int total = 0;

            foreach (var item in dictionary)
                for (int j = 0; j <= item.Value; j++)
                    total++;

            outputArray = new string[total];

            int i = 0;

            foreach (var item in dictionary)
                for (int j = 0; j <= item.Value; j++)
                    outputArray[i++] = item.Key;
        }

        // Normalize each signal of the strategy
        private void NormalizeStrategyEachSignal(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            GeneratorOptions gOptions = Profile.GeneratorOptions;

            // Each step below removes or simplifies one part of the strategy. A change is kept
            // only if the backtest still passes and scores at least the best so far. The steps run
            // in a fixed order, and the cancellation flag is checked between them so that Stop
            // takes effect without finishing the chain.
            FindNormalizedStrategy(backgroundWorker, strategy);
            if (backgroundWorker.CancellationPending) return;

            if (gOptions.GenerateSameDirSignal)
            {
                FindNormalizedSameDirAction(strategy);
            }
            if (backgroundWorker.CancellationPending) return;

            if (gOptions.GenerateOppositeDirSignal)
            {
                FindNormalizedOppositeDirAction(strategy);
            }
            if (backgroundWorker.CancellationPending) return;

            // A protection is tried for removal only when its usage is Optimize and the strategy
            // currently uses it; with AlwaysUse it is kept.
            if (gOptions.StopLossUsage == GeneratorProtectionUsage.Optimize)
            {
                if (strategy.UsePermanentSL)
                {
                    FindNormalizedStopLoss(strategy);
                }
            }
            if (backgroundWorker.CancellationPending) return;

            if (gOptions.TakeProfitUsage == GeneratorProtectionUsage.Optimize)
            {
                if (strategy.UsePermanentTP)
                {
                    FindNormalizedTakeProfit(strategy);
                }
            }
            if (backgroundWorker.CancellationPending) return;

            if (gOptions.BreakEvenUsage == GeneratorProtectionUsage.Optimize)
            {
                if (strategy.UseBreakEven)
                {
                    FindNormalizedBreakEven(strategy);
                }
            }
            if (backgroundWorker.CancellationPending) return;

            // Skipped when generation keeps default numeric values, because
            // GenerateIndicatorParameters then leaves the values that Initialize set.
            if (!Profile.GeneratorSettings.IsDefaultNumericValues)
            {
                FindNormalizedIndicatorParameters(backgroundWorker, strategy);
            }
        }

        // Normalize each signal of the strategy by removing unnecessary signals
        private void FindNormalizedStrategy(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            // Index 0 is never tried for removal. The close slot and any locked or linked slot are
            // skipped as well.
            for (int slot = 1; slot < strategy.Slots; slot++)
            {
                if (backgroundWorker.CancellationPending)
                    break;

                if (slot == strategy.CloseSlotNumber ||
                    strategy.Slot[slot].SlotLockStatus == SlotLockStatus.Locked ||
                    strategy.Slot[slot].SlotLockStatus == SlotLockStatus.Linked)
                    continue;

                // The clone is taken before removal so the slot can be put back if the shorter
                // strategy is worse.
                var slotTmp = strategy.Slot[slot].Clone();

                strategy.RemoveLogicSlot(slot);

                BacktestObject backtestObject = EvaluateStrategy(strategy);

                // A removal is kept when the shorter strategy still passes the criteria and scores
                // at least the best score so far. IsHighBacktestScore2 also raises that shared
                // best score, so later steps in every worker must match the new value.
                if (CriteriaPassed(backtestObject) &&
                    IsHighBacktestScore2(backtestObject.GetScore(sortingMethod)))
                    continue;

                // Only OpenFilter and CloseFilter slots are put back. A restored filter is
                // appended at the end of its opening or closing group, not at its old index.
                if (slotTmp.SlotType == SlotTypes.OpenFilter)
                {
                    int index = strategy.AddOpeningLogicSlot();
                    strategy.Slot[index] = slotTmp.Clone();
                }

                if (slotTmp.SlotType == SlotTypes.CloseFilter)
                {
                    int index = strategy.AddClosingLogicSlot();
                    strategy.Slot[index] = slotTmp.Clone();
                }
            }
        }

        // Find out the type of execution of the Same Direction signal.
        private void FindNormalizedSameDirAction(IStrategy strategy)
        {
            if (strategy.SameSignalAction == SameDirSignalAction.DoNothing)
                return;

            SameDirSignalAction sameSignalAction = strategy.SameSignalAction;
            // The action is switched to DoNothing and stays so only if the backtest still passes
            // and scores at least the best so far; otherwise the saved action is restored.
            strategy.SameSignalAction = SameDirSignalAction.DoNothing;

            BacktestObject backtestObject = EvaluateStrategy(strategy);

            if (CriteriaPassed(backtestObject) && IsHighBacktestScore2(backtestObject.GetScore(sortingMethod)))
                return;

            strategy.SameSignalAction = sameSignalAction;
        }

        // Find out the type of execution of the Opposite Direction signal.
        private void FindNormalizedOppositeDirAction(IStrategy strategy)
        {
            // Skipped for the Close and Reverse closing indicator, because GenerateStrategy always
            // gives it the Reverse action.
            if (strategy.OppSignalAction == OppositeDirSignalAction.DoNothing ||
                strategy.CloseSlot.IndicatorName == "Close and Reverse")
                return;

            OppositeDirSignalAction oppSignalAction = strategy.OppSignalAction;
            strategy.OppSignalAction = OppositeDirSignalAction.DoNothing;

            BacktestObject backtestObject = EvaluateStrategy(strategy);

            if (CriteriaPassed(backtestObject) && IsHighBacktestScore2(backtestObject.GetScore(sortingMethod)))
                return;

            strategy.OppSignalAction = oppSignalAction;
        }

        // Check whether the strategy does without the permanent SL
        private void FindNormalizedStopLoss(IStrategy strategy)
        {
            int stopLoss = strategy.PermanentSL;
            strategy.UsePermanentSL = false;
            // While the stop loss is off, its value is set to 1000 for five-digit data and 100
            // otherwise, the same as PrepareTempStrategy sets under WithoutUse.
            strategy.PermanentSL = isFiveDigits ? 1000 : 100;

            BacktestObject backtestObject = EvaluateStrategy(strategy);

            if (CriteriaPassed(backtestObject) && IsHighBacktestScore2(backtestObject.GetScore(sortingMethod)))
                return;

            // Setting the flag back to true restores the earlier state, because
            // NormalizeStrategyEachSignal calls this only when the strategy used a permanent stop
            // loss.
            strategy.UsePermanentSL = true;
            strategy.PermanentSL = stopLoss;
        }

        // Check whether the strategy does without the permanent TP
        private void FindNormalizedTakeProfit(IStrategy strategy)
        {
            int takeProfit = strategy.PermanentTP;
            strategy.UsePermanentTP = false;
            // The same removal test as for the stop loss, applied to the permanent take profit
            // with the same off value.
            strategy.PermanentTP = isFiveDigits ? 1000 : 100;

            BacktestObject backtestObject = EvaluateStrategy(strategy);

            if (CriteriaPassed(backtestObject) && IsHighBacktestScore2(backtestObject.GetScore(sortingMethod)))
                return;

            strategy.UsePermanentTP = true;
            strategy.PermanentTP = takeProfit;
        }

        // Check whether the strategy does without the break even
        private void FindNormalizedBreakEven(IStrategy strategy)
        {
            int breakEven = strategy.BreakEven;
            strategy.UseBreakEven = false;
            // The same removal test applied to break even. The flag is restored to true below
            // because the caller runs this only when break even was in use.
            strategy.BreakEven = isFiveDigits ? 1000 : 100;

            BacktestObject backtestObject = EvaluateStrategy(strategy);

            if (CriteriaPassed(backtestObject) && IsHighBacktestScore2(backtestObject.GetScore(sortingMethod)))
                return;

            strategy.UseBreakEven = true;
            strategy.BreakEven = breakEven;
        }

        // Move the indicator parameters towards their default values
        private void FindNormalizedIndicatorParameters(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            for (int slot = 0; slot < strategy.Slots; slot++)
            {
                if (strategy.Slot[slot].SlotLockStatus == SlotLockStatus.Locked)
                    continue;

                // Up to six numeric parameter positions are walked per slot, and disabled ones are
                // skipped.
                for (int param = 0; param < 6; param++)
                {
                    if (!strategy.Slot[slot].IndParam.NumParam[param].Enabled)
                        continue;

                    // Each pass moves the value three quarters of the way to the indicator's
                    // default and rounds it to Point digits, where Math.Round sends halves to
                    // even. Example with default 14, value 40, Point 0: 20.5 rounds to 20, then
                    // 15.5 to 16, then 14.5 to 14, which equals the default and ends the loop.
                    while (!backgroundWorker.CancellationPending)
                    {
                        var slotTemp = strategy.Slot[slot];
                        var numericParam = strategy.Slot[slot].IndParam.NumParam[param];

                        // A Level parameter is left alone when the first list parameter's text
                        // does not mention Level, which matches the rule in
                        // GenerateIndicatorParameters.
                        if (numericParam.Caption == "Level" &&
                            !slotTemp.IndParam.ListParam[0].Text.Contains("Level"))
                            break;

                        // A fresh indicator is created and initialized for this slot type only to
                        // read its default value for the parameter.
                        IIndicator indicator = iindicatorManager.CreateIndicator(slotTemp.IndicatorName);
                        indicator.Initialize(slotTemp.SlotType);

                        double indicatorValue = indicator.IndParam.NumParam[param].Value;
                        double paramValueOld = numericParam.Value;

                        if (Math.Abs(numericParam.Value - indicatorValue) < 0.00001)
                            break;

                        double paramValueNew = numericParam.Value;
                        double dPar = (indicatorValue - paramValueNew) * 3 / 4;
                        paramValueNew += dPar;
                        paramValueNew = Math.Round(paramValueNew, numericParam.Point);

                        // The loop ends when the rounded step changes the value by less than
                        // 0.00001. A move is tried only when the value actually changes.
                        if (Math.Abs(paramValueNew - paramValueOld) < 0.00001)
                            break;

                        numericParam.Value = paramValueNew;
                        // IsCalculated is cleared so the next backtest recalculates the indicator
                        // with the new value. It is cleared again on rollback for the same reason.
                        slotTemp.IsCalculated = false;

                        BacktestObject backtestObject = EvaluateStrategy(strategy);

                        // Besides passing the criteria and matching the best score, a step also
                        // needs profit per day above 1. The first rejected step is undone, which
                        // ends work on that parameter.
                        bool accept = CriteriaPassed(backtestObject) &&
                                      IsHighBacktestScore2(backtestObject.GetScore(sortingMethod)) &&
                                      backtestObject.AccountStatistics.ProfitPerDay > 1;

                        if (!accept)
                        {
                            numericParam.Value = paramValueOld;
                            slotTemp.IsCalculated = false;
                        }

                        if (!accept) break;
                    }
                }
            }
        }

        // Generate random strategy with its signal actions and protections
        private void GenerateStrategy(IStrategy strategy)
        {
            GeneratorOptions gOptions = Profile.GeneratorOptions;

            // The slots are filled first, because the choice of opposite-direction action below
            // depends on the closing indicator chosen here.
            FindRandomStrategy(strategy);

            if (gOptions.GenerateSameDirSignal)
            {
                GenerateSameDirAction(strategy);
            }

            // Close and Reverse always gets the Reverse action, whatever the
            // GenerateOppositeDirSignal setting says.
            if (strategy.CloseSlot.IndicatorName == "Close and Reverse")
            {
                strategy.OppSignalAction = OppositeDirSignalAction.Reverse;
            }
            else if (gOptions.GenerateOppositeDirSignal)
            {
                GenerateOppositeDirAction(strategy);
            }

            // Protections are drawn only for AlwaysUse and Optimize. Under WithoutUse the values
            // set in PrepareTempStrategy remain.
            if (gOptions.StopLossUsage == GeneratorProtectionUsage.AlwaysUse ||
                gOptions.StopLossUsage == GeneratorProtectionUsage.Optimize)
            {
                GenerateStopLoss(strategy);
            }

            if (gOptions.TakeProfitUsage == GeneratorProtectionUsage.AlwaysUse ||
                gOptions.TakeProfitUsage == GeneratorProtectionUsage.Optimize)
            {
                GenerateTakeProfit(strategy);
            }

            if (gOptions.BreakEvenUsage == GeneratorProtectionUsage.AlwaysUse ||
                gOptions.BreakEvenUsage == GeneratorProtectionUsage.Optimize)
            {
                GenerateBreakEven(strategy);
            }
        }

        // Generate random strategy slots
        private void FindRandomStrategy(IStrategy strategy)
        {
            // Initialization
            int openFiltersInitial = initStrategy.OpenFilters;
            int closeFiltersInitial = initStrategy.CloseFilters;
            // The maximum is at least the initial count, so random.Next never gets a lower bound
            // above its upper bound. Example: an initial count of 1 and MaxOpenLogicSlots 3 gives
            // random.Next(1, 4), a value from 1 to 3. The loop below then adds that value minus
            // the initial count as new filters.
            int openFiltersMax = Math.Max(Profile.GeneratorOptions.MaxOpenLogicSlots, openFiltersInitial);
            int closeFiltersMax = Math.Max(Profile.GeneratorOptions.MaxCloseLogicSlots, closeFiltersInitial);
            int openFilters = random.Next(openFiltersInitial, openFiltersMax + 1);
            int closeFilters = 0;

            // Close filters are drawn only when the initial strategy has none or the template's
            // closing indicator accepts closing filters; otherwise closeFilters stays 0.
            if (closeFiltersInitial == 0 ||
                indicatorNamesBySlots.ClosingIndicatorsWithClosingFilters.Contains(strategy.CloseSlot.IndicatorName))
            {
                // Strategy close filters
                closeFilters = random.Next(closeFiltersInitial, closeFiltersMax + 1);
            }

            // Generate strategy slots
            if (initStrategy.OpenSlot.SlotLockStatus == SlotLockStatus.NotLocked)
            {
                // The open slot is replaced only when it is not locked in the initial strategy. A
                // locked or linked open slot keeps the indicator taken from the template.
                SetOpenSlot(strategy);
            }

            for (int filterIndex = openFiltersInitial; filterIndex < openFilters; filterIndex++)
            {
                int slot = strategy.AddOpeningLogicSlot();
                SetOpenFilterIndicator(strategy, slot);
            }

            // The close slot is chosen after the open filters and before the close filters,
            // because the filter loop below depends on whether the chosen closing indicator takes
            // filters.
            if (initStrategy.CloseSlot.SlotLockStatus == SlotLockStatus.NotLocked)
            {
                SetCloseSlot(strategy);
            }

            // Filters are added only when the chosen closing indicator accepts them. Even if
            // closeFilters was drawn above, a closing indicator that takes no filters gets none.
            if (indicatorNamesBySlots.ClosingIndicatorsWithClosingFilters.Contains(strategy.CloseSlot.IndicatorName) && closeFilters > 0)
            {
                for (int filterIndex = closeFiltersInitial; filterIndex < closeFilters; filterIndex++)
                {
                    int slot = strategy.AddClosingLogicSlot();
                    SetCloseFilterIndicator(strategy, slot);
                }
            }

            // Renumbering after all additions keeps SlotNumber equal to the index, which
            // EvaluateStrategy uses to pick default groups.
            for (int slot = 0; slot < strategy.Slots; slot++)
            {
                strategy.Slot[slot].SlotNumber = slot;
            }

            // Random indicator parameters generation
            foreach (IIndicatorSlot slot in strategy.Slot)
            {
                // Locked slots keep their parameters, while linked slots keep their indicator but
                // get new parameters.
                if (slot.SlotLockStatus == SlotLockStatus.NotLocked ||
                    slot.SlotLockStatus == SlotLockStatus.Linked)
                {
                    GenerateIndicatorParameters(slot);
                }
            }
        }

        // Generate random open slot
        private void SetOpenSlot(IStrategy strategy)
        {
            string name;

            // Either a weighted pick from the database counts or a uniform pick from all offered
            // open indicators.
            if (DecreaseChanceOfLosingIndicator())
            {
                name = GetDbIndicatorOpenSlot();
            }
            else
            {
                int index = random.Next(indicatorNamesBySlots.OpenSlotIndicators.Count);
                name = indicatorNamesBySlots.OpenSlotIndicators[index];
            }

            strategy.OpenSlot.IndicatorName = name;
        }

        // Generate random open filter indicator
        private void SetOpenFilterIndicator(IStrategy strategy, int slot)
        {
            string name;

            if (DecreaseChanceOfLosingIndicator())
            {
                name = GetDbIndicatorOpenFilterSlot();
            }
            else
            {
                int index = random.Next(indicatorNamesBySlots.OpenFilterIndicators.Count);
                name = indicatorNamesBySlots.OpenFilterIndicators[index];
            }

            strategy.Slot[slot].IndicatorName = name;
        }

        // Generate random close indicator
        private void SetCloseSlot(IStrategy strategy)
        {
            string name;
            int index;

            // When the strategy already has close filters, the closing indicator is drawn
            // uniformly from those that accept filters, and the database weighting is not used.
            if (strategy.CloseFilters > 0)
            {
                index = random.Next(indicatorNamesBySlots.ClosingIndicatorsWithClosingFilters.Count);
                name = indicatorNamesBySlots.ClosingIndicatorsWithClosingFilters[index];
            }
            else if (DecreaseChanceOfLosingIndicator())
            {
                name = GetDbIndicatorCloseSlot();
            }
            else
            {
                index = random.Next(indicatorNamesBySlots.CloseSlotIndicators.Count);
                name = indicatorNamesBySlots.CloseSlotIndicators[index];
            }

            strategy.CloseSlot.IndicatorName = name;
        }

        // Generate random close filter indicator
        private void SetCloseFilterIndicator(IStrategy strategy, int slot)
        {
            string name;

            // Either a weighted pick from the database counts or a uniform pick among the offered
            // closing filters.
            if (DecreaseChanceOfLosingIndicator())
            {
                name = GetDbIndicatorCloseFilterSlot();
            }
            else
            {
                int index = random.Next(indicatorNamesBySlots.CloseFilterIndicators.Count);
                name = indicatorNamesBySlots.CloseFilterIndicators[index];
            }

            strategy.Slot[slot].IndicatorName = name;
        }

        // Generates the parameters of the given indicator slot.
        private void GenerateIndicatorParameters(IIndicatorSlot slot)
        {
            string indicatorName = slot.IndicatorName;
            SlotTypes slotType = slot.SlotType;
            // Parameters are drawn on a fresh indicator and copied to the slot only at the end.
            // The slot stays unchanged when the calculation fails or the indicator needs too many
            // bars.
            IIndicator indicator = iindicatorManager.CreateIndicator(indicatorName);
            indicator.Initialize(slotType);

            // List parameters
            foreach (ListParam param in indicator.IndParam.ListParam)
            {
                if (!param.Enabled)
                    continue;

                // Base price values High and Low are redrawn until some other item comes up.
                do
                {
                    param.Index = random.Next(param.ItemList.Length);
                    param.Text = param.ItemList[param.Index];
                } while (param.Caption == "Base price" && (param.Text == "High" || param.Text == "Low"));
            }

            // Numeric parameters
            foreach (NumericParam param in indicator.IndParam.NumParam)
            {
                if (!param.Enabled)
                    continue;

                // A Level parameter is skipped unless the first list parameter's text mentions
                // Level.
                if (param.Caption == "Level" &&
                    !indicator.IndParam.ListParam[0].Text.Contains("Level"))
                    continue;

                // With default numeric values on, each numeric parameter keeps the value that
                // Initialize set.
                if (Profile.GeneratorSettings.IsDefaultNumericValues)
                    continue;

                double step = Math.Pow(10, -param.Point);
                double min = param.Min;
                double max = param.Max;

                // Parameters whose caption or tooltip mentions a period, or whose caption mentions
                // a shift, are capped at a third of the loaded bars. Example: 300 bars, Point 0
                // (step 1), min 1, max 200. The max becomes 100 and random.Next(99) gives 0 to 98,
                // so the value falls from 1 to 99 and the upper bound itself is never reached.
                if (max > barsCount / 3.0)
                {
                    if (param.Caption.ToLower().Contains("period") ||
                        param.Caption.ToLower().Contains("shift") ||
                        param.ToolTip.ToLower().Contains("period"))
                        max = Math.Max(min + step, barsCount / 3.0);
                }
                double randomValue = min + step * random.Next((int)((max - min) / step));

                // Rounding to Point digits removes floating error left by multiplying the step.
                param.Value = Math.Round(randomValue, param.Point);
            }

            if (!CalculateIndicator(slotType, indicator))
                return;

            // Indicator that has a longer period than the length of the loaded quotes is forbidden
            int maxFirstBar = indicator.Component.Select((IndicatorComp comp) => comp.FirstBar)
                                       .Concat(new[] { 0 }).Max();

            // Appending 0 lets Max work when the indicator has no components. Example: with 300
            // bars, a component whose first bar is 295 exceeds 290, so the slot keeps its old
            // settings.
            if (maxFirstBar > barsCount - 10)
                return;

            // Only from here on does the slot take the new indicator's parameters, components and
            // chart values, and it is marked as defined.
            slot.IndicatorName = indicator.IndicatorName;
            slot.IndParam = indicator.IndParam;
            slot.Component = indicator.Component;
            slot.SeparatedChart = indicator.SeparatedChart;
            slot.SpecValue = indicator.SpecialValues;
            slot.MinValue = indicator.SeparatedChartMinValue;
            slot.MaxValue = indicator.SeparatedChartMaxValue;
            slot.IsDefined = true;
        }

        // Generate random Same direction signal action
        private void GenerateSameDirAction(IStrategy strategy)
        {
            // Enum.GetValues orders values by their underlying value, so this picks one of the
            // first three, and any value past the third is never chosen.
            strategy.SameSignalAction = (SameDirSignalAction)Enum.GetValues(typeof(SameDirSignalAction))
                                                                 .GetValue(random.Next(3));
        }

        // Generate random Opposite direction signal action
        private void GenerateOppositeDirAction(IStrategy strategy)
        {
            // Picks one of the first four values in underlying-value order.
            strategy.OppSignalAction = (OppositeDirSignalAction)Enum.GetValues(typeof(OppositeDirSignalAction))
                                                                    .GetValue(random.Next(4));
        }

        // Generate random strategy SL
        private void GenerateStopLoss(IStrategy strategy)
        {
            GeneratorOptions gOptions = Profile.GeneratorOptions;

            // In Optimize mode about 69% of draws turn the stop loss on. The type is set to All
            // even when the stop loss is off.
            bool useStopLoss = GenerateUsageStatus(
                                gOptions.StopLossUsage, strategy.UsePermanentSL);
            strategy.UsePermanentSL = useStopLoss;
            strategy.PermanentSLType = PermanentProtectionType.All;

            if (!useStopLoss)
                return;

            // Example for five-digit data with min 10 and max 100: (100-10)/5 = 18, and
            // random.Next(18) gives 0 to 17. The result is 10 to 95 in steps of 5, so the max is
            // never reached.
            double step = isFiveDigits ? 5 : 1;
            int min = gOptions.MinimumStopLoss;
            int max = gOptions.MaximumStopLoss;
            double randomValue = min + step * random.Next((int)((max - min) / step));

            strategy.PermanentSL = (int)randomValue;
        }

        // Generate random strategy TP
        private void GenerateTakeProfit(IStrategy strategy)
        {
            GeneratorOptions gOptions = Profile.GeneratorOptions;

            bool useTakeProfit = GenerateUsageStatus(
                                  gOptions.TakeProfitUsage, strategy.UsePermanentTP);
            strategy.UsePermanentTP = useTakeProfit;
            strategy.PermanentTPType = PermanentProtectionType.All;

            if (!useTakeProfit)
                return;

            // The same stepped draw as for the stop loss, within the take profit bounds.
            double step = isFiveDigits ? 5 : 1;
            int min = gOptions.MinimumTakeProfit;
            int max = gOptions.MaximumTakeProfit;
            double randomValue = min + step * random.Next((int)((max - min) / step));

            strategy.PermanentTP = (int)randomValue;
        }

        // Generate random strategy BE
        private void GenerateBreakEven(IStrategy strategy)
        {
            GeneratorOptions gOptions = Profile.GeneratorOptions;
            bool useBreakEven = GenerateUsageStatus(
                                 gOptions.BreakEvenUsage, strategy.UseBreakEven);
            strategy.UseBreakEven = useBreakEven;

            if (!useBreakEven)
                return;

            // The same stepped draw as for the stop loss, within the break even bounds.
            double step = isFiveDigits ? 5 : 1;
            int min = Profile.GeneratorOptions.MinimumBreakEven;
            int max = Profile.GeneratorOptions.MaximumBreakEven;
            double randomValue = min + step * random.Next((int)((max - min) / step));

            strategy.BreakEven = (int)randomValue;
        }

        //Generate usage status for protection control
        private bool GenerateUsageStatus(GeneratorProtectionUsage generatorProtectionUsage, bool useProtection)
        {
            if (generatorProtectionUsage == GeneratorProtectionUsage.AlwaysUse)
                return true;
            if (generatorProtectionUsage == GeneratorProtectionUsage.WithoutUse)
                return false;
            // random.Next(100) > 30 is true for the values 31 to 99, which is 69 of the 100
            // possible values. For a usage value other than these three, the current flag is
            // returned.
            if (generatorProtectionUsage == GeneratorProtectionUsage.Optimize)
                return random.Next(100) > 30;

            return useProtection;
        }

        // Optimize each signal of the strategy
        private void OptimizeEachStrategySignal(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            // Parameters come first, then protections. Optimization uses the strict
            // IsHighBacktestScore, so a change must beat the best score rather than just match it
            // as in normalization.
            OptimizeIndicatorParameters(backgroundWorker, strategy);
            if (backgroundWorker.CancellationPending) return;

            GeneratorOptions gOptions = Profile.GeneratorOptions;

            // Unlike normalization, AlwaysUse protections are optimized too, but only when the
            // strategy currently uses them.
            if (gOptions.StopLossUsage == GeneratorProtectionUsage.Optimize ||
                gOptions.StopLossUsage == GeneratorProtectionUsage.AlwaysUse)
            {
                if (strategy.UsePermanentSL)
                {
                    OptimizeStopLoss(backgroundWorker, strategy);
                }
            }
            if (backgroundWorker.CancellationPending) return;

            if (gOptions.TakeProfitUsage == GeneratorProtectionUsage.Optimize ||
                gOptions.TakeProfitUsage == GeneratorProtectionUsage.AlwaysUse)
            {
                if (strategy.UsePermanentTP)
                {
                    OptimizeTakeProfit(backgroundWorker, strategy);
                }
            }
            if (backgroundWorker.CancellationPending) return;

            if (gOptions.BreakEvenUsage == GeneratorProtectionUsage.Optimize ||
                gOptions.BreakEvenUsage == GeneratorProtectionUsage.AlwaysUse)
            {
                if (strategy.UseBreakEven)
                {
                    OptimizeBreakEven(backgroundWorker, strategy);
                }
            }
        }

        // Optimize the indicator parameters by regenerating them in up to four rounds
        private void OptimizeIndicatorParameters(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            bool accept;
            int round = 0;

            do
            {
                // The flag is overwritten for each slot tried, so whether another round runs
                // depends on the last slot tried. When no slot is tried in a round, the flag keeps
                // the value round < 4, so such rounds stop after the fifth.
                accept = round < 4;
                round++;

                for (int slot = 0; slot < strategy.Slots; slot++)
                {
                    if (strategy.Slot[slot].SlotLockStatus == SlotLockStatus.Locked)
                        continue;

                    if (backgroundWorker.CancellationPending)
                        break;

                    var slotTmp = strategy.Slot[slot].Clone();

                    // The slot is regenerated in place, so the clone taken just before is the only
                    // way back when the result is not better.
                    GenerateIndicatorParameters(strategy.Slot[slot]);

                    BacktestObject backtestObject = EvaluateStrategy(strategy);

                    accept = CriteriaPassed(backtestObject) &&
                             IsHighBacktestScore(backtestObject.GetScore(sortingMethod));

                    if (!accept)
                    {
                        strategy.Slot[slot] = slotTmp.Clone();
                    }
                }
            } while (accept);
        }

        // Optimize strategy SL
        private void OptimizeStopLoss(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            // Redraws the stop loss for as long as each new draw beats the best score. The first
            // miss restores the previous value and stops. In Optimize mode GenerateStopLoss can
            // also switch the stop loss off, which is why rollback sets the flag back to true.
            while (!backgroundWorker.CancellationPending)
            {
                int stopLoss = strategy.PermanentSL;
                GenerateStopLoss(strategy);

                BacktestObject backtestObject = EvaluateStrategy(strategy);

                bool accept = CriteriaPassed(backtestObject) &&
                              IsHighBacktestScore(backtestObject.GetScore(sortingMethod));

                if (!accept)
                {
                    strategy.UsePermanentSL = true;
                    strategy.PermanentSL = stopLoss;
                }

                if (!accept) break;
            }
        }

        // Optimize strategy TP
        private void OptimizeTakeProfit(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            // The same redraw-until-miss loop applied to the take profit.
            while (!backgroundWorker.CancellationPending)
            {
                int takeProfit = strategy.PermanentTP;
                GenerateTakeProfit(strategy);

                BacktestObject backtestObject = EvaluateStrategy(strategy);

                bool accept = CriteriaPassed(backtestObject) &&
                              IsHighBacktestScore(backtestObject.GetScore(sortingMethod));

                if (!accept)
                {
                    strategy.UsePermanentTP = true;
                    strategy.PermanentTP = takeProfit;
                }

                if (!accept) break;
            }
        }

        // Optimize strategy BE
        private void OptimizeBreakEven(BackgroundWorker backgroundWorker, IStrategy strategy)
        {
            // The same redraw-until-miss loop applied to break even.
            while (!backgroundWorker.CancellationPending)
            {
                int breakEven = strategy.BreakEven;
                GenerateBreakEven(strategy);

                BacktestObject backtestObject = EvaluateStrategy(strategy);

                bool accept = CriteriaPassed(backtestObject) &&
                              IsHighBacktestScore(backtestObject.GetScore(sortingMethod));

                if (!accept)
                {
                    strategy.UseBreakEven = true;
                    strategy.BreakEven = breakEven;
                }

                if (!accept) break;
            }
        }

        // The profile settings for the trade.
        public IProfile Profile
        {
            // Must be set before Start, which reads generator settings and options from it, and it
            // is passed to every backtest.
            get => iprofile;
            set => iprofile = value;
        }
        // The collection identifier.
        public string CollectionId
        {
            get => stringCollectionId;
            set => stringCollectionId = value;
        }
        // The data set used in calculation.
        public IDataSet DataSet
        {
            // Must be set before Start, which reads the bar count and digit setting from it.
            get => idataSet;
            set => idataSet = value;
        }
        // The Intrabar data for ranging bars
        public IIntrabarDataSet IntrabarDataSet
        {
            get => iintrabarDataSet;
            set => iintrabarDataSet = value;
        }
        // Tick data
        public ITickDataSet TickDataSet
        {
            get => itickDataSet;
            set => itickDataSet = value;
        }

        // Start the generator with strategy settings.
        public void Start(IndicatorNamesBySlots indicatorsParam, IStrategy strategyParam)
        {
            // A second Start while a session runs returns at once and leaves the running workers
            // and settings unchanged.
            if (isSessionStarted) return;
            isSessionStarted = true;

            indicatorNamesBySlots = indicatorsParam;
            initStrategy = strategyParam;
            // The sorting method is read once per session, and every score comparison uses it. The
            // calls below run in a set order. InitializeGeneratorStat reads DataSet and sets
            // isFiveDigits, which PrepareTempStrategy uses. CalculateStrategyIndicatorFrequency
            // reads the template's trade context, so it must follow PrepareTempStrategy. When the
            // template's hash differs from the given strategy, the template is backtested once and
            // reported before any worker starts.
            sortingMethod = (SortingMethod)Profile.GeneratorSettings.SortingMethodIndex;

            // Initialization of statistics
            InitializeGeneratorStat();

            // Creating a strategy for modifying and obtaining basic parameters
            PrepareTempStrategy();

            // Statistics by strategy
            CalculateStrategyIndicatorFrequency();

            // Initialization of the generator
            if (initStrategy.StrategyHash != strategyTmp.StrategyHash)
            {
                // Evaluation of the current strategy
                var backtestObject = EvaluateStrategy(strategyTmp);

                // The current result is displayed in statistics.
                OnStrategyGenerated(new StrategyBacktestEventArgs(backtestObject));
            }

            // Creating a background worker that launches random strategies
            // for calculations in asynchronous mode of the processor
            int parallelThreads = Profile.GeneratorSettings.ParallelThreads;
            // One worker is created per ParallelThreads setting. A value of 0 makes an empty
            // array, so no generation runs.
            backgroundWorkerLibrary = new BackgroundWorker[parallelThreads];

            for (int i = 0; i < backgroundWorkerLibrary.Length; i++)
            {
                var backgroundWorker = new BackgroundWorker
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };

                // Each worker runs OnDoWork, and its completion handler restarts it, so the
                // workers keep looping until Stop.
                backgroundWorker.DoWork += OnDoWork;
                backgroundWorker.ProgressChanged += OnProgressChanged;
                backgroundWorker.RunWorkerCompleted += OnRunWorkerCompleted;

                backgroundWorkerLibrary[i] = backgroundWorker;
            }

            // Generating strategies in a thread
            foreach (BackgroundWorker bw in backgroundWorkerLibrary)
                bw.RunWorkerAsync();
        }

        // Stop the generator.
        public void Stop()
        {
            // Handlers are removed before CancelAsync, so a worker that finishes afterwards
            // neither reports nor restarts. A running OnDoWork sees CancellationPending after its
            // next backtest and leaves its loop.
            foreach (var bw in backgroundWorkerLibrary)
            {
                bw.DoWork -= OnDoWork;
                bw.ProgressChanged -= OnProgressChanged;
                bw.RunWorkerCompleted -= OnRunWorkerCompleted;
                bw.CancelAsync();
            }

            // The session's indicator counts are written to the database once, here.
            CalculateDifferenceInIndicators();

            // Clearing the flag allows a later Start to begin a new session.
            isSessionStarted = false;
        }

        // Creating a strategy for modifying and obtaining basic parameters
        private void PrepareTempStrategy()
        {
            // The template starts as a new strategy with the initial strategy's properties, a
            // cloned trade context and description, and only the locked and linked slots. Unlocked
            // slots are left for the generator to fill.
            strategyTmp = istrategyManager.GetNewStrategy();
            strategyTmp.SetProperties(initStrategy.GetProperties());
            strategyTmp.TradeContext = initStrategy.TradeContext.Clone();
            strategyTmp.Description = initStrategy.Description;

            for (int slot = 0; slot < initStrategy.Slots; slot++)
            {
                if (initStrategy.Slot[slot].SlotLockStatus == SlotLockStatus.Locked ||
                    initStrategy.Slot[slot].SlotLockStatus == SlotLockStatus.Linked)
                {
                    if (initStrategy.Slot[slot].SlotType == SlotTypes.Open)
                    {
                        strategyTmp.OpenSlot = initStrategy.Slot[slot].ShallowCopy();
                    }
                    else if (initStrategy.Slot[slot].SlotType == SlotTypes.OpenFilter)
                    {
                        int index = strategyTmp.AddOpeningLogicSlot();
                        strategyTmp.Slot[index] = initStrategy.Slot[slot].ShallowCopy();
                    }
                    else if (initStrategy.Slot[slot].SlotType == SlotTypes.Close)
                    {
                        strategyTmp.CloseSlot = initStrategy.Slot[slot].ShallowCopy();
                    }
                    else if (initStrategy.Slot[slot].SlotType == SlotTypes.CloseFilter)
                    {
                        int index = strategyTmp.AddClosingLogicSlot();
                        strategyTmp.Slot[index] = initStrategy.Slot[slot].ShallowCopy();
                    }
                }
            }

            // Renumbering keeps SlotNumber equal to the index after the slots were added.
            for (int slot = 0; slot < strategyTmp.Slots; slot++)
            {
                strategyTmp.Slot[slot].SlotNumber = slot;
            }

            GeneratorOptions gOptions = Profile.GeneratorOptions;

            // SL
            if (gOptions.StopLossUsage == GeneratorProtectionUsage.AlwaysUse ||
                gOptions.StopLossUsage == GeneratorProtectionUsage.Optimize)
            {
                strategyTmp.UsePermanentSL = true;
                int min = gOptions.MinimumStopLoss;
                int max = gOptions.MaximumStopLoss;

                // A value outside the bounds is reset to their midpoint with integer division.
                // Example: min 20, max 100 and current 150 gives (20+100)/2 = 60. A value inside
                // the bounds is kept.
                if (strategyTmp.PermanentSL < min || strategyTmp.PermanentSL > max)
                    strategyTmp.PermanentSL = (min + max) / 2;
            }
            else if (gOptions.StopLossUsage == GeneratorProtectionUsage.WithoutUse)
            {
                strategyTmp.UsePermanentSL = false;
                // Under WithoutUse the flag is off and the value is set to 1000 for five-digit
                // data or 100 otherwise.
                strategyTmp.PermanentSL = isFiveDigits ? 1000 : 100;
            }

            // TP
            if (gOptions.TakeProfitUsage == GeneratorProtectionUsage.AlwaysUse ||
                gOptions.TakeProfitUsage == GeneratorProtectionUsage.Optimize)
            {
                strategyTmp.UsePermanentTP = true;
                int min = gOptions.MinimumTakeProfit;
                int max = gOptions.MaximumTakeProfit;

                // The same clamping to the bounds' midpoint, applied to the take profit.
                if (strategyTmp.PermanentTP < min || strategyTmp.PermanentTP > max)
                    strategyTmp.PermanentTP = (min + max) / 2;
            }
            else if (gOptions.TakeProfitUsage == GeneratorProtectionUsage.WithoutUse)
            {
                strategyTmp.UsePermanentTP = false;
                strategyTmp.PermanentTP = isFiveDigits ? 1000 : 100;
            }

            // BE
            if (gOptions.BreakEvenUsage == GeneratorProtectionUsage.AlwaysUse ||
                gOptions.BreakEvenUsage == GeneratorProtectionUsage.Optimize)
            {
                strategyTmp.UseBreakEven = true;
                int min = gOptions.MinimumBreakEven;
                int max = gOptions.MaximumBreakEven;

                // The same clamping to the bounds' midpoint, applied to break even.
                if (strategyTmp.BreakEven < min || strategyTmp.BreakEven > max)
                    strategyTmp.BreakEven = (min + max) / 2;
            }
            else if (gOptions.BreakEvenUsage == GeneratorProtectionUsage.WithoutUse)
            {
                strategyTmp.UseBreakEven = false;
                strategyTmp.BreakEven = isFiveDigits ? 1000 : 100;
            }
        }

        // Initialization of statistics
        private void InitializeGeneratorStat()
        {
            random = new Random();
            errorIndicators = new List<string>();
            // These values come from DataSet, so it must be assigned before Start.
            isFiveDigits = DataSet.Properties.IsFiveDigits;
            barsCount = DataSet.Bars;
            // Counters and best scores are reset for each session, so a best score from an earlier
            // session does not block new results.
            calculationsCount = 0;
            collectedCount = 0;
            highBacktestScore = 0;
            highCalculationsVolume = 0;
        }

        // Strategy calculation and normalization
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            var backgroundWorker = (BackgroundWorker)sender;
            bool accept = false;

            BacktestObject backtestObject;
            IStrategy strategy;

            do
            {
                // Each attempt generates into a ShallowCopy of the shared template, which all
                // workers read.
                strategy = strategyTmp.ShallowCopy();
                GenerateStrategy(strategy);
                backtestObject = EvaluateStrategy(strategy);

                backgroundWorker.ReportProgress(0, calculationsCount);

                // Cancellation is checked after each backtest. Setting e.Cancel makes the
                // completion event report Cancelled, so the worker is not restarted.
                if (backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                // Only results that pass the criteria and gain more than 1% on the initial account
                // go on to optimization, normalization and collection.
                if (CriteriaPassed(backtestObject) && IsTradeAvialable(backtestObject))
                {
                    if (Profile.GeneratorSettings.IsOptimization)
                    {
                        OptimizeEachStrategySignal(backgroundWorker, strategy);
                        backtestObject = EvaluateStrategy(strategy);
                        backgroundWorker.ReportProgress(0, calculationsCount);
                    }

                    if (Profile.GeneratorSettings.IsNormalization)
                    {
                        NormalizeStrategyEachSignal(backgroundWorker, strategy);
                        backtestObject = EvaluateStrategy(strategy);
                        backgroundWorker.ReportProgress(0, calculationsCount);
                    }

                    // Indicator counts are raised only for strategies that the collections manager
                    // accepted.
                    if (CollectIfHighScore(backtestObject))
                    {
                        CalculateIfStrategyOK(backtestObject);
                    }

                    // The run ends only when this result beats the best score of every finished
                    // run; otherwise the loop draws another strategy, even after a collection.
                    // Example: with a best run of 50, a score of 48 keeps looping, while 55 ends
                    // the run and raises the mark to 55.
                    accept = IsHighCalculationsVolume(backtestObject.GetScore(sortingMethod));
                }
            } while (!accept);

            // The ending result reaches OnRunWorkerCompleted through e.Result.
            e.Result = backtestObject;
        }

        // The event of changes in the progress of calculations.
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries the boxed calculation count passed to ReportProgress.
            OnCalculationsChanged(new ProgressNumberEventArgs((int)e.UserState));
        }

        // Event for completed strategy calculation.
        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run is neither reported nor restarted.
            if (e.Cancelled)
                return;

            // After the event is raised the same worker is started again, which keeps the
            // generation cycle going until Stop removes this handler.
            OnStrategyGenerated(new StrategyBacktestEventArgs((BacktestObject)e.Result));

            ((BackgroundWorker)sender).RunWorkerAsync();
        }

        // Calculates the indicator and according to the result returns true or false.
        private bool CalculateIndicator(SlotTypes slotType, IIndicator indicator)
        {
            bool result;

            try
            {
                indicator.Calculate(DataSet);

                result = true;
            }
            catch (Exception ex)
            {
                // Any exception counts as failure. The message is built as HTML from the exception
                // text, slot type, indicator and its parameters, with CRLF turned into line
                // breaks.
                string indicatorDesctiption = $"<h1>Error: {ex.Message}</h1>"
                                            + $"<p>Slot type: <strong>{slotType.ToString()}</strong><br />"
                                            + $"Indicator: <strong>{indicator}</strong></p>"
                                            + $"<p>{indicator.IndParam.ToString().Replace("\r\n", "<br />")}</p>";

                // The failing name is recorded and an error event is raised. The caller then
                // returns false and leaves the slot unchanged.
                errorIndicators.Add(indicator.IndicatorName);

                OnGeneratorError("Indicator Calculation Error", indicatorDesctiption);

                result = false;
            }

            return result;
        }

        // Backtest strategy
        private BacktestObject EvaluateStrategy(IStrategy istrategy)
        {
            // Indicators will be calculated independently so it is necessary that
            // the recalculation system for the strategy is reset.
            istrategy.SetUsePreviousBarValue();

            // When a strategy is generated without backtesting it it is necessary to update
            // the group ids on separated charts.
            foreach (var slot in istrategy.Slot)
            {
                if (slot.SlotLockStatus == SlotLockStatus.Locked)
                    continue;

                // Locked slots keep their group, and the others get the strategy's default group
                // for their SlotNumber. This is why callers renumber slots after adding them.
                slot.LogicalGroup = istrategy.GetDefaultGroup(slot.SlotNumber);
            }

            // Interlocked keeps the shared count exact while several workers backtest at once.
            Interlocked.Increment(ref calculationsCount);

            return ibacktestManager.CalculateStrategy(
                istrategy, Profile, DataSet, IntrabarDataSet, TickDataSet);
        }

        // Checks the evaluation and complies with the preliminary requirements.
        private bool CriteriaPassed(BacktestObject backtestObject)
        {
            // When trading until margin call, any margin call bar other than 0 rejects the result,
            // even with acceptance criteria off.
            if (Profile.TradeUntilMarginCall && backtestObject.Backtester.MarginCallBar != 0)
                return false;

            // With acceptance criteria off, every result without such a margin call passes.
            return Profile.GeneratorSettings.UseAcceptanceCriteria
                ? backtestObject.AccountStatistics.IsCriteriaPassed
                : true;
        }

        // Checks whether the result returned is suitable for additional calculations.
        private bool IsTradeAvialable(BacktestObject backtestObject)
        {
            double netMoneyBalance = backtestObject.AccountStatistics.NetMoneyBalance;
            int initialAccount = backtestObject.Backtester.Profile.InitialAccount;

            // The percentage gain on the initial account must exceed 1. Example: an initial 10000
            // and a net 10150 give 1.5, which passes; a net of 10100 gives exactly 1, which fails.
            return 100 * (netMoneyBalance - initialAccount) / initialAccount > 1;
        }

        // Checks whether the score is higher than the best one so far.
        private bool IsHighBacktestScore(double score)
        {
            lock (objectHighBacktestScoreLocker)
            {
                // The comparison is strict, so an equal score is rejected. On success the shared
                // best is raised at once, so later comparisons in every worker use the new value.
                bool result = score > highBacktestScore;

                if (result)
                    highBacktestScore = score;

                return result;
            }
        }

        // Checks whether the score is not lower than the best one so far.
        private bool IsHighBacktestScore2(double score)
        {
            lock (objectHighBacktestScoreLocker)
            {
                // Here an equal score counts as high, which lets normalization keep a simpler
                // strategy that scores the same.
                bool result = score >= highBacktestScore;

                if (result)
                    highBacktestScore = score;

                return result;
            }
        }

        // Checks whether the score is higher than the best completed calculation.
        private bool IsHighCalculationsVolume(double score)
        {
            lock (objectHighCalculationsVolumeLocker)
            {
                // Strictly higher scores only. The mark is raised at once, so two workers cannot
                // both end their runs on the same score.
                bool result = score > highCalculationsVolume;

                if (result)
                    highCalculationsVolume = score;

                return result;
            }
        }

        // Checks for the need to save
        private bool CollectIfHighScore(BacktestObject backtestObject)
        {
            // The collections manager decides whether to keep the result. When it returns true,
            // the collected count rises, the event is raised, and the caller goes on to indicator
            // counting.
            bool collect = icollectionsManager.SetRecord(CollectionId, backtestObject);

            if (collect)
            {
                Interlocked.Increment(ref collectedCount);
                // This runs on the worker thread, since OnDoWork calls it directly, so handlers of
                // this event run there too.
                OnCollectedChanged(new ProgressNumberEventArgs(collectedCount));
            }

            return collect;
        }

        // Occurs when a strategy was collected.
        private void OnCollectedChanged(ProgressNumberEventArgs e)
        {
            //Raise the CollectedChanged event.
            var par = CollectedChanged;
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            par?.Invoke(this, e);
        }

        // Occurs when calculations are finished.
        private void OnStrategyGenerated(StrategyBacktestEventArgs e)
        {
            //Raise the StrategyGenerated event.
            var par = StrategyGenerated;
            // Raised from Start and from the worker completion handler.
            par?.Invoke(this, e);
        }

        // Occurs when the number of calculations changes.
        private void OnCalculationsChanged(ProgressNumberEventArgs e)
        {
            //Raise the CalculationsChanged event.
            var par = CalculationsChanged;
            // Raised from the progress handler with each new backtest count.
            par?.Invoke(this, e);
        }

        // Occurs when the indicator calculation failed.
        private void OnGeneratorError(string errorName, string errorDesctiption)
        {
            //Raise the CalculationErrorArrise event.
            var par = CalculationErrorArrise;
            // This can run on a worker thread, because indicator calculation happens inside
            // OnDoWork.
            par?.Invoke(this, new ErrorMessageEventArgs(errorName, errorDesctiption));
        }

        // Occurs when the number of calculations changes.
        public event EventHandler<ProgressNumberEventArgs> CalculationsChanged;

        // Occurs when a strategy was collected.
        public event EventHandler<ProgressNumberEventArgs> CollectedChanged;

        // Occurs when calculations are finished.
        public event EventHandler<StrategyBacktestEventArgs> StrategyGenerated;

        // Occurs when the indicator calculation failed.
        public event EventHandler<ErrorMessageEventArgs> CalculationErrorArrise;
    }
}
