/*
 * Whole days from date to DateTime.Now, truncated; a future date gives zero or less.
 */
using System;

public static class DateTimeExtensions
{
    public static int GetDaysSince(this DateTime date)
    {
        return (DateTime.Now - date).Days;
    }
}
