// Stand-in for the Java side of the cap kit's helpers: logging with a listener (TCLog), byte and
// date conversions, history-index arithmetic, completed Bolts tasks and the task helpers, and the
// characteristics (alarm timers and actions, history requests, early limit) in the cap's byte
// layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using android.bluetooth;
using android.util;
using Java.Interop;
using Task = com.lanrofen.sdk.bolts.Task;

namespace com.lanrofen.sdk.util
{
    public sealed class TCLog
    {
        public const int VERBOSE = 2, DEBUG = 3, INFO = 4, WARN = 5, ERROR = 6, ASSERT = 7, NONE = int.MaxValue;
        const string Tag = "TCLog";
        static int logLevel = INFO;
        static object listener;

        public static int getLogLevel() => logLevel;
        public static void setLogLevel(int level) => logLevel = level;
        public static bool isLoggable(int level) => level >= logLevel;
        public static void setListener(object logListener) => listener = logListener;

        public static void v(object obj) => Log(VERBOSE, Text(obj));
        public static void d(object obj) => Log(DEBUG, Text(obj));
        public static void i(object obj) => Log(INFO, Text(obj));
        public static void w(object obj) => Log(WARN, Text(obj));
        public static void e(object obj) => Log(ERROR, Text(obj));
        public static void wtf(object obj) => Log(ASSERT, Text(obj));
        public static void wtf() => Log(ASSERT, "What a terrible failure");
        public static void v(string format, object[] args) => Log(VERBOSE, Format(format, args));
        public static void d(string format, object[] args) => Log(DEBUG, Format(format, args));
        public static void i(string format, object[] args) => Log(INFO, Format(format, args));
        public static void w(string format, object[] args) => Log(WARN, Format(format, args));
        public static void e(string format, object[] args) => Log(ERROR, Format(format, args));
        public static void wtf(string format, object[] args) => Log(ASSERT, Format(format, args));

        /// <summary>Logs the message with the result, and returns the result.</summary>
        public static object logReturn(object result, BluetoothDevice device, string message)
        {
            d($"{message}: {Text(result)}{On(device)}");
            return result;
        }

        /// <summary>Logs how the task ended, and returns it.</summary>
        public static Task logReturnTask(Task task, BluetoothDevice device, string successMessage) => logReturnTask(task, device, successMessage, null);

        public static Task logReturnTask(Task task, BluetoothDevice device, string successMessage, string errorMessage)
        {
            if (task.isFaulted())
                e($"{errorMessage ?? successMessage}: {task.getError().Message}{On(device)}");
            else
                d(successMessage + On(device));
            return task;
        }

        public static object logReturnVoid(Task task, BluetoothDevice device, string successMessage) => logReturnVoid(task, device, successMessage, null);

        public static object logReturnVoid(Task task, BluetoothDevice device, string successMessage, string errorMessage)
        {
            logReturnTask(task, device, successMessage, errorMessage);
            return null;
        }

        static void Log(int level, string message)
        {
            if (isLoggable(level) && listener != null)
                JavaVM.Call(listener, "onMessageLogged", "(ILjava/lang/String;Ljava/lang/String;)V", level, Tag, message);
        }

        static string On(BluetoothDevice device) => device == null ? "" : $" ({device.getAddress()})";

        static string Text(object value) => value is bool b ? (b ? "true" : "false") : value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>Java's String.format for the conversions s, S, d, x, X, f, b, c, n and %.</summary>
        static string Format(string format, object[] args)
        {
            int next = 0;
            // Flags, width and precision (other than precision under f) are matched but ignored.
            // "%5d" or "%,d" gives the bare number, where Java's String.format pads or groups it.
            return Regex.Replace(format, @"%(\d+\$)?[-#+ 0,(]*\d*(\.\d+)?([sSdxXfbcn%])", m =>
            {
                char conversion = m.Groups[3].Value[0];
                if (conversion == '%' || conversion == 'n')
                    return conversion == '%' ? "%" : "\n";
                object arg = m.Groups[1].Success ? args[int.Parse(m.Groups[1].Value.TrimEnd('$')) - 1] : args[next++];
                switch (conversion)
                {
                    case 'd':
                    case 'x':
                    case 'X':
                        return string.Format(CultureInfo.InvariantCulture, "{0:" + conversion + "}", arg);
                    case 'f':
                        return Convert.ToDouble(arg).ToString("F" + (m.Groups[2].Success ? m.Groups[2].Value.Substring(1) : "6"), CultureInfo.InvariantCulture);
                    case 'S':
                        return Text(arg).ToUpperInvariant();
                    // b and c land here. Under b, null gives "null" and other values give their
                    // own text, where Java gives false and true. Under c, an int gives its digits,
                    // where Java gives the character.
                    default:
                        return Text(arg);
                }
            });
        }
    }

    /// <summary>Bits and unsigned reads of Java's signed bytes.</summary>
    public class Bytes
    {
        public static sbyte getBit(int value, int position) => (sbyte)((value >> position) & 1);
        public static sbyte getBit(long value, int position) => (sbyte)((value >> position) & 1);
        public static string toHexString(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("X2")));
        public static int toInt(sbyte value) => value & 0xff;
        public static long toLong(sbyte value) => value & 0xff;
        public static long toLong(int value) => value & 0xffffffffL;
        public static short toShort(sbyte value) => (short)(value & 0xff);
    }

    /// <summary>Local time of day and weekday of a date.</summary>
    public class DateUtils
    {
        public static long timeSinceMidnight(DateTimeOffset date) => (long)date.ToLocalTime().TimeOfDay.TotalMilliseconds;

        /// <summary>1 for Sunday to 7 for Saturday.</summary>
        public static int weekday(DateTimeOffset date) => (int)date.ToLocalTime().DayOfWeek + 1;
    }

    public class TCHistoryUtils
    {
        /// <summary>The lowest record index, or -1 for no records.</summary>
        public static int getMinRecordsIndex(List<object> records) => records.Count == 0 ? -1 : records.Cast<TCHistoryRecord>().Min(r => r.getRecordIndex());

        /// <summary>The ranges (pairs of first and last index) between start and end, both included, that are not in indexes.</summary>
        public static List<object> getMissingIndexes(int start, int end, List<object> indexes)
        {
            var present = new HashSet<int>(indexes.Cast<int>());
            var missing = new List<object>();
            for (int index = start; index <= end; index++)
            {
                if (present.Contains(index))
                    continue;
                int first = index;
                while (index < end && !present.Contains(index + 1))
                    index++;
                missing.Add(new Pair(first, index));
            }
            return missing;
        }
    }
}

namespace com.lanrofen.sdk.bolts
{
    /// <summary>A completed task: its result, or the error it failed with.</summary>
    public sealed class Task
    {
        readonly object result;
        readonly Exception error;

        Task(object result, Exception error)
        {
            this.result = result;
            this.error = error;
        }

        public static Task forResult(object result) => new Task(result, null);

        public static Task forError(Exception error) => new Task(null, error);

        /// <summary>Runs the work now; the task has its result, or fails with what it threw.</summary>
        public static Task call(Func<object> work)
        {
            try
            {
                return forResult(work());
            }
            catch (Exception e)
            {
                return forError(e);
            }
        }

        public bool isFaulted() => error != null;

        public object getResult() => result;

        public Exception getError() => error;

        /// <summary>
        /// A faulted task comes back as it is, where Bolts returns a new task failed with the same
        /// error. This stub has no cancelled state, so no cancellation passes along the chain.
        /// </summary>
        public Task onSuccess(Func<object, object> next) => error != null ? this : call(() => next(result));

        public override string ToString() => error != null ? "failed: " + error.Message : "completed: " + (result ?? "null");
    }

    public sealed class Capture
    {
        object value;

        public object get() => value;

        public void set(object captured) => value = captured;
    }
}

namespace com.lanrofen.sdk.tasks
{
    using com.lanrofen.sdk.bolts;

    public sealed class TaskUtils
    {
        /// <summary>The task's result; a failed task throws its error.</summary>
        public static object wait(Task task)
        {
            if (task.isFaulted())
                ExceptionDispatchInfo.Capture(task.getError()).Throw();
            return task.getResult();
        }
    }

    public class CaptureUtils
    {
        /// <summary>Waits for the task and keeps its result in the capture too.</summary>
        public static object captureTask(Capture capture, Task task)
        {
            object result = TaskUtils.wait(task);
            capture.set(result);
            return result;
        }
    }
}

namespace com.lanrofen.sdk.characteristics
{
    public class AlarmTimerCharacteristic
    {
        readonly int index;
        readonly int slot;
        readonly int weekday;
        readonly int secondsSinceMidnight;

        internal AlarmTimerCharacteristic(int index, int slot, int weekday, int secondsSinceMidnight)
        {
            this.index = index;
            this.slot = slot;
            this.weekday = weekday;
            this.secondsSinceMidnight = secondsSinceMidnight;
        }

        /// <summary>Index, slot, weekday, then seconds since midnight (4 bytes).</summary>
        internal byte[] Bytes => new[] { (byte)index, (byte)slot, (byte)weekday }.Concat(BitConverter.GetBytes(secondsSinceMidnight)).ToArray();

        public override string ToString() => $"timer {index}: slot {slot}, weekday {weekday} at {TimeSpan.FromSeconds(secondsSinceMidnight):hh\\:mm}";
    }

    public class AlarmActionCharacteristic
    {
        internal const int Light = 1;
        internal const int Sound = 2;
        readonly int type;
        readonly int seconds;

        internal AlarmActionCharacteristic(int type, int seconds)
        {
            this.type = type;
            this.seconds = seconds;
        }

        internal byte[] Bytes => new[] { (byte)type }.Concat(BitConverter.GetBytes((ushort)seconds)).ToArray();

        public override string ToString() => $"{(type == Light ? "light" : "sound")} for {seconds} s";
    }

    public class HistoryRequestCharacteristic
    {
        readonly int startIndex;
        readonly int endIndex;

        public HistoryRequestCharacteristic(int startIndex, int endIndex)
        {
            this.startIndex = startIndex;
            this.endIndex = endIndex;
        }

        internal byte[] Bytes => BitConverter.GetBytes(startIndex).Concat(BitConverter.GetBytes(endIndex)).ToArray();
    }

    public class EarlyTimeLimitCharacteristic
    {
        readonly int minutes;

        public EarlyTimeLimitCharacteristic(int minutes)
        {
            this.minutes = minutes;
        }

        internal byte[] Bytes => BitConverter.GetBytes((short)minutes);
    }
}
