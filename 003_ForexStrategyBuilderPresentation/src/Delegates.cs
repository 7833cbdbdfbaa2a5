/*
 * Declares five internal handler delegates. Each takes a sender object and one of the numbered
 * event argument types imported from ns0.
 */
using ns0;

namespace ForexStrategyBuilder.Presentation
{
    internal delegate void EventArgs0Handler(object sender, EventArgs0 e);
    internal delegate void EventArgs1Handler(object sender, EventArgs1 e);
    internal delegate void EventArgs2Handler(object sender, EventArgs2 e);
    internal delegate void EventArgs3Handler(object sender, EventArgs3 e);
    internal delegate void EventArgs4Handler(object sender, EventArgs4 e);
}
