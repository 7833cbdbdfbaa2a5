/*
 * Pairs display text with an arbitrary payload object, and both stay settable after construction.
 */
namespace ForexStrategyBuilder.Presentation.Entities
{
    /// <summary>
    /// Containers for Comboboxes
    /// </summary>
    public class ComboBoxItem
    {
        public ComboBoxItem(string text, object tag)
        {
            Text = text;
            Tag = tag;
        }

        public string Text { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Controls that show items through ToString display Text, never Tag.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
