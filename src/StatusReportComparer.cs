/*
 * Orders status reports by game_created_at in ascending order, using that field's CompareTo.
 */
using System.Collections.Generic;

public class StatusReportComparer : IComparer<com.zenmerix.async.StatusReport>
{
    public int Compare(com.zenmerix.async.StatusReport s1, com.zenmerix.async.StatusReport s2)
    {
        return s1.game_created_at.CompareTo(s2.game_created_at);
    }
}
