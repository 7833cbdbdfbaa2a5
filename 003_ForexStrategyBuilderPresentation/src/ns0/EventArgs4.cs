namespace ns0
{
    /// <summary>
    /// Argument type of the EventArgs4Handler delegate; it carries no data.
    /// </summary>
    internal class EventArgs4 : System.EventArgs
    {
    }
}
