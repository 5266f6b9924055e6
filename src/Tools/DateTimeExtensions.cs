/*
 * Returns midnight of the latest chosen weekday on or before a date.
 */
using System;

namespace Common.Tools
{
    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = dt.DayOfWeek - startOfWeek;

            // Example: Tuesday (2) with a Wednesday (3) start gives -1, which becomes 6, stepping
            // back six days.
            if (diff < 0)
            {
                diff += 7;
            }

            return dt.AddDays(-diff).Date;
        }
    }
}
