/*
 * Serializable leaderboard entry. Assigning UpdatedAtDt keeps only its short date text, formatted
 * by the current culture, in UpdatedAtReadable.
 */
using System;
using ExtraStrings;

[Serializable]
public class Highscore
{
    public string Pid, Nickname;
    public long Score;
    public string RDate;
    public long Rank;

    public DateTime UpdatedAtDt
    {
        set { UpdatedAtReadable = value.ToShortDateString(); }
    }
    public string UpdatedAtReadable { get; private set; }

    public static DateTime UnixToDateTime(double unixTimeStamp)
    {
        // Example: 86400 gives 2 Jan 1970 00:00 UTC, then shifted to local time.
        DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dtDateTime;
    }
}
