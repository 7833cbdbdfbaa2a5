/*
 * Decides before a generator run whether the strategy's locked and linked slots, the profile's
 * open and close logic slot limits and the available indicator names allow the run to start.
 * ValidateStartup computes whether entry and exit are fully locked and feeds both flags into the
 * indicator-count check. It then returns a translated message for a failure or an empty string for
 * success. A linked slot with adjustable parameters keeps its side from counting as locked.
 */
namespace ForexStrategyBuilder.Core.Generator
{
    using System;
    using System.Linq;
    using Infrastructure.Entities;
    using Infrastructure.Enums;
    using Infrastructure.Interfaces;

    public class GeneratorValidator : IGeneratorValidator
    {
        private readonly ITranslationManager translationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneratorValidator"/> class.
        /// </summary>
        /// <param name="translationManager">The translation manager</param>
        public GeneratorValidator(ITranslationManager translationManager)
        {
            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }

            this.translationManager = translationManager;
        }

        /// <summary>
        /// Validates the generator execution startup
        /// </summary>
        /// <param name="strategy">The strategy</param>
        /// <param name="profile">The profile</param>
        /// <param name="generatorIndicators">Generator indicators</param>
        /// <returns>The message</returns>
        public string ValidateStartup(IStrategy strategy, IProfile profile, IndicatorNamesBySlots generatorIndicators)
        {
            // All three checks are computed before any is tested. The locked case is reported
            // ahead of the indicator shortage, so a strategy failing both gets only the locked
            // message.
            bool isEntryLocked = IsEntryLocked(strategy, profile);
            bool isExitLocked = IsExitLocked(strategy, profile, generatorIndicators);
            bool isEnoughIndicators = IsEnoughIndicators(
                isEntryLocked,
                isExitLocked,
                strategy,
                profile,
                generatorIndicators);

            // Both operands are already computed bools, so the non-short-circuit & gives the same
            // result as && here.
            if (isEntryLocked & isExitLocked)
            {
                return this.translationManager.T("Interface", "Strategy slots are locked!");
            }

            if (!isEnoughIndicators)
            {
                return this.translationManager.T("Interface", "There are not enough indicators for the strategy slots!");
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks if entry logic is totally locked
        /// </summary>
        /// <param name="strategy">The strategy</param>
        /// <param name="profile">The profile</param>
        /// <returns>If entry logic is locked</returns>
        private bool IsEntryLocked(IStrategy strategy, IProfile profile)
        {
            bool isEntryLocked = false;

            int maxEntryLogicSlots = profile.GeneratorOptions.MaxOpenLogicSlots;

            // This reads the lock state of the open slot.
            bool isEntryFilterSlotLocked = strategy.OpenSlot.SlotLockStatus == SlotLockStatus.Locked;
            int openFilterCount = strategy.Slot.Count(
                slot => slot.SlotType == SlotTypes.OpenFilter && slot.SlotLockStatus == SlotLockStatus.Locked);

            // Entry counts as locked only when the open slot is locked and the locked open filters
            // already fill the limit. For example, with MaxOpenLogicSlots 2 and a locked open
            // slot, 2 locked open filters give true and 1 gives false.
            if (isEntryFilterSlotLocked && openFilterCount >= maxEntryLogicSlots)
            {
                isEntryLocked = true;
            }

            // This loop can only clear the flag. A linked Open or OpenFilter slot whose indicator
            // has adjustable parameters makes entry count as not locked, and once the flag is
            // false the && keeps it false.
            for (int slot = 0; slot < strategy.Slots; slot++)
            {
                if (strategy.Slot[slot].SlotLockStatus == SlotLockStatus.Linked)
                {
                    if (strategy.Slot[slot].SlotType == SlotTypes.Open ||
                        strategy.Slot[slot].SlotType == SlotTypes.OpenFilter)
                    {
                        isEntryLocked = isEntryLocked && !this.IsIndicatorWithParameters(strategy.Slot[slot]);
                    }
                }
            }

            return isEntryLocked;
        }

        /// <summary>
        /// Checks if exit logic is totally locked
        /// </summary>
        /// <param name="strategy">The strategy</param>
        /// <param name="profile">The profile</param>
        /// <param name="indicatorNamesBySlots">The indicator names by slots</param>
        /// <returns>If exit logic is locked</returns>
        private bool IsExitLocked(
            IStrategy strategy,
            IProfile profile,
            IndicatorNamesBySlots indicatorNamesBySlots)
        {
            bool isExitLocked = false;

            int maxExitLogicSlots = profile.GeneratorOptions.MaxCloseLogicSlots;

            bool isExitSignalSlotLocked = strategy.CloseSlot.SlotLockStatus == SlotLockStatus.Locked;
            int closeFilterCount = strategy.Slot.Count(
                slot => slot.SlotType == SlotTypes.CloseFilter && slot.SlotLockStatus == SlotLockStatus.Locked);

            // With the close slot locked, exit is locked at once if its indicator is not among
            // ClosingIndicatorsWithClosingFilters; otherwise it is locked only when the locked
            // close filters reach MaxCloseLogicSlots.
            if (isExitSignalSlotLocked)
            {
                if (!indicatorNamesBySlots.ClosingIndicatorsWithClosingFilters
                        .Contains(strategy.CloseSlot.IndicatorName))
                {
                    isExitLocked = true;
                }
                else if (indicatorNamesBySlots.ClosingIndicatorsWithClosingFilters
                        .Contains(strategy.CloseSlot.IndicatorName) && closeFilterCount >= maxExitLogicSlots)
                {
                    isExitLocked = true;
                }
            }
            else if (closeFilterCount > 0 && closeFilterCount >= maxExitLogicSlots)
            {
                // With the close slot unlocked, at least one locked close filter is required. For
                // example, MaxCloseLogicSlots 0 with no locked filters leaves exit unlocked even
                // though the limit is met.
                isExitLocked = true;
            }

            // The same rule applies as for entry: a linked Close or CloseFilter slot with
            // adjustable parameters clears the flag, and nothing after this sets it back.
            for (int slot = 0; slot < strategy.Slots; slot++)
            {
                if (strategy.Slot[slot].SlotLockStatus == SlotLockStatus.Linked)
                {
                    if (strategy.Slot[slot].SlotType == SlotTypes.Close ||
                        strategy.Slot[slot].SlotType == SlotTypes.CloseFilter)
                    {
                        isExitLocked = isExitLocked && !this.IsIndicatorWithParameters(strategy.Slot[slot]);
                    }
                }
            }

            return isExitLocked;
        }

        /// <summary>
        /// Chceks if indicator with parameters
        /// </summary>
        /// <param name="indicatorSlot">The indicator slot</param>
        /// <returns>If the indicator has parameters</returns>
        private bool IsIndicatorWithParameters(IIndicatorSlot indicatorSlot)
        {
            // A slot counts as adjustable when an enabled list parameter offers more than one item
            // or any numeric parameter is enabled; an enabled list with a single item does not
            // count.
            return (indicatorSlot.IndParam.ListParam
                        .Any(listParam => listParam.Enabled && listParam.ItemList.Length > 1) ||
                indicatorSlot.IndParam.NumParam.Any(numericParam => numericParam.Enabled));
        }

        /// <summary>
        /// Checks if indicatos are enough for the slots
        /// </summary>
        /// <param name="isEntryLocked">If entry is locked</param>
        /// <param name="isExitLocked">If exit is locked</param>
        /// <param name="strategy">The strategy</param>
        /// <param name="profile">The profile</param>
        /// <param name="generatorIndicators">The indicators body by type</param>
        /// <returns>Check result</returns>
        private bool IsEnoughIndicators(
            bool isEntryLocked,
            bool isExitLocked,
            IStrategy strategy,
            IProfile profile,
            IndicatorNamesBySlots generatorIndicators)
        {
            int maxExitLogicSlots = profile.GeneratorOptions.MaxCloseLogicSlots;
            int maxEntryLogicSlots = profile.GeneratorOptions.MaxOpenLogicSlots;
            // Locked filters are subtracted from the limits below, so they lower how many filter
            // indicators the pool must supply.
            int openFilterCount = strategy.Slot.Count(
                slot => slot.SlotType == SlotTypes.OpenFilter && slot.SlotLockStatus == SlotLockStatus.Locked);
            int closeFilterCount = strategy.Slot.Count(
                slot => slot.SlotType == SlotTypes.CloseFilter && slot.SlotLockStatus == SlotLockStatus.Locked);

            // An entry that is not fully locked needs at least one indicator that can fill the
            // open slot.
            if (!isEntryLocked && generatorIndicators.OpenSlotIndicators.Count == 0)
            {
                return false;
            }

            // Each remaining open filter slot must be fillable. For example, MaxOpenLogicSlots 3
            // with 1 locked open filter needs at least 2 OpenFilterIndicators. When locked filters
            // exceed the limit, the difference is negative and any count passes. This check runs
            // even when entry is locked.
            if (generatorIndicators.OpenFilterIndicators.Count < maxEntryLogicSlots - openFilterCount)
            {
                return false;
            }

            if (!isExitLocked && generatorIndicators.CloseSlotIndicators.Count == 0)
            {
                return false;
            }

            // When close filters are allowed and exit is not locked, at least one closing
            // indicator must accept close filters.
            if (!isExitLocked && generatorIndicators.ClosingIndicatorsWithClosingFilters.Count == 0 &&
                maxExitLogicSlots > 0)
            {
                return false;
            }

            // Locked close filters require at least one closing indicator that accepts filters,
            // whatever the limit or lock state.
            if (closeFilterCount > 0 &&
                generatorIndicators.ClosingIndicatorsWithClosingFilters.Count == 0)
            {
                return false;
            }

            // This is the same remaining-slot rule as for open filters, using MaxCloseLogicSlots
            // minus the locked close filters; for example, 2 minus 0 needs at least 2
            // CloseFilterIndicators.
            if (generatorIndicators.CloseFilterIndicators.Count < maxExitLogicSlots - closeFilterCount)
            {
                return false;
            }

            return true;
        }
    }
}
