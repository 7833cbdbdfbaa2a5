namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> An indicator parameter chosen from a list of items </summary>
    public class ListParam
    {
        public ListParam()
        {
            Caption = string.Empty;
            // One empty item that the default Index and Text name, so that a parameter that an
            // indicator leaves unset, such as a missing logic rule, still shows as a list.
            ItemList = new[] {string.Empty};
            Text = string.Empty;
            ToolTip = string.Empty;
        }

        /// <summary> Caption </summary>
        public string Caption { get; set; }

        /// <summary> The items to choose from </summary>
        public string[] ItemList { get; set; }

        /// <summary> Index of the chosen item in ItemList </summary>
        public int Index { get; set; }

        /// <summary> Text of the chosen item </summary>
        public string Text { get; set; }

        /// <summary> Whether the parameter is used </summary>
        public bool Enabled { get; set; }

        /// <summary> Tool tip </summary>
        public string ToolTip { get; set; }
    }
}
