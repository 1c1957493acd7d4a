using System;
using System.Collections.Generic;
using RentaBex.Bang.Logic.Gameplay;
using RentaBex.CrossPromo.Plugin.Domain;
using RentaBex.CrossPromo.Plugin.Utils;
using RentaBex.WelviNor.Plugin.Domain.GameConfiguration;
using Assets.Code.Model;
using Assets.Code.Model.Persistence;
using Assets.Code.View;
using MiniJSON;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.Code.Manager
{
    public class AnalyticsManager : MonoBehaviour
    {
        public enum Environments
        {
            dev,
            test,
            prod
        }

        private enum Headers
        {
            playfab_id,
            first_party,
            environment,
            time_session,
            time_session_gameplay,
            time_ltd,
            time_ltd_gameplay,
            is_trial,
            screen_resolution
        }

        public enum GameOverReason
        {
            GameOver,
            Quit,
            DoesNotResume
        }

        public enum FirstParties
        {
            Steam,
            AppStore,
            GooglePlay,
            Nordadex,
            AmazonFreetime,
            AmazonAppStore,
            Hatch,
            HumbleBundle
        }

        private static string _userID = string.Empty;
        private static Dictionary<string, object> _headersDic = new Dictionary<string, object> ();
        private static Dictionary<string, object> _userProperties = new Dictionary<string, object> ();

        public string AmplitudeKeyDEV = "";

        public string AmplitudeKeyPROD = "";
        public bool LogAnalytics = true;
        private uint _screenCount = 1;
        private string _prevScreen = "not_applicable";

        public AnalyticsManager ()
        {
        }

        private AnalyticsData _analyticsData;

        public AnalyticsData AnalyticsData
        {
            get { return _analyticsData; }
            set { _analyticsData = value; }
        }

        private float _timeOnPause;
        private float _timeLastTutoStep;
        private float _timeLastScreen;
        private float _timeLobbyStart;

        private DateTime _sessionStartDateTime;
        private int _appBootSessionId;

        public static AnalyticsManager Instance
        {
            get
            {
                if (_instance != null && !_instance._isInitialized)
                {
                    _instance.StartCoroutine (WebChecker.WebRequest (_instance.Init));
                }

                return _instance;
            }
        }

        private void OnEnable ()
        {
            _instance = this;
        }

        private void Awake ()
        {
            var analytics = Amplitude.Instance;
            analytics.logging = LogAnalytics;
            analytics.init (Debug.isDebugBuild ? AmplitudeKeyDEV : AmplitudeKeyPROD);
            StartCoroutine (WebChecker.WebRequest (Init));
        }

        private const string ANALYTICSDATA_FILENAME = "banganalytics.json";

        public bool LoadAnalyticsData ()
        {
            return Tools.LoadJson<AnalyticsData> (ANALYTICSDATA_FILENAME, ref _analyticsData);
        }

        public void SaveAnalyticsData ()
        {
            Tools.SaveJson (ANALYTICSDATA_FILENAME, AnalyticsData);
        }

        private void Instance_AnalyticsEvent (AnalyticsItem analyticsItem)
        {
            RaiseAnalyticsEvent (analyticsItem.MetricName.ToLower (), analyticsItem.ToDictionary ());
        }

        private void OnApplicationPause (bool pause)
        {
            if (pause)
            {
                _timeOnPause = Time.unscaledTime;
            }
        }

        private void OnApplicationFocus (bool focus)
        {
            if (focus && _timeOnPause > 0f)
            {
                AppBoot (true);
                _timeOnPause = 0f;
            }
        }

        private bool _isInitialized;
        private static AnalyticsManager _instance;
        private Assets.Code.View.IAnalyticsView _lastAnalyticsView;
        #region PUBLIC METHODS

        public void Init ()
        {
            if (_isInitialized)
            {
                return;
            }

            var firstParty = FirstParties.Nordadex;

#if UNITY_STANDALONE_OSX || UNITY_STANDALONE_WIN
			firstParty = FirstParties.Steam;
#elif UNITY_IOS
			firstParty = FirstParties.AppStore;
#else
            firstParty = FirstParties.GooglePlay;
#endif

            _headersDic = new Dictionary<string, object> ();
            _userProperties = new Dictionary<string, object> ();

            _headersDic.Add ("client_local_time", null);
            _headersDic.Add (GetHeaderName (Headers.first_party), firstParty);
            _headersDic.Add (GetHeaderName (Headers.environment),
                Debug.isDebugBuild ? Environments.dev : Environments.prod);
            _headersDic.Add ("time_session", 0);
            _headersDic.Add ("time_session_gameplay", 0);
            _headersDic.Add ("screen_resolution",
                $"{Screen.currentResolution.width}x{Screen.currentResolution.height}");
            _headersDic.Add ("connexion_type", "no_connnection");
            _headersDic.Add ("unity_sdk_version", "3.0.0");
            _headersDic.Add (GetHeaderName (Headers.playfab_id), "not_applicable");
            _headersDic.Add ("first_event", true);

            _userProperties.Add ("app_boot_session_id", null);
            _userProperties.Add ("backend_platform", null);
            _userProperties.Add ("backend_user_id", null);
            _userProperties.Add ("ua_platform", null);
            _userProperties.Add ("ua_user_id", null);
            _userProperties.Add ("ua_channel", null);
            _userProperties.Add ("push_platform", null);
            _userProperties.Add ("push_user_id", null);
            _userProperties.Add ("timezone_client", 0);
            _userProperties.Add ("time_ltd", 0);
            _userProperties.Add ("time_ltd_gameplay", 0);

            _headersDic ["connexion_type"] = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
                ? "wifi"
                : "3G";

            _sessionStartDateTime = DateTime.UtcNow;
            LoadAnalyticsData ();

            _isInitialized = true;

            AppBoot (false);
        }

        private static string GetEnumName<T> (T enumValue)
        {
            return Enum.GetName (typeof(T), enumValue);
        }

        private static string GetHeaderName (Headers header)
        {
            return Enum.GetName (typeof(Headers), header);
        }

        private Dictionary<string, object> UnifiedAttributes (Dictionary<string, object> specifcAttributes)
        {
            var attributes = new Dictionary<string, object> ();
            RefreshHeader ();
            foreach (var header in _headersDic.Keys)
            {
                attributes.Add (header, _headersDic [header]);
            }

            foreach (var attribute in specifcAttributes.Keys)
            {
                attributes.Add (attribute, specifcAttributes [attribute]);
            }

            return attributes;
        }

        public static void SetUserId (string userId)
        {
            _userID = userId;
            Amplitude.Instance.setUserId (userId);
        }

        public static void SetUserIdFirstParty (string user_ID_first_party)
        {
        }

        public static void SetSessionId (int id)
        {
            _userProperties ["app_boot_session_id"] = id;
        }

        private void RefreshHeader ()
        {
            if (AnalyticsData == null)
            {
                LoadAnalyticsData ();
            }

            AnalyticsData.RefreshDurations (PersistenceManager.Persistence.GameType != GameType.ALL_AI);
            SaveAnalyticsData ();

            _headersDic [GetHeaderName (Headers.time_session)] = AnalyticsData.DurationSession;
            _userProperties [GetHeaderName (Headers.time_ltd)] = AnalyticsData.DurationSessionLtd;
            _headersDic [GetHeaderName (Headers.time_session_gameplay)] = AnalyticsData.DurationGameplay;
            _userProperties [GetHeaderName (Headers.time_ltd_gameplay)] = AnalyticsData.DurationGameplayLtd;
            _userProperties ["timezone_client"] =
                Mathf.RoundToInt ((float) DateTime.Now.Subtract (DateTime.UtcNow).TotalMinutes);
            _headersDic ["client_local_time"] = DateTime.Now.ToString ("yyyy-MM-ddTHH\\:mm\\:ss.fffffff");
        }

        //LAUNCH EVENT
        public void AppBoot (bool resume)
        {
            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("launch_method", resume ? "resume" : "boot");
            dictionary.Add ("pause_type", resume ? "minimize" : "none");
            dictionary.Add ("time_paused_sec", resume ? (int) (Time.unscaledTime - _timeOnPause) : 0);

            _appBootSessionId = Random.Range (0, 1000000);
            SetSessionId (_appBootSessionId);

            RaiseAnalyticsEvent ("APP_BOOT", dictionary);
        }

        // MATCH START
        public void MatchStart (string matchSessionID, bool isOnline, bool isTutorial, bool isPrivate, string launchMethod,
            int countHumans, int countAI,
            string characterPlayers, string characterAI)
        {
            if (!_isInitialized)
            {
                return;
            }

            var mode = countHumans > 1 ? "passandplay" : "solo";
            if (isOnline)
            {
                mode = "online";
            }
            else if (isTutorial)
            {
                mode = "tutorial";
            }

            AnalyticsData.RefreshDurations (true);
            SaveAnalyticsData();

            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("match_session_id", matchSessionID);
            dictionary.Add ("mode", mode);
            dictionary.Add ("map_id", "not_applicable");
            dictionary.Add ("activated_dlc", string.Empty);
            dictionary.Add ("player_count_human", countHumans); // How many humans are in the match (including player)
            dictionary.Add ("player_count_ai", countAI); // How many AI are in the match
            dictionary.Add ("launch_method", launchMethod);
            dictionary.Add ("is_online", isOnline);
            dictionary.Add ("is_tutorial", isTutorial);
            dictionary.Add ("is_asynchronous", isOnline);
            dictionary.Add ("is_private", isPrivate);
            dictionary.Add ("is_ranked", false);
            dictionary.Add ("is_observable", false);
            dictionary.Add ("character_player", characterPlayers);
            dictionary.Add ("character_ai", characterAI);
            dictionary.Add ("role_player", string.Empty);
            dictionary.Add ("role_ai", string.Empty);
            RaiseAnalyticsEvent ("MATCH_START", dictionary);
        }

        //MATCH STOP
        public void MatchStop (string matchSessionID, int countHumans, int countAIs, GameOverReason gameOverReason,
            string playerResult,
            bool is_online,
            bool is_tutorial,
            bool is_asynchronous,
            bool is_private, bool is_ranked, int turn_count, string character_player_local,
            string role_player_local, string character_player, string character_ai, string role_player,
            string role_ai, string victory_role, string victory_character)
        {
            if (!_isInitialized)
            {
                return;
            }

            var mode = countHumans > 1 ? "passandplay" : "solo";
            if (is_online)
            {
                mode = "online";
            }
            else if (is_tutorial)
            {
                mode = "tutorial";
            }

            var dictionary = new Dictionary<string, object> ();
            AnalyticsData.RefreshDurations(false);
            SaveAnalyticsData();
            dictionary.Add ("match_session_id", matchSessionID);
            dictionary.Add ("mode", mode);
            dictionary.Add ("map_id", "not_applicable");
            dictionary.Add ("activated_dlc", string.Empty);
            dictionary.Add ("player_count_human", countHumans);
            dictionary.Add ("player_count_ai", countAIs);
            dictionary.Add ("time_active_sec", AnalyticsData.DurationGameplay);
            dictionary.Add ("end_reason", GetEnumName (gameOverReason));
            dictionary.Add ("player_result", playerResult);
            dictionary.Add ("is_online", is_online);
            dictionary.Add ("is_tutorial", is_tutorial);
            dictionary.Add ("is_asynchronous", is_asynchronous);
            dictionary.Add ("is_private", is_private);
            dictionary.Add ("is_ranked", is_ranked);
            dictionary.Add ("is_observable", false);
            dictionary.Add ("obs_access", string.Empty);
            dictionary.Add ("turn_count", turn_count);
            dictionary.Add ("character_player_local", character_player_local);
            dictionary.Add ("role_player_local", role_player_local);
            dictionary.Add ("character_player", character_player);
            dictionary.Add ("character_ai", character_ai);
            dictionary.Add ("role_player", role_player);
            dictionary.Add ("role_ai", role_ai);
            dictionary.Add ("victory_role", victory_role);
            dictionary.Add ("victory_character", victory_character);
            RaiseAnalyticsEvent ("MATCH_STOP", dictionary);
        }

        public void ScreenDisplay (IAnalyticsView analyticsView)
        {
            if (analyticsView.IsView)
            {
                _lastAnalyticsView = analyticsView;
            }
            
            ScreenDisplay (analyticsView.ViewName);
        }

        private void ScreenDisplay (string currentScreen)
        {
            var dictionary = new Dictionary<string, object> ();
            string context = PersistenceManager.Persistence.GameType == GameType.ALL_AI ? "outgame" : "ingame";
            dictionary.Add ("context", context);
            dictionary.Add ("screen_previous", _prevScreen);
            dictionary.Add ("screen_current", currentScreen);
            dictionary.Add ("screen_count", _screenCount);
            dictionary.Add ("screen_previous_nav_action", "not_applicable");
            dictionary.Add ("time_screen_previous_sec",
                _timeLastScreen == 0 ? 0f : Mathf.CeilToInt (Time.unscaledTime - _timeLastScreen));
            RaiseAnalyticsEvent ("SCREEN_DISPLAY", dictionary);

            _prevScreen = currentScreen;
            _screenCount++;
            _timeLastScreen = Time.unscaledTime;
        }

        public void ScreenDisplayLastView ()
        {
            ScreenDisplay (_lastAnalyticsView);
        }

        public void ContentUnlock (string contentId, string contentType)
        {
            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("content_id", contentId);
            dictionary.Add ("content_type", contentType);
            RaiseAnalyticsEvent ("CONTENT_UNLOCK", dictionary);
        }

        public void TutorialStep (string stepId, float stepSequenceNumber, string stepStatus, bool isTutoComplete)
        {
            var dictionary = new Dictionary<string, object> ();
            if (AnalyticsData == null) LoadAnalyticsData ();
            if (stepSequenceNumber == 0f)
            {
                _timeLastTutoStep = Time.unscaledTime;
            }

            if (isTutoComplete)
            {
                AnalyticsData.IsTutoComplete = true;
                SaveAnalyticsData();
            }

            dictionary.Add ("step_id", stepId);
            dictionary.Add ("step_sequence_number", stepSequenceNumber);
            dictionary.Add ("step_status", stepStatus);
            dictionary.Add ("time_on_step", (Time.unscaledTime - _timeLastTutoStep).ToString ("F"));
            dictionary.Add ("is_tuto_complete", AnalyticsData.IsTutoComplete);
            RaiseAnalyticsEvent ("TUTORIAL_STEP", dictionary);
            _timeLastTutoStep = Time.unscaledTime;
        }

        public void CreateNordadexNetAccount (bool isEmailOptIn)
        {
            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("is_email_opt_in", isEmailOptIn);
            dictionary.Add ("signup_path", "organic");
            RaiseAnalyticsEvent ("CREATE_NORDADEXNET_ACCOUNT", dictionary);
        }

        public void SettingsChange<T> (string setting, T valueOld,
            T valueNew)
        {
            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("setting", setting);
            dictionary.Add ("value_old", valueOld);
            dictionary.Add ("value_new", valueNew);
            RaiseAnalyticsEvent ("SETTING_CHANGE", dictionary);
        }

        public void CustomerSupportDisplayed ()
        {
            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("open_path", "customer_support_button");
            dictionary.Add ("error_message", string.Empty);
            RaiseAnalyticsEvent ("CUSTOMER_SUPPORT_DISPLAYED", dictionary);
        }

        public void LobbyStart (int onlinePlayerCountAvailable, int onlinePlayerCounTotal, int onlineOpenTableCount,
            int onlineOngoingMatchCount)
        {
            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("online_player_count_available", onlinePlayerCountAvailable);
            dictionary.Add ("online_player_count_total", onlinePlayerCounTotal);
            dictionary.Add ("online_open_table_count", onlineOpenTableCount);
            dictionary.Add ("online_ongoing_match_count", onlineOngoingMatchCount);
            RaiseAnalyticsEvent ("LOBBY_START", dictionary);
            _timeLobbyStart = Time.unscaledTime;
        }

        public void LobbyStop (int onlinePlayerCountAvailable, int onlinePlayerCounTotal, int onlineOpenTableCount,
            int onlineOngoingMatchCount, bool isGameStarting)
        {
            var dictionary = new Dictionary<string, object> ();
            dictionary.Add ("online_player_count_available", onlinePlayerCountAvailable);
            dictionary.Add ("online_player_count_total", onlinePlayerCounTotal);
            dictionary.Add ("online_open_table_count", onlineOpenTableCount);
            dictionary.Add ("online_ongoing_match_count", onlineOngoingMatchCount);
            dictionary.Add ("time_active_sec",
                _timeLobbyStart == 0 ? 0 : Mathf.CeilToInt (Time.unscaledTime - _timeLobbyStart));
            dictionary.Add ("end_reason", isGameStarting ? "match_start" : "quit");
            RaiseAnalyticsEvent ("LOBBY_STOP", dictionary);
            _timeLobbyStart = 0f;
        }

        #endregion

        #region PRIVATE METHODS
        // Raise Event
        public void RaiseAnalyticsEvent (string eventName, Dictionary<string, object> attributes)
        {
            if (!_isInitialized)
            {
                return;
            }

            var attributesUnified = UnifiedAttributes (attributes);
            Amplitude.Instance.setUserProperties (_userProperties);
            Amplitude.Instance.logEvent (eventName, attributesUnified);
            _headersDic ["first_event"] = false;

            if (LogAnalytics)
            {
                Debug.Log (string.Format ("{0} : {1} : {2}", eventName, Json.Serialize (attributesUnified),
                    Json.Serialize (_userProperties)));
            }
        }

        private void SendHTTPEvent (string eventName, Dictionary<string, object> attributes,
            Dictionary<string, object> userProperties)
        {
        }

        #endregion
    }
}
