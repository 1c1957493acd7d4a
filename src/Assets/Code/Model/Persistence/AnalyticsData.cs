/*
 * Accumulates session and gameplay durations from the gap between RefreshDurations calls. Only
 * serialized fields persist, so session time, the last-refresh stamp and the gameplay flag restart
 * at zero after loading.
 */
using System;
using UnityEngine;

namespace Assets.Code.Model.Persistence
{
    [Serializable]
    public class AnalyticsData
    {
        public int DurationGameplay = 0;
        public int DurationGameplayLtd = 0;
        public bool IsTutoComplete = false;
        
        [NonSerialized] 
        public int DurationSession = 0;
        public int DurationSessionLtd = 0;
        [NonSerialized] private int _lastTimeRefresh = 0;

        [NonSerialized] 
        private bool _wasInGameplayMode = false;

        public int EventID = 0;
        
        public void RefreshDurations(bool isInGameplayMode)
        {
            int nowSinceEpoch = DateTime.UtcNow.GetEpochUTCTime();
            if (_lastTimeRefresh == 0) _lastTimeRefresh = nowSinceEpoch;
            // The first call stamps the current time, which gives a gap of 0.
            int durationSinceLastRefresh = nowSinceEpoch - _lastTimeRefresh;
            
            // A gap counts as gameplay only if the previous call was in gameplay, and entering
            // gameplay resets DurationGameplay but not its Ltd total. For example, calls at 100
            // (menu), 130 (game) and 160 (game) leave DurationGameplay at 0 and then 30.
            if (_wasInGameplayMode == true)
            {
                DurationGameplay += durationSinceLastRefresh;
                DurationGameplayLtd += durationSinceLastRefresh;
            }
            else if (isInGameplayMode == true && _wasInGameplayMode == false)
            {
                DurationGameplay = 0;
            }

            DurationSession += durationSinceLastRefresh;
            DurationSessionLtd += durationSinceLastRefresh;
            
            _lastTimeRefresh = nowSinceEpoch;
            _wasInGameplayMode = isInGameplayMode;
        }
    }
}
