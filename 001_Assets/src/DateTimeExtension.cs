using System;

public static class DateTimeExtension {
    public static int GetEpochUTCTime(this DateTime dateTime)
    {
        DateTime firstTimeOfEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int)(dateTime - firstTimeOfEpoch).TotalSeconds;
    }
}
