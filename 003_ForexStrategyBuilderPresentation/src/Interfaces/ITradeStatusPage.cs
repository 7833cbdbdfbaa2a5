/*
 * Trade status view whose data binding can be suspended and resumed, plus BeginInvoke to queue a
 * delegate onto its UI thread.
 */
using System;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface ITradeStatusPage
    {
        void SuspendBinding();
        void ResumeBinding();

        IAsyncResult BeginInvoke(Delegate method);

        bool Visible { get; set; }
    }
}
