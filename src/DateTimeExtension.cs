using System;

public static class DateTimeExtension {
    /// <summary>
    /// Whole seconds since the epoch, cut toward zero by the int cast; 90.7 seconds after the epoch
    /// gives 90.
    /// </summary>
    public static int GetEpochUTCTime(this DateTime dateTime)
    {
        DateTime firstTimeOfEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int)(dateTime - firstTimeOfEpoch).TotalSeconds;
    }

    /// <summary>Seconds since 1970-01-01 UTC of a UTC date.</summary>
    public static double DateTimeToUnixTimeStamp(this DateTime dateTime)
    {
        DateTime firstTimeOfEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (dateTime - firstTimeOfEpoch).TotalSeconds;
    }

    /// <summary>The UTC date of a count of seconds since 1970-01-01 UTC.</summary>
    public static DateTime UnixTimeStampToDateTime(this DateTime dateTime, double timestamp)
    {
        DateTime firstTimeOfEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // The result has Kind Utc; a timestamp of 86400 gives one day after the epoch.
        return firstTimeOfEpoch.AddSeconds(timestamp);
    }
}
