namespace ns0
{
    /// <summary>
    /// Argument type of the EventArgs0Handler delegate; it carries no data.
    /// </summary>
    internal class EventArgs0 : System.EventArgs
    {
    }
}
