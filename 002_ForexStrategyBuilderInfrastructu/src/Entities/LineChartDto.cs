/*
 * Pairs a series of values keyed by DateTime with a text label for drawing one chart line.
 */
using System;
using System.Collections.Generic;
namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class LineChartDto
    {
        private Dictionary<DateTime, double> line;
        private string text;
        /// <summary>
        /// The dictionary is created here and the setter is private, so Line is never null and
        /// callers fill the existing dictionary. Calling Add twice with the same DateTime throws,
        /// while the indexer overwrites.
        /// </summary>
        public LineChartDto()
        {
            Line = new Dictionary<DateTime, double>();
        }
        public Dictionary<DateTime, double> Line
        {
            get { return line; }
            private set { line = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
}
