// The game's own term list, as I2 Localization generates it from the terms the scripts use.
namespace I2.Loc
{
    /// <summary>
    /// Every property below calls Get each time it is read and keeps nothing, so the string it
    /// returns follows the language LocalizationManager has at the moment of the read; a caller
    /// that stores the string keeps the text of the language it was read in.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary>
        /// Get hands the term to LocalizationManager unchanged, so any term can be looked up by its
        /// full path, whether it is listed here or not; Get("Game/YOUR_TURN") and Game.YOUR_TURN
        /// make the same lookup.
        /// </summary>
        public static string Get(string term)
        {
            // Whatever GetTranslation returns for a term is passed back as it is; nothing here
            // replaces or checks the result.
            return LocalizationManager.GetTranslation(term);
        }

        /// <summary>
        /// The one term without a category: its path is just its name, whereas each term in the
        /// nested classes is the class name, a slash, then the property name, as in
        /// Account/ACCOUNT_NO_NETWORK.
        /// </summary>
        public static string CONFIRM { get { return Get("CONFIRM"); } }

        /// <summary>
        /// The paths are string literals, so renaming a property leaves its lookup as it was, while
        /// editing a literal without a matching term points the property at a term of another name.
        /// </summary>
        public static class Account
        {
            /// <summary>
            /// Account's properties all read terms under the Account/ category.
            /// </summary>
            public static string ACCOUNT_CONFIRMATION_EMAIL_SENT { get { return Get("Account/ACCOUNT_CONFIRMATION_EMAIL_SENT"); } }
            public static string ACCOUNT_EMAIL_INVALID { get { return Get("Account/ACCOUNT_EMAIL_INVALID"); } }
            public static string ACCOUNT_LOGIN_OR_EMAIL_NOT_FOUND { get { return Get("Account/ACCOUNT_LOGIN_OR_EMAIL_NOT_FOUND"); } }
            public static string ACCOUNT_NO_NETWORK { get { return Get("Account/ACCOUNT_NO_NETWORK"); } }
            public static string ACCOUNT_RETRIEVE_EMAIL_SENT { get { return Get("Account/ACCOUNT_RETRIEVE_EMAIL_SENT"); } }
            public static string ACCOUNT_SUCCESSFULLY_LOGGED { get { return Get("Account/ACCOUNT_SUCCESSFULLY_LOGGED"); } }
            public static string ACCOUNT_WANT_TO_BE_DISCONNECTED { get { return Get("Account/ACCOUNT_WANT_TO_BE_DISCONNECTED"); } }
        }

        public static class Game
        {
            public static string DISCARD_EXCESS_CARDS { get { return Get("Game/DISCARD_EXCESS_CARDS"); } }
            public static string DISCARD_FROM_TARGET_PLAYER { get { return Get("Game/DISCARD_FROM_TARGET_PLAYER"); } }
            public static string DISCARD_FROM_YOUR_GAME { get { return Get("Game/DISCARD_FROM_YOUR_GAME"); } }
            public static string DRAW_CARD { get { return Get("Game/DRAW_CARD"); } }
            public static string NOT_ENOUGH_BLUE_CARDS_FOR_ABILITY { get { return Get("Game/NOT_ENOUGH_BLUE_CARDS_FOR_ABILITY"); } }
            public static string NOT_ENOUGH_CARD_FOR_ABILITY { get { return Get("Game/NOT_ENOUGH_CARD_FOR_ABILITY"); } }
            public static string NOT_ENOUGH_COUNTER_ATTACK { get { return Get("Game/NOT_ENOUGH_COUNTER_ATTACK"); } }
            public static string NO_CARD_TO_DISCARD { get { return Get("Game/NO_CARD_TO_DISCARD"); } }
            public static string NO_CARD_TO_DISCARD_FROM_TARGET_PLAYER { get { return Get("Game/NO_CARD_TO_DISCARD_FROM_TARGET_PLAYER"); } }
            public static string OUTLAWS_WINS { get { return Get("Game/OUTLAWS_WINS"); } }
            public static string RENEGADE_WINS { get { return Get("Game/RENEGADE_WINS"); } }
            public static string SELECT_A_CARD_TO_STEAL { get { return Get("Game/SELECT_A_CARD_TO_STEAL"); } }
            public static string SELECT_COUNTER_ATTACK { get { return Get("Game/SELECT_COUNTER_ATTACK"); } }
            /// <summary>
            /// The seven-player and eight-player forms are two separate terms, and
            /// SHERIFF_AND_DEPUTY_WINS is a third; nothing here chooses among them, so the caller
            /// reads the one it needs.
            /// </summary>
            public static string SHERIFF_AND_DEPUTIES_WINS_7_PLAYERS { get { return Get("Game/SHERIFF_AND_DEPUTIES_WINS_7_PLAYERS"); } }
            public static string SHERIFF_AND_DEPUTIES_WINS_8_PLAYERS { get { return Get("Game/SHERIFF_AND_DEPUTIES_WINS_8_PLAYERS"); } }
            public static string SHERIFF_AND_DEPUTY_WINS { get { return Get("Game/SHERIFF_AND_DEPUTY_WINS"); } }
            public static string SHERIFF_KILLED_DEPUTY { get { return Get("Game/SHERIFF_KILLED_DEPUTY"); } }
            public static string SHERIFF_WINS { get { return Get("Game/SHERIFF_WINS"); } }
            public static string YOUR_TURN { get { return Get("Game/YOUR_TURN"); } }
            public static string YOU_KILLED_OUTLAW { get { return Get("Game/YOU_KILLED_OUTLAW"); } }
        }

        /// <summary>
        /// Saloon holds a single term, read under the Saloon/ path like the others.
        /// </summary>
        public static class Saloon
        {
            public static string DEFAULT_PLAYER_NAME { get { return Get("Saloon/DEFAULT_PLAYER_NAME"); } }
        }

        /// <summary>
        /// Script's TOP and BOTTOM pairs, such as GAMEITEM_LOCAL_SAVE_TOP and
        /// GAMEITEM_LOCAL_SAVE_BOTTOM, are two independent terms, each read and translated on its
        /// own.
        /// </summary>
        public static class Script
        {
            public static string CANT_RECONNECT { get { return Get("Script/CANT_RECONNECT"); } }
            public static string DISCARD_BUTTON { get { return Get("Script/DISCARD_BUTTON"); } }
            public static string DRAW_BUTTON { get { return Get("Script/DRAW_BUTTON"); } }
            public static string GAMEITEM_LOCAL_SAVE_BOTTOM { get { return Get("Script/GAMEITEM_LOCAL_SAVE_BOTTOM"); } }
            public static string GAMEITEM_LOCAL_SAVE_TOP { get { return Get("Script/GAMEITEM_LOCAL_SAVE_TOP"); } }
            public static string GAMEITEM_ONLINE_OPENED_BOTTOM { get { return Get("Script/GAMEITEM_ONLINE_OPENED_BOTTOM"); } }
            public static string GAMEITEM_ONLINE_OPENED_TOP { get { return Get("Script/GAMEITEM_ONLINE_OPENED_TOP"); } }
            public static string GAMEITEM_ONLINE_OUTCOME_BOTTOM { get { return Get("Script/GAMEITEM_ONLINE_OUTCOME_BOTTOM"); } }
            public static string GAMEITEM_ONLINE_RESUME_BOTTOM { get { return Get("Script/GAMEITEM_ONLINE_RESUME_BOTTOM"); } }
            public static string GAMEITEM_ONLINE_TOP { get { return Get("Script/GAMEITEM_ONLINE_TOP"); } }
            public static string GAME_DELETION_CONFIRMATION { get { return Get("Script/GAME_DELETION_CONFIRMATION"); } }
            /// <summary>
            /// GAME_OF and TURN_OF return only the translated text; anything the caller joins to it
            /// is added outside Get.
            /// </summary>
            public static string GAME_OF { get { return Get("Script/GAME_OF"); } }
            public static string HIDDEN_CARD { get { return Get("Script/HIDDEN_CARD"); } }
            public static string LOSE_HP_BUTTON { get { return Get("Script/LOSE_HP_BUTTON"); } }
            public static string ONLINE_EMPTY_SLOT { get { return Get("Script/ONLINE_EMPTY_SLOT"); } }
            public static string RANDOM { get { return Get("Script/RANDOM"); } }
            public static string SELECT_MORE { get { return Get("Script/SELECT_MORE"); } }
            public static string STEAL_BUTTON { get { return Get("Script/STEAL_BUTTON"); } }
            public static string TURN_OF { get { return Get("Script/TURN_OF"); } }
            public static string YOU_ARE_DISCONNECTED { get { return Get("Script/YOU_ARE_DISCONNECTED"); } }
        }
    }
}
