namespace ns0
{
    /// <summary>
    /// Argument type of the EventArgs3Handler delegate; it carries no data.
    /// </summary>
    internal class EventArgs3 : System.EventArgs
    {
    }
}
