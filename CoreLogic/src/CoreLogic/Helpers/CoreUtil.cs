/*
 * Small static helpers for date comparison, time-zone offset and countdown formatting, turning
 * exceptions into JSON, a debug-log entry point, and an awaitable that drops the current
 * synchronization context.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace CoreLogic.Helpers
{
    public static class CoreUtil
    {
        /// <summary>
        /// True only for a gap under one second in either direction: 0.8 s apart gives true,
        /// exactly 1.0 s gives false.
        /// </summary>
        public static bool DatesAreClose(DateTime date1, DateTime date2)
        {
            return Math.Abs(date1.Subtract(date2).TotalSeconds) < 1.0;
        }

        public static int GetLocalOffsetMinutes()
        {
            // Local time minus UTC, truncated to whole minutes; a zone five hours behind UTC gives
            // -300.
            return (int)(DateTime.Now - DateTime.UtcNow).TotalMinutes;
        }

        /// <summary>
        /// 3725 seconds gives "01:02:05", 65 gives "01:05", 9 gives "09"; whole days are dropped,
        /// since TimeSpan.Hours stays below 24.
        /// </summary>
        public static string GetHumanReadableTime(int remainingTime)
        {
            TimeSpan t = TimeSpan.FromSeconds(remainingTime);
            if (t.Minutes == 0 && t.Hours == 0)
            {
                return string.Format("{0:D2}", t.Seconds);
            }
            else if (t.Hours == 0)
            {
                return string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            }
            else
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
            }
        }

        public static string StringifyException(Exception ex)
        {
            if (ex == null)
            {
                return string.Empty;
            }

            // Inner exceptions recurse, so each level's JSON is nested as a string inside its
            // parent's, and the deepest level holds an empty string.
            return JsonConvert.SerializeObject(new
            {
                message = ex.Message,
                stackTrace = ex.StackTrace,
                innerException = StringifyException(ex.InnerException)
            });
        }

        public static async Task AddDebugLog(string debugMessage, CoreDBContext CoreContext, COREShared.CoreValue.LogType logTypeEnum = COREShared.CoreValue.LogType.info)
        {
        }

        /// <summary>
        /// Awaiting an instance makes the code that follows run with no synchronization context;
        /// when none is set, IsCompleted is true and execution simply goes on.
        /// </summary>
        public struct SynchronizationContextRemover : System.Runtime.CompilerServices.INotifyCompletion
        {
            public bool IsCompleted
            {
                get { return System.Threading.SynchronizationContext.Current == null; }
            }

            public void OnCompleted(Action continuation)
            {
                var prevContext = System.Threading.SynchronizationContext.Current;
                try
                {
                    System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                    // The continuation runs at once on the current thread while the context is
                    // cleared, and the finally block restores the earlier context even if it
                    // throws.
                    continuation();
                }
                finally
                {
                    System.Threading.SynchronizationContext.SetSynchronizationContext(prevContext);
                }
            }

            public SynchronizationContextRemover GetAwaiter()
            {
                return this;
            }

            public void GetResult() { }
        }
    }
}
