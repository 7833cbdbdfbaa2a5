/*
 * Mutable struct pairing a name and value with a unit and a flag, so each copy changes
 * independently.
 */
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Multipurpose information record
    /// </summary>
    public struct InfoRecord
    {
        #region Properties

        public string Name { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Unless set, this holds the enum's zero value.
        /// </summary>
        public InfoRecordFlag Flag { get; set; }
        public string Unit { get; set; }

        #endregion Properties
    }
}
