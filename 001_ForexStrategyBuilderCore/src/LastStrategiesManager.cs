/*
 * Maintains the settings' list of recently used strategies, holding at most ten entries ordered
 * newest first by access time, and raises LastStrategiesChanged when it changes. UpdateStrategy
 * drives the sequence: it drops any entry with the same path, drops the oldest if the list is
 * full, appends the new entry, then re-sorts so the appended entry moves into place by access
 * time.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using System;

namespace ForexStrategyBuilder.Core
{
    public class LastStrategiesManager : ILastStrategiesManager
    {
        /// <summary>
        /// Upper bound on the list length; UpdateStrategy and AddStrategy both check it to keep at
        /// most this many entries.
        /// </summary>
        const int numStrategies = 10;
        private readonly ISettings settings;

        /// <summary>
        /// Occurs when the Last Strategies have changed.
        /// </summary>
        public event EventHandler LastStrategiesChanged;

        public LastStrategiesManager(ISettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(@"settings");

            this.settings = settings;
        }

        /// <summary>
        /// Updates the last used strategy list
        /// </summary>
        public void UpdateStrategy(StrategyMeta meta)
        {
            try
            {
                // Within case if Last used strategies does not exists, creates new one
                if (settings.LastUsedStrategies == null)
                {
                    settings.LastUsedStrategies = new System.Collections.Generic.List<StrategyMeta>();
                }

                // Removing by path first prevents duplicates: reopening a strategy replaces its
                // old entry instead of adding a second one. This call raises the change event
                // itself whenever it removes something.
                this.RemoveStrategy(meta.StrategyPath);
                // After earlier updates the list is sorted newest first, so the last item is the
                // oldest, and removing it makes room for the new entry.
                if (settings.LastUsedStrategies.Count >= numStrategies)
                    RemoveLast();

                AddStrategy(meta);

                SortStrategies();
                OnLastStrategiesChanged(new EventArgs());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Removes a strategy from the list.
        /// </summary>
        public void RemoveStrategy(string path)
        {
            try
            {
                int i = -1;
                // Only the first entry with a matching path is removed; a path that is not found
                // leaves the list untouched and raises no event.
                foreach (StrategyMeta strategyMeta in settings.LastUsedStrategies)
                {
                    if (strategyMeta.StrategyPath == path)
                    {
                        i = settings.LastUsedStrategies.IndexOf(strategyMeta);
                        break;
                    }
                }

                if (i < 0)
                    return;

                settings.LastUsedStrategies.RemoveAt(i);
                OnLastStrategiesChanged(new EventArgs());
            }
            catch
            {
                throw;
            }
        }

        private void RemoveLast()
        {
            try
            {
                settings.LastUsedStrategies.RemoveAt(settings.LastUsedStrategies.Count - 1);
            }
            catch
            {
                throw;
            }
        }

        private void AddStrategy(StrategyMeta strategyMeta)
        {
            try
            {
                // At full capacity the add is silently dropped, which is why UpdateStrategy trims
                // the list before calling this.
                if (settings.LastUsedStrategies.Count < numStrategies)
                    settings.LastUsedStrategies.Add(strategyMeta);
            }
            catch
            {
                throw;
            }
        }

        private void SortStrategies()
        {
            try
            {
                if (settings.LastUsedStrategies.Count < 2)
                    return;

                bool needSort = false;
                // Bubble sort in descending AccessTime, repeated until a pass makes no swap.
                // Example: times 5, 9, 7 become 9, 5, 7 and then 9, 7, 5 in the first pass; the
                // second pass swaps nothing and ends the loop. Equal times never swap, so their
                // order is kept.
                do
                {
                    needSort = false;
                    for (int i = 1; i < settings.LastUsedStrategies.Count; i++)
                        if (settings.LastUsedStrategies[i].AccessTime >
                            settings.LastUsedStrategies[i - 1].AccessTime)
                        {
                            // Swap positions
                            StrategyMeta strategyMeta = settings.LastUsedStrategies[i];
                            settings.LastUsedStrategies[i] = settings.LastUsedStrategies[i - 1];
                            settings.LastUsedStrategies[i - 1] = strategyMeta;
                            needSort = true;
                        }
                }
                while (needSort);
            }
            catch
            {
                throw;
            }
        }

        private void OnLastStrategiesChanged(EventArgs eventArgs)
        {
            try
            {
                // Copying the delegate into a local before the null check stops a handler removed
                // on another thread from leading to a call on null.
                var handler = LastStrategiesChanged;
                if (handler != null) handler(this, eventArgs);
            }
            catch
            {
                throw;
            }
        }
    }
}
