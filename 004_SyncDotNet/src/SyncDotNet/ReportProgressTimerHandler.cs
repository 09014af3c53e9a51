/*
 * Turns each System.Threading timer tick into a progress report. The TimerCallback exposed by
 * Delegate reads progress from a native calculator, and when the report callback answers true it
 * sets a caller-owned cancel flag.
 */
#pragma warning disable
using System;
using System.Threading;

namespace SyncDotNet
{
    public sealed class ReportProgressTimerHandler
    {
        public unsafe ReportProgressTimerHandler(rHRXvhKbVYcqsS6g2MwSWilhWe* syncProCalculateProgress, ReportProgress reportProgress, Boolean* cancel)
        {
            this.calculateProgress = syncProCalculateProgress;
            this.reportProgress = reportProgress;
            this.cancel = cancel;
            this.timerCallback = new TimerCallback(this.OnTimer);
        }

        public TimerCallback Delegate
        {
            get
            {
                return this.timerCallback;
            }
        }

        private unsafe void OnTimer(Object state)
        {
            // The Module1.bib value is multiplied by 100 and divided by 50, so 25 is reported as
            // 50; both pointers must stay valid for as long as the timer can fire.
            if (this.reportProgress((Int32) (Module1.bib(this.calculateProgress) * 100 / 50)))
                *this.cancel = true;
        }

        private unsafe rHRXvhKbVYcqsS6g2MwSWilhWe* calculateProgress;
        private ReportProgress reportProgress;
        private TimerCallback timerCallback;
        private unsafe Boolean* cancel;
    }
}
