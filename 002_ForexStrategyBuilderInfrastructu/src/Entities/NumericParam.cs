namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> A numeric indicator parameter </summary>
    public class NumericParam
    {
        public NumericParam()
        {
            Caption = string.Empty;
            ToolTip = string.Empty;
        }

        /// <summary> Caption </summary>
        public string Caption { get; set; }

        /// <summary> Value </summary>
        public double Value { get; set; }

        /// <summary> Minimum value </summary>
        public double Min { get; set; }

        /// <summary> Maximum value </summary>
        public double Max { get; set; }

        /// <summary> Number of decimal places </summary>
        public int Point { get; set; }

        /// <summary> Whether the parameter is used </summary>
        public bool Enabled { get; set; }

        /// <summary> Tool tip </summary>
        public string ToolTip { get; set; }

        /// <summary> Value with Point decimal places, e.g. 1.23456 with Point 2 gives "1.23" </summary>
        public string ValueToString
        {
            get { return string.Format("{0:F" + Point + "}", Value); }
        }
    }
}
