namespace ns0
{
    /// <summary>
    /// Argument type of the EventArgs2Handler delegate; it carries no data.
    /// </summary>
    internal class EventArgs2 : System.EventArgs
    {
    }
}
