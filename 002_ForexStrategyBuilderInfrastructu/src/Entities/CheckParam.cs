namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> An indicator parameter that is on or off </summary>
    public class CheckParam
    {
        public CheckParam()
        {
            Caption = string.Empty;
            ToolTip = string.Empty;
        }

        /// <summary> Caption </summary>
        public string Caption { get; set; }

        /// <summary> Checked </summary>
        public bool Checked { get; set; }

        /// <summary> Whether the parameter is used </summary>
        public bool Enabled { get; set; }

        /// <summary> Tool tip </summary>
        public string ToolTip { get; set; }
    }
}
