/*
 * Carries figures about how far intrabar data covers the main data: the two data ids, the intrabar
 * count, a covered-bar count and range, a coverage percentage and a multi-area flag. It only
 * stores values that the caller computes.
 */
using ForexStrategyBuilder.Infrastructure.Enums;
namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class IntrabarDataStats
    {
        private DataId mainDataId;
        private DataId dataId;
        private long intraBars;
        private int coveredBars;
        private int fromBar;
        private int tillBar;
        private double percentCovered;
        private bool isMultiAreas;
        /// <summary>
        /// The empty constructor leaves the numbers at zero, the flag false and both DataId fields
        /// at the enum's zero value.
        /// </summary>
        public IntrabarDataStats() { }
        public DataId MainDataId
        {
            get { return mainDataId; }
            set { mainDataId = value; }
        }
        public DataId DataId
        {
            get { return dataId; }
            set { dataId = value; }
        }
        public long IntraBars
        {
            get { return intraBars; }
            set { intraBars = value; }
        }
        public int CoveredBars
        {
            get { return coveredBars; }
            set { coveredBars = value; }
        }
        public int FromBar
        {
            get { return fromBar; }
            set { fromBar = value; }
        }
        public int TillBar
        {
            get { return tillBar; }
            set { tillBar = value; }
        }
        /// <summary>
        /// PercentCovered is stored as given, and nothing here recomputes it from CoveredBars or
        /// the FromBar to TillBar range, so the caller must keep them consistent.
        /// </summary>
        public double PercentCovered
        {
            get { return percentCovered; }
            set { percentCovered = value; }
        }
        public bool IsMultiAreas
        {
            get { return isMultiAreas; }
            set { isMultiAreas = value; }
        }
    }
}
