// The main scene, "warbegin", as the editor's scene file holds it: the objects, their components and
// inspector fields, and the animators' clips with their events. Missing art is blank.
using Newtonsoft.Json.Linq;
using TORVARIO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds the main scene in one pass. Levels.Register must run first: GameCtl's coin and
	/// level-pass prefabs are copied from Levels' properties, which are null until Register sets
	/// them.
	/// </summary>
	public static class MainScene
	{
		/// <summary>The start screen's first clip; the touch is armed at its end.</summary>
		public const string IntroState = "gamestart";

		/// <summary>The view is 1536 units wide (CameraCtl centres it on x = 768) over the portrait screen.</summary>
		const float CameraSize = 768f * 1280f / 720f;

		/// <summary>
		/// Hands the construction to EngineHost.Build as a callback instead of building directly.
		/// </summary>
		public static void Build()
		{
			EngineHost.Build(BuildObjects);
		}

		/// <summary>
		/// The order of building matters. SoundCtl, EveryplayCtl and SharreCtl are made before
		/// Popups.Build, which looks them up by type. The UI and popups are made before the start
		/// screen, which takes both.
		/// </summary>
		static void BuildObjects()
		{
			// The event hub first: the other scripts subscribe to it when they wake.
			Example.Build.Obj<EventManager>("EventManager");

			// --- camera ---
			GameObject cam = Example.Build.Obj("Main Camera");
			// This tag is what Camera.main looks for.
			cam.tag = "MainCamera";
			// z = -10 puts the camera in front of objects at z = 0. x = 768 is the middle of the
			// 1536-unit-wide view.
			cam.transform.position = new Vector3(768, 0, -10);
			// orthographicSize is half the view's height: 768 × 1280 / 720 ≈ 1365.3. On a 720 ×
			// 1280 portrait screen, half the width is 1365.3 × 720 / 1280 = 768, so the view spans
			// x 0 to 1536.
			cam.AddComponent<Camera>().orthographicSize = CameraSize;
			CameraCtl cameraCtl = cam.AddComponent<CameraCtl>();

			// --- GameCtl and its components; its animator runs the menu's clips ---
			GameObject game = Example.Build.Obj("GameCtl");
			// GameCtl, UIPlayerLevel, Prop_wall and UICtl share one object, which also carries the
			// menu animator below.
			GameCtl gameCtl = game.AddComponent<GameCtl>();
			UIPlayerLevel playerLevel = game.AddComponent<UIPlayerLevel>();
			Prop_wall wall = game.AddComponent<Prop_wall>();
			UICtl uiCtl = game.AddComponent<UICtl>();
			game.AddComponent<AudioSource>();
			Animator animUI = Example.Build.Animator(game);
			// Events sit at both ends. Time 1 is reached when the clip plays forward; time 0 is
			// the end reached when warbefore_endspeed is negative and the clip runs backwards.
			animUI.AddState("warbefore_end", 0.5f, false, "warbefore_endspeed")
				.Event(0f, "Animator_Complete_warbefore_start")
				.Event(1f, "Animator_Complete_warbefore_end");
			animUI.AddState("gamestartToWarbefore", 0.25f).Event(1f, "Animator_Complete_GameStartToWarbefore");
			// This state uses the same speed parameter as warbefore_end, so setting
			// warbefore_endspeed affects both states.
			animUI.AddState("warbeforeToGamestart", 0.25f, false, "warbefore_endspeed").Event(1f, "Animator_Complete_WarbeforeToGameStart");
			animUI.AddState("warbegin_start", 0.5f);
			animUI.AddState("warbegin_replay", 1f).Event(1f, "Animator_Complete_warbegin_replay");

			// The wall textures are empty Texture2D objects that carry only a name (see Blank).
			wall.textures = new Texture[] { Blank<Texture2D>("wall_0"), Blank<Texture2D>("wall_1"), Blank<Texture2D>("wall_2") };
			wall.firstwall = Blank<Texture2D>("wall_first");

			gameCtl.animator_UI = animUI;
			gameCtl.cameraCtl = cameraCtl;
			gameCtl.UiCtl = uiCtl;
			// Only the background sound loops, with a 60 s clip. The other sounds keep Sound's
			// default of 0.5 s without looping.
			gameCtl.audioSource_background = Example.Build.Sound("background", game.transform, 60f, true);
			gameCtl.audioSource_warbegin = Example.Build.Sound("warbegin", game.transform);
			gameCtl.audioSource_faildoor = Example.Build.Sound("faildoor", game.transform);
			// levelsGroup is a root object, outside the UI tree.
			gameCtl.levelsGroup = Example.Build.Obj("levelsGroup");
			// The prefabs that runs instantiate are the levels' (Levels.Register).
			gameCtl.gameobject_coin = Levels.Coin;
			gameCtl.Particle_levepass = Levels.ParticleLevelpass;
			gameCtl.Particle_levepass_child = Levels.ParticleLevelpassChild;

			// --- the world's scripts ---
			gameCtl.level_AutoWall = Example.Build.Obj<Level_AutoWall>("Level_AutoWall");
			// CharacterSounds reads Service.instance.item, so the item database must be loaded
			// before this call.
			gameCtl.playerTriggerSound = TriggerSounds();
			gameCtl.overLand = OverLand();
			CharacterSounds();

			// These objects must exist before Popups.Build runs. The settings popup reuses
			// SoundCtl's two mixers, and the share popup wires its buttons to the EveryplayCtl and
			// SharreCtl found here.
			GameObject soundCtl = Example.Build.Obj("SoundCtl");
			SoundCtl sc = soundCtl.AddComponent<SoundCtl>();
			sc.soundEffect = new AudioMixer { name = "soundEffect" };
			sc.musicEffect = new AudioMixer { name = "musicEffect" };
			Example.Build.Obj<Ads>("Ads");
			Example.Build.Obj<EveryplayCtl>("EveryplayCtl");
			Example.Build.Obj<SharreCtl>("SharreCtl").shareTexture = Blank<Texture2D>("share");

			// --- the UI: shown when the start screen hands over ---
			GameObject ui = Example.Build.Obj("UI", null, false);
			// HUD and Menu sit under the inactive UI root, so none of it shows until UI is
			// switched on.
			Transform hud = Example.Build.Obj("HUD", ui.transform).transform;
			Transform menu = Example.Build.Obj("Menu", ui.transform).transform;

			// Each value text shows the count of the given item id; "101" is also the coin id that
			// Popups' Price searches for.
			Value("coins", hud, "101");
			Value("shields", hud, "2001");
			Value("score", hud, "112");
			gameCtl.textLevelName = Example.Build.Text("levelName", hud);
			Transform props = Example.Build.Obj("props", hud).transform;
			// There is one timer bar per power-up, created inactive. The number in each field name
			// matches the iditem of its power-up.
			gameCtl.UI_Use_Prop_Shield_2001 = Bar("shield", props);
			gameCtl.UI_Use_Prop_freeze_2011 = Bar("freeze", props);
			gameCtl.UI_Use_Prop_ScorePoint_2021 = Bar("scorepoint", props);
			gameCtl.UI_Use_Prop_Magnet_2031 = Bar("magnet", props);
			gameCtl.UI_Use_Prop_scorebooster_2041 = Bar("scorebooster", props);
			Example.Build.Button("pause", hud, uiCtl.onClick_Show_pop_pause);

			Label(Example.Build.Button("play", menu, () => gameCtl.onClick_play()).transform, "warbefore_play");
			Example.Build.Button("back", menu, gameCtl.onClick_WarbeforeToGameStart);
			Button shop = Example.Build.Button("shop", menu, uiCtl.onClick_Show_pop_shop);
			Text badge = Example.Build.Text("new", shop.transform);
			// The badge text is both the text the component writes and the object it hides.
			SystemValue_UI_LessHide news = badge.gameObject.AddComponent<SystemValue_UI_LessHide>();
			news.text = badge;
			news.iditem = "30";
			news.hideOb = badge.gameObject;
			Example.Build.Button("coins", menu, uiCtl.onClick_Show_pop_resource_withAnimatorAndBack);
			Example.Build.Button("settings", menu, uiCtl.onClick_Show_pop_set);
			Example.Build.Button("share", menu, uiCtl.onClick_Show_pop_share);
			Label(Example.Build.Button("leaderboard", menu, uiCtl.onShowLeaderboards).transform, "warbefore_leaderboard");
			Example.Build.Button("wheel", menu, uiCtl.onClick_Show_pop_SpinWheel).gameObject.AddComponent<UIOtherTip_SpinWheel>();

			// The button is built without a listener, because its handler belongs to
			// UIOtherTip_Ads, which is only added afterwards.
			Button free = Example.Build.Button("freecoins", menu, null);
			UIOtherTip_Ads ads = free.gameObject.AddComponent<UIOtherTip_Ads>();
			ads.iditem = "26";
			ads.audio_coinAdd = Example.Build.Sound("coinAdd", free.transform);
			free.onClick.AddListener(ads.onClick);
			Label(free.transform, "warbefore_freecoins");

			// Value returns its Text, so the best-score label can hang under it.
			Label(Value("best", menu, "114").transform, "warbefore_best");
			Transform level = Example.Build.Obj("playerLevel", menu).transform;
			playerLevel.progressbar = Example.Build.Obj<Image>("progressbar", level);
			playerLevel.level_logo = Example.Build.Obj("level_logo", level);
			Label(Value("level", playerLevel.level_logo.transform, "11").transform, "warbefore_level");
			playerLevel.scoreGroup = Example.Build.Obj("scoreGroup", level);
			playerLevel.text_scoreValue = Example.Build.Text("score", playerLevel.scoreGroup.transform, "0");
			playerLevel.icoNew = Example.Build.Obj("new", playerLevel.scoreGroup.transform);
			Label(playerLevel.icoNew.transform, "warbefore_newbest");
			// These sounds sit under GameCtl rather than the hidden UI tree. An AudioSource on an
			// inactive object does not play.
			playerLevel.audio_new = Example.Build.Sound("new", game.transform);
			// The score-add sound loops with a 1 s clip.
			playerLevel.audioSource_ScorePoint_add = Example.Build.Sound("scorePointAdd", game.transform, 1f, true);
			playerLevel.audioSource_playerUpdate = Example.Build.Sound("playerUpdate", game.transform);

			gameCtl.screenLightEffectCtl = ScreenLight(ui.transform);

			GameObject popwindow = Example.Build.Obj("popwindow", ui.transform);
			// popwindow must exist first, because every ModelWindow built by Popups.Build keeps a
			// reference to it.
			PopupRefs pops = Popups.Build(ui.transform, popwindow, uiCtl);
			uiCtl.pop_shop = pops.pop_shop;
			uiCtl.pop_set = pops.pop_set;
			uiCtl.pop_share = pops.pop_share;
			uiCtl.pop_pause = pops.pop_pause;
			uiCtl.pop_resume = pops.pop_resume;
			uiCtl.pop_SpinWheel = pops.pop_SpinWheel;
			uiCtl.pop_shop_buying = pops.pop_shop_buying;
			gameCtl.pop_relife = pops.pop_relife;
			// The same Pop_share instance goes to both GameCtl and UICtl.
			gameCtl.pop_share = pops.pop_share;
			gameCtl.pop_Tutorial = pops.pop_Tutorial;
			playerLevel.pop_playerUpdate = pops.pop_playerUpdate;
			playerLevel.pop_playerUpdate_share = pops.pop_playerUpdate_share;

			// --- the start screen ---
			GameObject start = Example.Build.Obj("GameStart");
			GameStart gameStart = start.AddComponent<GameStart>();
			Animator animStart = Example.Build.Animator(start);
			animStart.AddState(IntroState, 1f).Event(1f, "animator_complete");
			// warbefore follows the same pattern as the menu clips: the event at time 0 fires when
			// "speed" runs it backwards, and the event at time 1 fires when it runs forward.
			animStart.AddState("warbefore", 0.3f, false, "speed")
				.Event(0f, "animatorComplete_WarbeforeToGamestart")
				.Event(1f, "animator_ToPlay");
			// The start screen opens on the intro clip. Its end event is animator_complete.
			animStart.Play(IntroState);
			gameStart.ui = ui;
			gameStart.gameCtl = gameCtl;
			gameStart.buttonClick = Example.Build.Sound("buttonClick", start.transform);
			gameStart.gameStartIn = Example.Build.Sound("gameStartIn", start.transform, 1f);
			gameStart.UI_Sets = pops.UI_Sets;
			// Label always names its text "label"; this one is renamed to "tap" afterwards.
			Label(start.transform, "gamestart_tap").name = "tap";
			gameCtl.gameStart = gameStart;
		}

		/// <summary>
		/// The new() constraint allows only types with a parameterless constructor. The result is
		/// an empty asset that carries just a name.
		/// </summary>
		static T Blank<T>(string name) where T : UnityEngine.Object, new()
		{
			return new T { name = name };
		}

		/// <summary>A text showing an item's count (SystemValue_UI).</summary>
		static Text Value(string name, Transform parent, string iditem)
		{
			Text t = Example.Build.Text(name, parent);
			SystemValue_UI v = t.gameObject.AddComponent<SystemValue_UI>();
			// The component writes back into the Text it sits on; iditem selects which item's
			// count it shows.
			v.text = t;
			v.iditem = iditem;
			return t;
		}

		/// <summary>A child text named "label" filled from the language file.</summary>
		static Text Label(Transform parent, string field)
		{
			Text t = Example.Build.Text("label", parent);
			t.gameObject.AddComponent<UIlanguage>().field = field;
			return t;
		}

		/// <summary>A power-up timer bar, hidden until the power-up runs.</summary>
		static UI_Prop_progressbar Bar(string name, Transform parent)
		{
			// Created inactive so the bar stays hidden until its power-up runs.
			UI_Prop_progressbar bar = Example.Build.Obj<UI_Prop_progressbar>(name, parent, false);
			bar.image = bar.gameObject.AddComponent<Image>();
			return bar;
		}

		static PlayerTriggerSound TriggerSounds()
		{
			PlayerTriggerSound s = Example.Build.Obj<PlayerTriggerSound>("PlayerTriggerSound");
			Transform t = s.transform;
			// Sounds makes count sources named name plus index. With the default count of 1, each
			// array here holds one source, e.g. "levelToNext_pre0". ScorePoint and Coin get three
			// each: "Coin0" to "Coin2".
			s.audioSource_levelToNext_pre = Example.Build.Sounds("levelToNext_pre", t);
			s.audioSource_levelToNext_next = Example.Build.Sounds("levelToNext_next", t);
			s.audioSource_ScorePoints = Example.Build.Sounds("ScorePoint", t, 3);
			s.audioSource_Coins = Example.Build.Sounds("Coin", t, 3);
			s.audioSource_Dasheds = Example.Build.Sounds("Dashed", t);
			s.audioSource_ScreenLightEffect_End = Example.Build.Sounds("ScreenLightEffect_End", t);
			s.audioSource_prop_portal = Example.Build.Sounds("prop_portal", t);
			s.audioSource_prop_snake = Example.Build.Sounds("prop_snake", t);
			s.audioSource_prop_snakeArrow = Example.Build.Sounds("prop_snakeArrow", t);
			s.audioSource_prop_longsnake = Example.Build.Sounds("prop_longsnake", t);
			s.audioSource_prop_spinedelay = Example.Build.Sounds("prop_spinedelay", t);
			s.audioSource_prop_Explosion = Example.Build.Sounds("prop_Explosion", t);
			s.audioSource_Prop_enemy_throw = Example.Build.Sounds("Prop_enemy_throw", t);
			s.audioSource_Prop_roller = Example.Build.Sounds("Prop_roller", t);
			s.audioSource_prop_Magnet = Example.Build.Sounds("prop_Magnet", t);
			s.audioSource_prop_BigCoin = Example.Build.Sounds("prop_BigCoin", t);
			s.audioSource_prop_freeze = Example.Build.Sounds("prop_freeze", t);
			s.audioSource_prop_scorebooster = Example.Build.Sounds("prop_scorebooster", t);
			s.UI_buttonClick = Example.Build.Sound("UI_buttonClick", t);
			s.UI_popwindowsClose = Example.Build.Sound("UI_popwindowsClose", t);
			s.ui_doorShut = Example.Build.Sound("ui_doorShut", t);
			s.player_die = Example.Build.Sound("player_die", t);
			s.player_move = Example.Build.Sound("player_move", t, 1f, true);
			s.player_move_v = Example.Build.Sound("player_move_v", t, 1f, true);
			s.player_movestop = Example.Build.Sound("player_movestop", t);
			s.player_relife = Example.Build.Sound("player_relife", t);
			s.player_shield = Example.Build.Sound("player_shield", t);
			return s;
		}

		/// <summary>"Sounds/Character/&lt;id&gt;": one sound per character (items of type 2).</summary>
		static void CharacterSounds()
		{
			// Creates Sounds/Character and one AudioSource per item whose iditemtype is 2, named
			// by the item's key. Items without iditemtype are skipped.
			Transform chars = Example.Build.Obj("Character", Example.Build.Obj("Sounds").transform).transform;
			foreach (var pair in Service.instance.item)
			{
				JToken type = pair.Value["iditemtype"];
				if (type != null && (int)type == 2) Example.Build.Sound(pair.Key, chars);
			}
		}

		/// <summary>The rising hazard: a world-space image hanging below its position, its top edge a tile
		/// lower (so before play it rests just under the map); any trigger contact with its box kills.</summary>
		static OverLand OverLand()
		{
			GameObject go = Example.Build.Obj("OverLand");
			// The RectTransform replaces the plain Transform, as the Image below needs one.
			go.AddComponent<RectTransform>();
			// The object starts 10000 units down, far below the view.
			go.transform.position = new Vector3(768, -10000, 0);
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			// The box is 4608 units wide, three view widths centred on x = 768, and 1920 units
			// tall.
			box.size = new Vector2(1536 * 3, 1920);
			// The offset's y is -TileSize - 960, so with half the height (960) added back, the
			// box's top edge lies one tile below the object's position.
			box.offset = new Vector2(0, -Options.TileSize - 960);
			OverLand o = go.AddComponent<OverLand>();
			o.image = go.AddComponent<Image>();
			Example.Build.Obj<Image>("image", go.transform);
			return o;
		}

		/// <summary>The full-screen flash with its title text, hidden until a level starts.</summary>
		static ScreenLightEffectCtl ScreenLight(Transform parent)
		{
			// The text and image objects are children, so ScreenLightEffectCtl holds both the Text
			// and its GameObject.
			ScreenLightEffectCtl s = Example.Build.Obj<ScreenLightEffectCtl>("ScreenLightEffect", parent);
			s.imageob = Example.Build.Obj("image", s.transform);
			s.imageob.AddComponent<Image>();
			s.text = Example.Build.Text("text", s.transform);
			s.textob = s.text.gameObject;
			s.textanimator = Example.Build.Animator(s.textob);
			s.textanimator.AddState("text", 1f);
			// Only "idle" loops; the "text" clip plays once.
			s.textanimator.AddState("idle", 1f, true);
			return s;
		}
	}
}
