// Unity's part: the scene files. Each entry builds the root objects of one scene and what the scene would set on them
// (cross references, lists, dictionaries, the buttons' listeners); the stand-in fills every other reference with a blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Code.Data;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.UI;
using Assets.Code.UI;
using Assets.Code.View;
using Assets.Code.View.UI;
using RentaBex.AccountManagement.Samples.Views;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Bang.Example
{
    /// <summary>
    /// Builds every scene by code. Register maps each scene name to an action in
    /// SceneManager.SceneTable that runs a builder and then gives each button and toggle under the
    /// newest scene's roots a graphic. Builders create objects through Root and Child, which hand
    /// each new component to Own. Own fills the component's serialized references, and those of its
    /// nested ui holders, with child objects of their own. The builders then set cross references,
    /// lists, dictionaries and listeners, and hide templates. The Owning stack, shared across
    /// nested Own calls, stops a reference back to a type under construction from being built
    /// again.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Sizes every per-seat list: the saloon's slots, the board's PlayerUI slices, HUDs, tabs
        /// and game-over posters. It matches the seven default local names set in Saloon.
        /// </summary>
        public const int MaxPlayers = 7;

        /// <summary>
        /// Must run before any scene is loaded through SceneTable, since the table holds nothing
        /// else; Program.Main calls it first.
        /// </summary>
        public static void Register()
        {
            Add(StartAnimationView.SceneName, StartAnimation);
            Add(MainMenuView.SceneName, MainMenu);
            Add(SaloonView.SceneName, Saloon);
            Add(LoadingView.SceneName, Loading);
            Add(GameView.SceneName, Game);
            Add(CreditsView.SceneName, Credits);
        }

        /// <summary>
        /// Dressing runs after the build, so buttons the builder or Own added are covered too. It
        /// only reaches the roots of the scene at index sceneCount - 1.
        /// </summary>
        private static void Add(string name, Action build) => SceneManager.SceneTable[name] = () =>
        {
            build();
            foreach (GameObject root in SceneManager.GetSceneAt(SceneManager.sceneCount - 1).GetRootGameObjects())
                Dress(root);
        };

        /// <summary>Each button and toggle of a scene or prefab draws itself with a graphic.</summary>
        private static void Dress(GameObject root)
        {
            // Passing true includes inactive objects, so hidden templates and popups are dressed
            // as well. An Image already on the object is reused, so no Selectable gets a second
            // one.
            foreach (Selectable selectable in root.GetComponentsInChildren<Selectable>(true).Where(s => s.targetGraphic == null))
                selectable.targetGraphic = selectable.GetComponent<Image>() ?? selectable.gameObject.AddComponent<Image>();
        }

        private static void StartAnimation()
        {
            var view = Root<StartAnimationView>("StartAnimationView");
            // Children names its objects by index, so this makes CharacterAnchor0 to
            // CharacterAnchor3, and the next line makes Card0 to Card2.
            view.CharacterAnchors = Children<Transform>(view, "CharacterAnchor", 4);
            view.Cards = Children<Transform>(view, "Card", 3);
            view.AnimationTriggers = new[] { "Shoot", "Dodge", "Drink", "Idle" };
            // Character data comes from the Resources folder Data/Characters. An empty folder
            // gives an empty list, not null.
            view.DataCharacters = Resources.LoadAll<DataCharacter>("Data/Characters").ToList();
        }

        private static void Loading()
        {
            // Only the view goes through Own; the LoadingCanvas root is a bare parent.
            var view = Child<LoadingView>(new GameObject("LoadingCanvas").transform, "LoadingView");
            // The loading parts start inactive, so nothing of the loading screen shows until the
            // view turns it on.
            view.ui.LoadingBarrel.gameObject.SetActive(false);
            view.ui.CanvasGroup.gameObject.SetActive(false);
            view.ui.CameraLoading.gameObject.SetActive(false);
            view.ui.Door.gameObject.SetActive(false);
        }

        private static void MainMenu()
        {
            var menu = Root<MainMenuView>("MainMenuView");
            menu.ui.Panel.sizeDelta = new Vector2(600, 800);
            menu.ui.SoloButton.Pressed.AddListener(menu.ShowSoloView);
            menu.ui.MultiplayerButton.Pressed.AddListener(menu.ShowMultiplayerView);
            menu.ui.TutorialButton.Pressed.AddListener(menu.ShowTutorialView);
            menu.ui.ExitButton.Pressed.AddListener(menu.ExitGame);
            // The account popups live on their own root, wired by OnlineScene.Accounts.
            OnlineScene.Accounts(Root<AccountManagementView>("AccountManagementView"));
            Root<PopupManager>("PopupManager");
            SidePanel();
        }

        private static void SidePanel()
        {
            var view = Child<SidePanelView>(new GameObject("SidePanelCanvas").transform, "SidePanelView");
            var tabs = view.ui;
            // The list order is the order in which the loop below wires the tabs.
            tabs.SideTabs = new List<SideTab> { tabs.ProfileTab, tabs.SettingsTab, tabs.RulesTab, tabs.LobbyTab, tabs.ChatTab, tabs.CrossPromoTab };
            foreach (SideTab tab in tabs.SideTabs)
            {
                // Own gave each tab a panel object. Clearing it leaves a panel only where one is
                // set later: Settings and Rules here, Lobby and Chat in OnlineScene.SidePanel.
                // Profile and CrossPromo stay null.
                tab.ui.SidePanel = null;
                // The private _viewName takes the object's name. For tabs Own created, that is the
                // field's name, such as ProfileTab.
                typeof(SideTab).GetField("_viewName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tab, tab.name);
                tab.ui.Button.Pressed.AddListener(tab.Toggle);
            }
            // The Profile tab drops the Toggle listener added in the loop and opens the account
            // view instead.
            tabs.ProfileTab.ui.Button.Pressed.RemoveAllListeners();
            tabs.ProfileTab.ui.Button.Pressed.AddListener(view.ShowAccountManagementView);
            OnlineScene.SidePanel(tabs);

            var settings = Child<SettingsSidePanel>(tabs.SettingsTab.transform, "SettingsSidePanel");
            tabs.SettingsTab.ui.SidePanel = settings;
            // Listeners run in the order added, so an expand refreshes before loading the
            // settings; a collapse saves them.
            settings.OnExpand.AddListener(settings.Refresh);
            settings.OnExpand.AddListener(settings.LoadSettings);
            settings.OnCollapse.AddListener(settings.SaveSettings);
            settings.uiSettings.SoundFXSlider.onValueChanged.AddListener(settings.SoundFXVolumeChanged);
            settings.uiSettings.MusicSlider.onValueChanged.AddListener(settings.MusicVolumeChanged);
            // The toggle's new value is ignored: each change calls a method that flips the
            // setting.
            settings.uiSettings.SoundFXToggle.onValueChanged.AddListener(on => settings.ToggleSoundFX());
            settings.uiSettings.MusicToggle.onValueChanged.AddListener(on => settings.ToggleMusic());
            // The notification toggle is limited to iPhone and Android players.
            settings.uiSettings.NotificationToggle.gameObject.AddComponent<OnlyOnPlatform>().SupportedPlatforms = new List<RuntimePlatform> { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android };
            Button(settings, "CreditsButton", settings.ShowCredits);
            // Unlike the other buttons, the exit button sits under the in-game frame.
            Button(settings.uiSettings.InGameFrame, "ExitButton", settings.ExitGame);
            // The links' addresses are the scene's values, not in the sources.
            Button(settings, "SupportButton", settings.ShowSupport);
            Button(settings, "PrivacyPolicyButton", settings.ShowPrivacyPolicy);
            Button(settings, "FacebookButton", settings.ShowFacebook);
            Button(settings, "InstagramButton", settings.ShowInstagram);
            Button(settings, "YoutubeButton", settings.ShowYoutube);
            Button(settings, "TwitterButton", settings.ShowTwitter);
            settings.uiSettings.LanguageButtons = new List<LanguageButton>();
            // One button per language known to I2 Localization, named LanguageButton plus the
            // language.
            foreach (string language in I2.Loc.LocalizationManager.GetAllLanguages())
            {
                var button = Child<LanguageButton>(settings.transform, "LanguageButton" + language);
                button.Language = language;
                // The first button creates the ToggleGroup and every later one joins it, so at
                // most one language is on. With no languages the list stays empty.
                button.toggle.group = settings.uiSettings.LanguageButtons.Count == 0 ? button.gameObject.AddComponent<ToggleGroup>() : settings.uiSettings.LanguageButtons[0].toggle.group;
                // A foreach variable is fresh on each pass, so each listener calls its own button,
                // not the last one.
                button.toggle.onValueChanged.AddListener(on => button.OnValueChanged());
                settings.uiSettings.LanguageButtons.Add(button);
            }

            var rules = Child<SidePanel>(tabs.RulesTab.transform, "RulesSidePanel");
            tabs.RulesTab.ui.SidePanel = rules;
            var bangopedia = Child<BangopediaPanel>(rules.transform, "BangopediaPanel");
            // The prefabs get four life point images (LifePoint0 to LifePoint3) and three card
            // icons.
            bangopedia.BangopediaCharacterItemPrefab.ui.LifePoints = Children<Image>(bangopedia.BangopediaCharacterItemPrefab, "LifePoint", 4).ToList();
            bangopedia.BangopediaCardItemPrefab.ui.Icons = Children<Image>(bangopedia.BangopediaCardItemPrefab, "Icon", 3).ToList();
            // The three colour categories go under the cards container; false keeps their local
            // layout rather than their world position.
            foreach (RectTransform category in new[] { bangopedia.ui.CategoryYellowCardContainer, bangopedia.ui.CategoryGreenCardContainer, bangopedia.ui.CategoryBlueCardContainer })
                category.SetParent(bangopedia.ui.CardsContainer, false);
            bangopedia.ui.CharactersContainer.SetParent(bangopedia.ui.CharactersPanel.transform, false);
            bangopedia.ui.CardsContainer.SetParent(bangopedia.ui.CardsPanel.transform, false);
            bangopedia.ui.RulesContainer.SetParent(bangopedia.ui.RulesPanel.transform, false);
            bangopedia.RuleSections = new List<string> { "Goal", "Roles", "Turn", "Distance", "Cards", "Elimination" };
            rules.OnExpand.AddListener(bangopedia.OnExpand);
            // One group over the three toggles makes characters, cards and rules exclusive.
            foreach (Toggle toggle in new[] { bangopedia.ui.ToggleCharacter, bangopedia.ui.ToggleCards, bangopedia.ui.ToggleRules })
                toggle.group = bangopedia.ui.ToggleGroup;
            bangopedia.ui.ToggleCharacter.onValueChanged.AddListener(bangopedia.ShowCharacters);
            bangopedia.ui.ToggleCards.onValueChanged.AddListener(bangopedia.ShowCards);
            bangopedia.ui.ToggleRules.onValueChanged.AddListener(bangopedia.ShowRules);
        }

        private static void Saloon()
        {
            var saloon = Root<SaloonView>("SaloonView");
            Root<PopupManager>("PopupManager");
            var local = saloon.ui.LocalGamePanel;
            var create = saloon.ui.LocalCreateGamePanel;
            local.PanelNext = create;
            Button(local, "BackButton", local.ShowPrevious);
            Button(local, "NewGameButton", local.ShowNext);
            Button(create, "BackButton", create.ShowPrevious);
            // Seven names, one per seat of MaxPlayers.
            create.LocalPlayerDefaultNames = new[] { "Lucky", "Calamity", "Slab", "Rose", "Willy", "Black Jack", "Suzy" };
            create.ui.AddHumanButton.Pressed.AddListener(create.AddHumanToLocalGame);
            create.ui.AddRobotButton.Pressed.AddListener(create.AddRobotToLocalGame);
            create.ui.LaunchGameButton.Pressed.AddListener(create.LaunchGame);

            // Slots go in a Content object made under the scroll view and set as its content.
            var scroll = Child<ScrollRect>(create.transform, "PlayerSlots");
            scroll.content = (RectTransform)new GameObject("Content").transform;
            scroll.content.SetParent(scroll.transform, false);
            // The local slot comes first, then Range(1, 6) gives PlayerSlot1 to PlayerSlot6: seven
            // slots in all.
            create.uiPanel.LocalPlayerSlotUI = Slot(scroll.content, "LocalPlayerSlot");
            create.uiPanel.LocalPlayerSlotUI.IsMainPlayer = true;
            create.uiPanel.LocalPlayerSlotUI.Visibility = Visibility.Visible;
            create.uiPanel.PlayerSlotUICache = Enumerable.Range(1, MaxPlayers - 1).Select(i => Slot(scroll.content, "PlayerSlot" + i)).ToList();

            // The saved game item prefab: a template outside the list, copied for each save.
            GameItemUI item = local.PrefabGameItemUI = Child<GameItemUI>(local.transform, "PrefabGameItemUI");
            // Inactive so the template itself never shows in the list.
            item.gameObject.SetActive(false);
            item.ui.LaunchButton.Pressed.AddListener(item.LoadGame);
            item.ui.DeleteButton.Pressed.AddListener(item.DeleteLocalGame);
            // Without actions given, the popup's buttons validate or cancel it.
            Buttons(saloon.ui.MessagePopup);

            // The character choice: hidden; its list holds the random character's item, the first.
            CharacterSelectionPopup characters = saloon.ui.CharacterSelectionPopup;
            // The random character item is added before any other, so it is the list's first, and
            // it joins the popup's toggle group.
            var random = Child<CharacterItemUI>(characters.ui.Container, "RandomCharacterItem");
            random.ui.Toggle.group = characters.ui.ToggleGroup;
            characters.ui.CharacterItems.Add(random);
            Buttons(characters);
            characters.gameObject.SetActive(false);
            // The online panels are wired after the local ones on the same SaloonView.
            OnlineScene.Saloon(saloon);
        }

        /// <summary>A popup's validate and cancel buttons; without listeners of their own, they validate or cancel the popup (its actions).</summary>
        internal static void Buttons(Popup popup, UnityAction validate = null, UnityAction cancel = null)
        {
            // The buttons Own made are destroyed and the fields point at new ones from Button,
            // each with an Image graphic and one listener.
            UnityEngine.Object.Destroy(popup.uiStandard.ValidateButton.gameObject);
            UnityEngine.Object.Destroy(popup.uiStandard.CancelButton.gameObject);
            // With no validate action given, the button calls popup.Validate(true); the cancel
            // button likewise calls popup.Cancel(true).
            popup.uiStandard.ValidateButton = Button(popup, "ValidateButton", validate ?? (() => popup.Validate(true)));
            popup.uiStandard.CancelButton = Button(popup, "CancelButton", cancel ?? (() => popup.Cancel(true)));
        }

        internal static ButtonExtended Button(Component parent, string name, UnityAction listener)
        {
            // Child runs Own on the new button; its target graphic is always a fresh Image.
            var button = Child<ButtonExtended>(parent.transform, name);
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            button.Pressed.AddListener(listener);
            return button;
        }

        internal static PlayerSlotUI Slot(Transform parent, string name)
        {
            var slot = Child<PlayerSlotUI>(parent, name);
            // The slot's back references to its panel and scroll rect are cleared, so they are not
            // left pointing at objects Own made.
            slot.ui._playerSlotsGamePanel = null;
            slot.ui._parentScrollRect = null;
            // The slot's RectTransform field points at its own transform.
            slot.ui.RectTransform = (RectTransform)slot.transform;
            // The character button and type icon get a ButtonExtended added, so pressing them
            // changes the character or the player type.
            slot.ui.PlayerCharacterButton.gameObject.AddComponent<ButtonExtended>().Pressed.AddListener(slot.ChangeCharacter);
            slot.ui.PlayerTypeIcon.gameObject.AddComponent<ButtonExtended>().Pressed.AddListener(slot.ChangePlayerType);
            slot.ui.DeleteButton.Pressed.AddListener(slot.Hide);
            slot.ui.EditPlayerNameButton.Pressed.AddListener(slot.EditPlayerName);
            // Ending an edit validates the name; the typed text is not passed on.
            slot.ui.PlayerNameInputField.onEndEdit.AddListener(name => slot.ValidatePlayerName());
            return slot;
        }

        public static void Game()
        {
            Root<Camera>("Main Camera").tag = "MainCamera";
            Root<GameplayManager>("GameplayManager");
            var ai = Root<AIManager>("AIManager");
            // DataAI is kept if already set, else loaded from Data/AI/DataAI.
            ai.AI = ai.AI ?? Resources.Load<DataAI>("Data/AI/DataAI");
            Root<DebugManager>("DebugManager");
            Root<PopupManager>("PopupManager");

            var view = Root<GameView>("GameView");
            var ui = view.ui;
            ui.Carousels = new Dictionary<CardZone, Carousel>
            {
                { CardZone.InDiscard, ui.DiscardCarousel },
                { CardZone.InPick, ui.PickCarousel },
                { CardZone.InCenter, ui.CenterCarousel },
                { CardZone.InActive, ui.ActiveCarousel },
                // the engine hands out the discard pile's cards in no zone: the board finds them on the discard pile
                { CardZone.None, ui.DiscardCarousel },
            };
            // Only real zones get their CardZone set. The discard carousel, listed twice, keeps
            // InDiscard.
            foreach (var pair in ui.Carousels.Where(p => p.Key != CardZone.None))
                pair.Value.CardZone = pair.Key;
            // Each weapon asset in Data/Weapons maps to a child named after it; the loop below
            // gives each a BulletStartPosition child.
            ui.WeaponsCache = Resources.LoadAll<DataWeapon>("Data/Weapons").ToDictionary(w => w, w => Child<Transform>(view.transform, w.name));
            foreach (Transform weapon in ui.WeaponsCache.Values)
                new GameObject("BulletStartPosition").transform.SetParent(weapon, false);
            // One local card item per distinct SymboleCard. EnumValues drops aliased values, so
            // ToDictionary meets no duplicate key.
            ui.LocalCardItemsUI = EnumValues<SymboleCard>().ToDictionary(s => s, s => Child<LocalCardItemUI>(view.transform, "LocalCardItem" + s));
            // Seven slices under the board, each built and hidden by PlayerSlice.
            ui.PlayersUI = Enumerable.Range(0, MaxPlayers).Select(i => PlayerSlice(ui.Board, i)).ToList();
            var hud = Child<Canvas>(view.transform, "HUD");
            ((RectTransform)hud.transform).sizeDelta = new Vector2(1920, 1080);
            // HUDs, tabs and posters follow the same seven-seat count, named by seat index.
            ui.PlayersHUD = Enumerable.Range(0, MaxPlayers).Select(i => PlayerHUD(hud.transform, i)).ToList();
            ui.PlayerTabsUI = Enumerable.Range(0, MaxPlayers).Select(i => Child<PlayerTabUI>(ui.PlayerTabsPanel.transform, "PlayerTab" + i)).ToList();
            ui.GameOverPlayerPosters = Enumerable.Range(0, MaxPlayers).Select(i => Child<GameOverPlayerPosterUI>(ui.GameOverPanel.transform, "Poster" + i)).ToList();
            // Each role maps to an icon and a quantity text under OtherRoles, such as IconX and
            // QuantityX for a role X.
            ui.MessagePopup.ui.RolesIconsQuantities = EnumValues<PlayerRole>().ToDictionary(r => r,
                r => Tuple.Create(Child<Image>(ui.MessagePopup.ui.OtherRoles, "Icon" + r), Child<TMPro.TextMeshProUGUI>(ui.MessagePopup.ui.OtherRoles, "Quantity" + r)));
            ui.EndTurnButton.Pressed.AddListener(view.EndTurn);
            ui.SpecialActionButton.Pressed.AddListener(view.SpecialActionButton);
            ui.ApplyActionButton.Pressed.AddListener(view.ResumeAction);
            ui.CancelActionButton.Pressed.AddListener(view.CancelAction);
            // Both OK buttons of the message popup start the turn.
            ui.MessagePopup.ui.OKButtonStartTurn.Pressed.AddListener(view.StartTurn);
            ui.MessagePopup.ui.YesButton.Pressed.AddListener(view.QuestionButtonYes);
            ui.MessagePopup.ui.NoButton.Pressed.AddListener(view.QuestionButtonNo);
            ui.MessagePopup.ui.OKButton.Pressed.AddListener(view.StartTurn);
            ui.GameOverExitButton.Pressed.AddListener(view.ExitGame);
            // the winners' banner: a tap on it goes on to the players' posters and the exit
            ui.WinnersCanvasGroup.gameObject.AddComponent<ButtonExtended>().Pressed.AddListener(view.StartTurn);
            // These panels and buttons start hidden until the view shows them.
            foreach (Component hidden in new Component[] { ui.MessagePopup, ui.GameOverPanel, ui.GameOverExitButton, ui.PlayerTabsPanel, ui.LargeCarouselCanvasGroup,
                ui.ApplyActionButton, ui.CloseLargeCarouselButton, ui.TurnInformationPanel, ui.CardInformationPanel, ui.BackBanner, ui.SlotMachineCanvasGroup })
                hidden.gameObject.SetActive(false);

            var ratio = Root<ScreenRatioManager>("ScreenRatioManager");
            ratio.ToggleButton.onClick.AddListener(ratio.ToggleLobby);
            // The player infos group gets a notch margin on its right side, sized from its own
            // RectTransform.
            var notch = ui.PlayerInfosCanvasGroup.gameObject.AddComponent<NotchMargin>();
            notch.ui.RectTransform = (RectTransform)notch.transform;
            notch.RightMargin = true;
            Root<InputManager>("InputManager").LargeCarousel = ui.LargeCarousel;
            // Tutorial and online wiring run after the board, which they reference, is built.
            TutorialScene.Build(view);
            OnlineScene.Game(view);
            // The board's animated objects: each clip ends by letting the game go on (the clips' animation event)
            var clips = new RuntimeAnimatorController { name = "BoardClips", ClipLength = 0.5f, EndEvents = { "ContinueGame" } };
            foreach (ObjectAnimationEvent animated in view.GetComponentsInChildren<ObjectAnimationEvent>(true))
            {
                // An Animator already on the object is reused before one is added.
                animated.Animator = animated.GetComponent<Animator>() ?? animated.gameObject.AddComponent<Animator>();
                animated.Animator.runtimeAnimatorController = clips;
            }
        }

        private static PlayerUI PlayerSlice(Transform board, int index)
        {
            var player = Child<PlayerUI>(board, "PlayerUI" + index);
            // The slice knows its seat and starts with a Player built from 0, hidden until a game
            // uses it.
            player.Index = index;
            player.Player = new Assets.Code.Model.Player(0);
            // The slice's animation event points back at its slice.
            player.PlayerAnimationEvent.PlayerUI = player;
            player.gameObject.SetActive(false);
            // Each slice holds one card item per distinct symbol, named CardItem plus the symbol.
            player.CardItems = EnumValues<SymboleCard>().ToDictionary(s => s, s => CardItem(player.transform, s));
            // The hand and reserve carousels get their zones here, unlike the board carousels set
            // in Game.
            player.LocalCarouselInHand.CardZone = CardZone.InHand;
            player.LocalCarouselInReserve.CardZone = CardZone.InReserve;
            return player;
        }

        private static CardItemUI CardItem(Transform slice, SymboleCard symbole)
        {
            var item = Child<CardItemUI>(slice, "CardItem" + symbole);
            // Each card item gets three particle systems, Particles0 to Particles2, and starts
            // hidden.
            item.ui.ParticleSystems = Children<ParticleSystem>(item, "Particles", 3);
            item.gameObject.SetActive(false);
            return item;
        }

        private static PlayerHUD PlayerHUD(Transform canvas, int index)
        {
            var hud = Child<PlayerHUD>(canvas, "PlayerHUD" + index);
            // Six life sprites, Life0 to Life5. Pressing the role icon toggles the role's display.
            hud.ui.LifeSprites = Children<Image>(hud, "Life", 6).ToList();
            hud.ui.PlayerRoleIcon.gameObject.AddComponent<ButtonExtended>().Pressed.AddListener(hud.TogglePlayerRole);
            hud.gameObject.SetActive(false);
            return hud;
        }

        private static void Credits()
        {
            var credits = Root<CreditsView>("CreditsView");
            // A value of 1 puts the credits' scrollbar at its top end.
            credits.Scrollbar.value = 1;
        }

        /// <summary>
        /// A new root object with T added, then filled by Own.
        /// </summary>
        private static T Root<T>(string name) where T : Component => Own(new GameObject(name).AddComponent<T>());

        internal static T Child<T>(Transform parent, string name) where T : Component => (T)Child(parent, name, typeof(T));

        /// <summary>
        /// The child is parented with worldPositionStays false, so it keeps its local layout, then
        /// filled by Own.
        /// </summary>
        private static Component Child(Transform parent, string name, Type type)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return Own(go.AddComponent(type));
        }

        /// <summary>
        /// A scene gives each reference of a view (and of its ui holders) its own object under the view: the stand-in's
        /// blank for a game class reuses the first object of that class found, so two buttons of one view would be one.
        /// References to a view or manager that has a static Instance are left as found; a reference to a
        /// view of the kind being built (a panel's next panel) is left for the scene to set.
        /// </summary>
        private static readonly Stack<Type> Owning = new Stack<Type>();

        /// <summary>
        /// Pushing the type first lets nested calls see it. The owner and each of its nested
        /// non-Unity class fields are treated as holders of references.
        /// </summary>
        private static T Own<T>(T owner) where T : Component
        {
            Owning.Push(owner.GetType());
            var holders = new List<object> { owner };
            // A null holder is created only on a SerializedMonoBehaviour whose holder type has a
            // parameterless constructor; other null holders are skipped.
            foreach (FieldInfo f in Fields(owner).Where(f => f.FieldType.IsClass && f.FieldType.IsNested && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)))
            {
                // Odin serializes a view's nested ui holder even when it is not [Serializable]
                if (f.GetValue(owner) == null && owner is Sirenix.OdinInspector.SerializedMonoBehaviour && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(owner, Activator.CreateInstance(f.FieldType));
                if (f.GetValue(owner) != null)
                    holders.Add(f.GetValue(owner));
            }
            foreach (object holder in holders)
            {
                var seen = new HashSet<Component>();
                // Abstract types and any field whose name contains prefab, in any case, are left
                // as they are.
                foreach (FieldInfo f in Fields(holder).Where(f => typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract
                    && f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) < 0))
                {
                    var value = (Component)f.GetValue(holder);
                    // A set field typed by a Unity class, such as a ScrollRect, is kept.
                    if (value != null && f.FieldType.Assembly == typeof(Component).Assembly)
                        continue;
                    // Counts only the first field in this holder holding a given object. If two
                    // button fields hold the same button, the first may be kept and the second
                    // gets a new child.
                    bool first = value != null && seen.Add(value);
                    // References to a type with a public static Instance are left as found.
                    if (first && value != owner && (f.FieldType.GetMember("Instance", BindingFlags.Static | BindingFlags.Public).Length > 0))
                        continue;
                    // A first reference to an object already under the owner is kept and filled in
                    // turn.
                    if (first && value != owner && value.transform.IsChildOf(owner.transform))
                    {
                        Own(value);
                        continue;
                    }
                    // A field whose exact type is on the stack is set to null, so a panel's next
                    // panel of the same kind is left for the builder. Any other field gets a new
                    // child named after the field.
                    bool nested = Owning.Contains(f.FieldType);
                    f.SetValue(holder, nested ? null : Child(owner.transform, f.Name, f.FieldType));
                }
            }
            Owning.Pop();
            return owner;
        }

        private static IEnumerable<FieldInfo> Fields(object holder)
        {
            // Walks the type and its bases, stopping at Unity's assembly or object. DeclaredOnly
            // lists each field once, at its own level.
            for (Type t = holder.GetType(); t != null && t.Assembly != typeof(Component).Assembly && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
        }

        /// <summary>
        /// Makes count children named name plus index, from 0 to count - 1.
        /// </summary>
        private static T[] Children<T>(Component parent, string name, int count) where T : Component =>
            Enumerable.Range(0, count).Select(i => Child<T>(parent.transform, name + i)).ToArray();

        /// <summary>
        /// Distinct drops enum names that share one value, so dictionaries keyed by these values
        /// get no duplicate key.
        /// </summary>
        private static IEnumerable<T> EnumValues<T>() where T : struct, Enum => Enum.GetValues(typeof(T)).Cast<T>().Distinct();
    }
}
