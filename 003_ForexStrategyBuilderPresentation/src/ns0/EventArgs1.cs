namespace ns0
{
    /// <summary>
    /// Argument type of the EventArgs1Handler delegate; it carries no data.
    /// </summary>
    internal class EventArgs1 : System.EventArgs
    {
    }
}
