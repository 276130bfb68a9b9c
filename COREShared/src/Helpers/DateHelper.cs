/*
 * Static date helpers: a day-add that keeps the machine-local clock time across daylight saving
 * shifts, offset and midnight conversions, a one-second closeness test, a clock-style duration
 * string and minute-to-hour rounding.
 */
using System;
using static COREShared.Helpers.DateHelper;

namespace COREShared.Helpers
{
    public static class DateHelper
    {

         /// <summary>
         /// Adds whole days in UTC, then compares machine-local hours. A changed hour means a
         /// daylight saving shift, which is undone so the result shows the start's local clock
         /// time.
         /// </summary>
         public static DateTime DSTSafeDateAdd(this DateTime startDateTimeInUTC, int durationInDays)
        {
            DateTime newDateTimeInUTC = startDateTimeInUTC.AddDays(durationInDays);            
            int lastDateDST = startDateTimeInUTC.ToLocalTime().Hour;
            int nextDateDST = newDateTimeInUTC.ToLocalTime().Hour;
            if (lastDateDST != nextDateDST)
            {                
                // If dst flip 23 - 01 behind                
                if ((lastDateDST > 22 ) && (nextDateDST < 2 ))
                {
                    // Local hour rolled from 23 to 0 or 1, so step back onto the earlier date. For
                    // example, 23 to 0 gives (24 + (0 - 23)) * -1 = -1 hour.
                    int hourOffset = (24 + (nextDateDST - lastDateDST)) * -1;
                    newDateTimeInUTC = newDateTimeInUTC.AddHours(hourOffset);
                }
                // In dst flip 01 - 23 ahead                
                else if ((lastDateDST < 2) && (nextDateDST > 22))
                {
                    // For example, 0 to 23 gives 24 + (0 - 23) = +1 hour, which moves forward past
                    // midnight.
                    int hourOffset = 24 + (lastDateDST - nextDateDST); 
                    newDateTimeInUTC = newDateTimeInUTC.AddHours(hourOffset);
                }
                // Else set to the same HHMMSS
                else
                {
                    // Rebuilds from the result's local date plus the start's local time of day, so
                    // a 09:30 start with a 10:30 result gives 09:30. The midnight cases above must
                    // be handled first, because this rebuild would land a day off there.
                    newDateTimeInUTC = newDateTimeInUTC.ToLocalTime().Date.Add(startDateTimeInUTC.ToLocalTime().TimeOfDay).ToUniversalTime();
                }
            }

            return newDateTimeInUTC;
        }

        public static DateTime GetLocalTime(DateTime date, int? offsetMinutes)
        {
            DateTime localDateTime = date.AddMinutes(offsetMinutes.HasValue ? offsetMinutes.Value : 0);
            return localDateTime;
        }

        public static DateTime GetMidnight(DateTime originalDateTime, int? offsetMinutes = null, bool returnUTC = true)
        {
            DateTime localDateTime = offsetMinutes.HasValue ? originalDateTime.AddMinutes(offsetMinutes.Value) : originalDateTime;
            if (returnUTC)
            {
                // The new value has Unspecified kind, which ToUniversalTime treats as
                // machine-local. The shifted calendar day therefore becomes that machine's local
                // midnight, expressed in UTC.
                DateTime midnightTime = new DateTime(localDateTime.Year, localDateTime.Month, localDateTime.Day, 0, 0, 0);
                return midnightTime.ToUniversalTime();
            }
            else
            {
                return localDateTime.Date;
            }
        }

        public static bool DatesAreClose(this DateTime date1, DateTime date2)
        {
            // Two times exactly one second apart count as not close.
            return Math.Abs(date1.Subtract(date2).TotalSeconds) < 1;
        }

        public static int GetLocalOffsetMinutes()
        {
            // The two clock reads happen at slightly different instants, so the difference is
            // rounded to the nearest minute.
            TimeSpan offset = DateTime.Now - DateTime.UtcNow;
            return (int)Math.Round(offset.TotalMinutes);
        }

        public static string GetHumanReadableTime(int remainingTime)
        {
            // Only the Hours, Minutes and Seconds components are shown, so whole days drop out.
            // For example, 3725 gives 01:02:05, 65 gives 01:05 and 5 gives 05.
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

        public static double RoundMinutesToQuarterHours(double minutes)
        {
            // Drops the part below the last whole quarter hour, then converts to hours. For
            // example, 50 gives (50 - 5) / 60 = 0.75, and -50 gives -0.75 because % keeps the
            // sign.
            return (minutes - minutes % 15) / 60;
        }

        public static double RoundMinutesToHalfHours(double minutes)
        {
            // For example, 50 gives (50 - 20) / 60 = 0.5.
            return (minutes - minutes % 30) / 60;
        }

    }
}
