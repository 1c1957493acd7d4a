/*
 * Relationship with another user: none, friend or ignored.
 */
using UnityEngine;

namespace RentaBex.WelviNor.Samples.Logic
{
    public enum BuddyStatus
    {
        None = 0,
        Friend = 1,
        Ignored = 2,
    }
}
