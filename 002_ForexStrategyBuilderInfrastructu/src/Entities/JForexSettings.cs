/*
 * Holds settings for JForex file handling: input and output directories, the Friday close and
 * Sunday open hours, and a maximum bar count, with defaults set in the constructor.
 */
namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class JForexSettings
    {
        private string inputDir;
        private string outputDir;
        private int fridayCloseHour;
        private int sundayOpenHour;
        private int maxNumberOfBars;
        /// <summary>
        /// Both weekend hours default to 21 and the bar limit to 50000, while InputDir and
        /// OutputDir are not set and stay null until assigned.
        /// </summary>
        public JForexSettings()
        {
            FridayCloseHour = 21;
            SundayOpenHour = 21;
            MaxNumberOfBars = 50000;
        }
        public string InputDir
        {
            get { return inputDir; }
            set { inputDir = value; }
        }
        public string OutputDir
        {
            get { return outputDir; }
            set { outputDir = value; }
        }
        /// <summary>
        /// The hours are plain ints, and no check keeps them within 0 to 23.
        /// </summary>
        public int FridayCloseHour
        {
            get { return fridayCloseHour; }
            set { fridayCloseHour = value; }
        }
        public int SundayOpenHour
        {
            get { return sundayOpenHour; }
            set { sundayOpenHour = value; }
        }
        public int MaxNumberOfBars
        {
            get { return maxNumberOfBars; }
            set { maxNumberOfBars = value; }
        }
    }
}
