/*
 * Extends the numeric up-down so that typed and wheel changes reach Value only after a timer
 * delay. The timer's Tag holds the pending value. Typing schedules it after 500 ms, each wheel
 * notch adds Increment to it and schedules it after 50 ms, and the tick clamps it to the range and
 * assigns Value. Typed text that is out of range turns the text red and cancels any pending value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class FancyNud : NumericUpDown
    {
        private readonly Color errorColor;
        private readonly Color standardColor;
        private readonly Timer timer;

        public FancyNud()
        {
            timer = new Timer();
            timer.Tick += timer_Tick;

            standardColor = ForeColor;
            errorColor = Color.Red;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            ForeColor = standardColor;
            // Keeps the pending value in step with the committed one, so the next wheel step adds
            // to it.
            timer.Tag = Value;
            base.OnValueChanged(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            decimal newValue;
            if (!decimal.TryParse(Text, out newValue))
                return;

            // In-range text is committed after the delay; out-of-range text is not committed and
            // stays in errorColor until a valid value arrives.
            if (Minimum <= newValue && newValue <= Maximum)
            {
                SetDelayValue(newValue);
                ForeColor = standardColor;
            }
            else
            {
                if (timer.Enabled)
                    timer.Stop();
                ForeColor = errorColor;
            }
        }

        /// <summary>
        /// Replaces the base wheel behaviour: wheel up adds Increment and wheel down subtracts it.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (e.Delta > 0)
                IncDelayValue(Increment);
            else
                IncDelayValue(-Increment);
        }

        private void SetDelayValue(decimal value)
        {
            if (timer.Enabled)
                timer.Stop();

            timer.Tag = value;
            timer.Interval = 500;
            timer.Start();
        }

        private void IncDelayValue(decimal valueAdd)
        {
            if (timer.Enabled)
                timer.Stop();

            // Steps add up on the pending value, so three quick notches with Increment 1 starting
            // from 5 give 8 before the tick; the stored result is clamped to Minimum and Maximum.
            decimal value = ((timer.Tag == null) ? Value : (decimal) timer.Tag) + valueAdd;
            timer.Tag = value;
            if (value > Maximum)
                timer.Tag = Maximum;

            if (value < Minimum)
                timer.Tag = Minimum;

            timer.Interval = 50;
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (timer.Enabled)
                timer.Stop();

            // Clamped again before assignment so that Value stays within the range.
            decimal value = (decimal) timer.Tag;
            if (value > Maximum)
                value = Maximum;

            if (value < Minimum)
                value = Minimum;

            Value = value;
        }

        /// <summary>
        /// Detaches and disposes the timer; after this call no delayed value is committed.
        /// </summary>
        public void CleanControl()
        {
            timer.Tick -= timer_Tick;
            timer.Stop();
            timer.Dispose();
        }
    }
}
