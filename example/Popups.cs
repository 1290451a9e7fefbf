// The main scene's popups, as the editor's scene file holds them: each popup's objects, components,
// inspector fields and buttons, its animator's clips with their events, and the prize wheel's slices
// and prizes. Missing art is blank. Built inside the main scene's EngineHost.Build, so every field is
// set before the scripts wake.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using TORVARIO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	public class PopupRefs { public Pop_shop pop_shop; public Pop_set pop_set; public Pop_share pop_share; public Pop_pause pop_pause; public Pop_resume pop_resume; public Pop_SpinWheel pop_SpinWheel; public ModelWindow pop_shop_buying; public Pop_relife pop_relife; public Pop_playerUpdate pop_playerUpdate; public Pop_playerUpdate_share pop_playerUpdate_share; public Pop_Tutorial pop_Tutorial; public UI_Set[] UI_Sets; }

	public static class Popups
	{
		/// <summary>Seconds of a popup's opening clip (played backwards to close).</summary>
		const float OpenClip = 0.3f;

		/// <summary>The character that only the prize wheel gives.</summary>
		const string WheelCharacter = "1004";

		sealed class Scene
		{
			public Transform ui;
			public Transform holder;
			public GameObject popwindow;
			public UICtl uiCtl;
		}

		public static PopupRefs Build(Transform ui, GameObject popwindow, UICtl uiCtl)
		{
			// "popups" holds one ModelWindow per popup; each moves its window under popwindow when it wakes.
			var s = new Scene { ui = ui, holder = Example.Build.Obj("popups", ui).transform, popwindow = popwindow, uiCtl = uiCtl };
			var r = new PopupRefs();
			r.pop_shop = Shop(s, out Transform characters);
			r.pop_set = Settings(s, out r.UI_Sets);
			r.pop_share = Share(s);
			r.pop_pause = Pause(s);
			r.pop_resume = Resume(s);
			r.pop_relife = Relife(s);
			r.pop_SpinWheel = SpinWheelPopup(s);
			r.pop_playerUpdate = PlayerUpdate(s, characters);
			r.pop_playerUpdate_share = PlayerUpdateShare(s);
			r.pop_Tutorial = Tutorial(s);
			r.pop_shop_buying = Window(s, "pop_shop_buying", out GameObject buying);
			Label(buying.transform, "label", "pop_shop_buying");
			return r;
		}

		// ---- the shop: its main panel and the power-ups, coins and characters panels, one window ----

		static Pop_shop Shop(Scene s, out Transform characters)
		{
			ModelWindow mw = Window(s, "pop_shop", out GameObject win);
			Value("coins", win.transform, "101");

			Pop_shop shop = Example.Build.Obj<Pop_shop>("shop", win.transform);
			Popup(shop, mw, false, "pop_shop");
			Label(shop.transform, "title", "pop_shop_title");
			Label(Btn("powerups", shop.transform, shop.onShow_Pop_powerups), "label", "pop_shop_powerups");
			Label(Btn("coins", shop.transform, s.uiCtl.onClick_Show_pop_resource_withAnimatorAndBack), "label", "pop_shop_resources");
			Label(Btn("characters", shop.transform, shop.onShow_Pop_character), "label", "pop_shop_character");
			Btn("close", shop.transform, shop.onClick_hide);

			shop.pop_powerups = PowerUps(s, win.transform, mw, shop).gameObject;
			shop.pop_resources = Coins(s, win.transform, mw, shop).gameObject;
			shop.pop_character = Characters(s, win.transform, mw, shop, out characters).gameObject;
			return shop;
		}

		static Pop_powerups PowerUps(Scene s, Transform win, ModelWindow mw, Pop_shop shop)
		{
			Pop_powerups p = Example.Build.Obj<Pop_powerups>("pop_powerups", win, false);
			Popup(p, mw, false, "pop_powerups");
			p.AudioSource_pop_powerups = Example.Build.Sound("buy", p.transform, 1f);
			p.AudioSource_pop_powerups_fail = Example.Build.Sound("fail", p.transform, 1f);
			p.UIctl = s.uiCtl;
			Label(p.transform, "title", "pop_shop_powerups");
			Transform items = Example.Build.Obj("items", p.transform).transform;

			// The shield is bought, one at a time, at its price in the item database.
			Transform shield = Btn("shield_2001", items, null);
			shield.GetComponent<Button>().onClick.AddListener(() => p.onClick_Buy_shield(shield));
			Label(shield, "name", "prop_name_2001");
			Value("count", shield, "2001");
			Example.Build.Text("price", shield, Price("2001"));
			Effects(shield);

			// The power-ups that upgrade through ten levels.
			foreach (var pu in new[] { new[] { "freeze", "2011" }, new[] { "magnet", "2031" }, new[] { "booster", "2041" } })
			{
				Transform item = Btn(pu[0] + "_" + pu[1], items, null);
				item.GetComponent<Button>().onClick.AddListener(() => p.onClick_Upgrage(item));
				Pop_powerup_upgrade up = item.gameObject.AddComponent<Pop_powerup_upgrade>();
				up.iditem = pu[1];
				up.progressbar = Example.Build.Obj<Image>("progressbar", item);
				up.textvalue = Example.Build.Text("price", item);
				Label(item, "name", "prop_name_" + pu[1]);
				Label(item, "label", "pop_powerups_upgrade");
				Effects(item);
			}

			Btn("back", p.transform, shop.onGobackShop);
			Btn("close", p.transform, p.onClick_hide);
			return p;
		}

		static Pop_resources Coins(Scene s, Transform win, ModelWindow mw, Pop_shop shop)
		{
			Pop_resources p = Example.Build.Obj<Pop_resources>("pop_resources", win, false);
			Popup(p, mw, false, "pop_resources");
			Label(p.transform, "title", "pop_shop_resources");
			p.Button_goback = Btn("back", p.transform, shop.onGobackShop);
			p.back_line = Example.Build.Obj("back_line", p.transform);
			Btn("close", p.transform, p.onClick_hide);

			// The store: a ShopBuy per coin pack and the remove-ads product, all under shopContent.
			ShopIAP iap = p.gameObject.AddComponent<ShopIAP>();
			iap.shopContent = Example.Build.Obj("products", p.transform).transform;
			foreach (string id in new[] { "301", "302", "303" })
				Product<ShopBuy>("coins_" + id, iap.shopContent, id, true);
			Label(Product<ShopBuy_Non_Consumable>("removeads_201", iap.shopContent, "201", false).transform, "label", "pop_shop_removeads");

			ShopRestorePurchases restore = Example.Build.Obj<ShopRestorePurchases>("restore", p.transform);
			Button rb = restore.gameObject.AddComponent<Button>();
			restore.gameObject.AddComponent<Image>();
			rb.onClick.AddListener(restore.onClick_RestorePurchases);
			Label(restore.transform, "label", "pop_shop_restore");
			return p;
		}

		static T Product<T>(string name, Transform content, string iditem, bool showCount) where T : ShopBuy
		{
			Transform item = Btn(name, content, null);
			T buy = item.gameObject.AddComponent<T>();
			buy.iditem = iditem;
			buy.button = item.GetComponent<Button>();
			buy.button.onClick.AddListener(buy.onBuy);
			if (showCount) buy.text_outcount = Example.Build.Text("count", item);
			buy.text_qpoint = Example.Build.Text("price", item, "--");
			buy.AudioSource_pop_powerups = Example.Build.Sound("bought", item);
			Effects(item);
			return buy;
		}

		static Pop_character Characters(Scene s, Transform win, ModelWindow mw, Pop_shop shop, out Transform list)
		{
			Pop_character p = Example.Build.Obj<Pop_character>("pop_character", win, false);
			// Its controller is the power-ups panel's: the state is named "pop_powerups".
			Popup(p, mw, false, "pop_powerups");
			p.UIctl = s.uiCtl;
			p.AudioSource_pop_powerups = Example.Build.Sound("buy", p.transform, 1f);
			p.AudioSource_pop_powerups_fail = Example.Build.Sound("fail", p.transform, 1f);
			Label(p.transform, "title", "pop_shop_character");
			list = Example.Build.Obj("characters", p.transform).transform;

			foreach (string id in CharacterIds())
			{
				Transform item = Btn("character_" + id, list, null);
				item.GetComponent<Button>().onClick.AddListener(() => p.onClick_Buy(item));
				Pop_character_buy buy = item.gameObject.AddComponent<Pop_character_buy>();
				buy.iditem = id;
				buy.button = item.GetComponent<Button>();
				buy.audio = Example.Build.Sound("selected", item);
				buy.isSpanWheelUnlock = id == WheelCharacter;
				buy.animator_img = Anim(Example.Build.Obj<Image>("Image", item).gameObject,
					"default", 0.5f, "Idle", 1f, "lock", 0.5f, "getItemSucceed", 1f);
				buy.button_buyValue = Example.Build.Text("value", item, Price(id)).gameObject;
				buy.button_buyText = Example.Build.Text("text", item);
				Label(item, "name", "prop_name_" + id);
			}

			Btn("back", p.transform, shop.onGobackShop);
			Btn("close", p.transform, p.onClick_hide);
			return p;
		}

		/// <summary>The characters (items of type 2) in the item database, in id order.</summary>
		static IEnumerable<string> CharacterIds()
		{
			return Service.instance.item.Properties()
				.Where(x => x.Value["iditemtype"] != null && (int)x.Value["iditemtype"] == 2)
				.Select(x => x.Name).OrderBy(x => int.Parse(x));
		}

		/// <summary>The coin price printed on an item's button (its needmergerequips in the database).</summary>
		static string Price(string iditem)
		{
			JToken need = Service.instance.item[iditem]["needmergerequips"];
			JToken coins = need == null ? null : need.FirstOrDefault(x => (string)x["idequip"] == "101");
			return coins == null ? "" : coins["num"].ToString();
		}

		/// <summary>The two effects a bought item plays: "Image" (powerupComplete) and "partice" (star).</summary>
		static void Effects(Transform item)
		{
			Anim(Example.Build.Obj<Image>("Image", item).gameObject, "idle", 1f, "powerupComplete", 0.5f);
			Anim(Example.Build.Obj("partice", item), "idle", 1f, "star", 0.5f);
		}

		// ---- settings ----

		static Pop_set Settings(Scene s, out UI_Set[] toggles)
		{
			ModelWindow mw = Window(s, "pop_set", out GameObject win);
			Pop_set p = win.AddComponent<Pop_set>();
			Popup(p, mw, false, "pop_set");
			Label(win.transform, "title", "pop_set_title");

			// The mixers are the sound assets SoundCtl also holds.
			SoundCtl soundCtl = Object.FindObjectOfType(typeof(SoundCtl)) as SoundCtl;
			UI_SoundSet music = Toggle<UI_SoundSet>("music", win.transform, "21", "pop_set_music");
			music.audioMixer = soundCtl != null && soundCtl.musicEffect != null ? soundCtl.musicEffect : new AudioMixer { name = "musicEffect" };
			UI_SoundSet sound = Toggle<UI_SoundSet>("sound", win.transform, "22", "pop_set_sound");
			sound.audioMixer = soundCtl != null && soundCtl.soundEffect != null ? soundCtl.soundEffect : new AudioMixer { name = "soundEffect" };
			UI_Set_Gamequality quality = Toggle<UI_Set_Gamequality>("quality", win.transform, "24", "pop_set_quality");
			// The screen's blend-mode image that high quality switches on.
			quality.blendModeEffect = Example.Build.Obj<Image>("blendModeEffect", s.ui);
			quality.blendModeEffect.gameObject.AddComponent<BlendModes.BlendModeEffect>();
			UI_Set_rec rec = Toggle<UI_Set_rec>("rec", win.transform, "31", "pop_set_rec");

			Btn("close", win.transform, p.onClick_hide);
			toggles = new UI_Set[] { music, sound, quality, rec };
			return p;
		}

		/// <summary>An on/off button: its "stop" image shows while the item's toggle is off.</summary>
		static T Toggle<T>(string name, Transform parent, string iditem, string field) where T : UI_Set
		{
			Transform b = Btn(name, parent, null);
			T t = b.gameObject.AddComponent<T>();
			t.iditem = iditem;
			t.stop = Example.Build.Obj<Image>("stop", b);
			b.GetComponent<Button>().onClick.AddListener(t.onClick_Toggle);
			Label(b, "label", field);
			return t;
		}

		// ---- share ----

		static Pop_share Share(Scene s)
		{
			ModelWindow mw = Window(s, "pop_share", out GameObject win);
			Pop_share p = win.AddComponent<Pop_share>();
			Popup(p, mw, false, "pop_share");
			Label(win.transform, "title", "pop_share_title");
			EveryplayCtl everyplay = Object.FindObjectOfType(typeof(EveryplayCtl)) as EveryplayCtl ?? win.AddComponent<EveryplayCtl>();
			SharreCtl sharre = Object.FindObjectOfType(typeof(SharreCtl)) as SharreCtl ?? win.AddComponent<SharreCtl>();
			Transform replay = Btn("everyplay", win.transform, everyplay.PlayLastRecording);
			p.button_everyplay = replay.GetComponent<Button>();
			Label(replay, "label", "pop_share_replay");
			Btn("twitter", win.transform, sharre.onShare_Twitter);
			Btn("facebook", win.transform, sharre.onShare_Facebook);
			Btn("close", win.transform, p.onClick_hide);
			return p;
		}

		// ---- pause and resume: their clips run on unscaled time, as the game is paused ----

		static Pop_pause Pause(Scene s)
		{
			ModelWindow mw = Window(s, "pop_pause", out GameObject win);
			Pop_pause p = win.AddComponent<Pop_pause>();
			Popup(p, mw, true, "pop_pause");
			Label(win.transform, "title", "pop_pause_title");
			Label(Btn("resume", win.transform, p.onClick_resume), "label", "pop_pause_resume");
			Label(Btn("replay", win.transform, p.onClick_replay), "label", "pop_pause_replay");
			Label(Btn("home", win.transform, p.onClick_gohome), "label", "pop_pause_home");
			return p;
		}

		static Pop_resume Resume(Scene s)
		{
			ModelWindow mw = Window(s, "pop_resume", out GameObject win);
			Pop_resume p = win.AddComponent<Pop_resume>();
			p.modelWindow = mw;
			p.Animator_UI = Example.Build.Animator(win, true);
			// The opening passes to the count while playResume is true: 3, 2, 1 a second apart; at its end the
			// tick stops and the count's last event closes the popup (the opening played backwards, with
			// playResume false so it does not pass on again), which lets time run again.
			p.Animator_UI.AddState("pop_resume", OpenClip, false, "speed")
				.Event(0f, "Animator_Complete_backwards")
				.Then("count", "playResume");
			p.Animator_UI.SetBool("playResume", true);
			p.Animator_UI.AddState("count", 3f, false, "speed")
				.Event(0f, "Animator_count", "3")
				.Event(1f / 3f, "Animator_count", "2")
				.Event(2f / 3f, "Animator_count", "1")
				.Event(1f, "Animator_End")
				.Event(1f, "onClick_hide");
			p.Animator_UI.Play("pop_resume");
			Label(win.transform, "title", "pop_resume_title");
			p.textNumber = Example.Build.Text("number", win.transform);
			p.ui_pauseCountdown = Example.Build.Sound("countdown", win.transform);
			p.UI_popwindowsClose = Example.Build.Sound("close", win.transform);
			return p;
		}

		// ---- revive ----

		static Pop_relife Relife(Scene s)
		{
			ModelWindow mw = Window(s, "pop_relife", out GameObject win);
			Pop_relife p = win.AddComponent<Pop_relife>();
			p.modelWindow = mw;
			p.uiCtl = s.uiCtl;

			// The panel's clips run on "content", whose relay passes their end events to the panel:
			// the opening's end (forward) and the hide's end (backwards, at the start).
			Transform content = Example.Build.Obj("content", win.transform).transform;
			content.gameObject.AddComponent<Pop_relife_content>().pop_relife = p;
			Animator a = Example.Build.Animator(content.gameObject);
			foreach (string state in new[] { "uibegin_withAd", "uibegin_noAd", "uigameover" })
				a.AddState(state, 0.5f, false, "speed")
					.Event(0f, "Animator_Complete_backwards")
					.Event(1f, "Animator_Complete_play");
			a.Play("uibegin_withAd");
			p.Animator_UI = a;

			p.image_player = Anim(Example.Build.Obj<Image>("player", content).gameObject,
				"player_rest", 1f, "player_gameover", 1f, "player_relife", 0.5f, "player_die", 0.5f);
			Label(content, "title", "pop_relife_title");
			Label(content, "gameover", "pop_relife_gameover");
			p.text_lifenum = Example.Build.Text("lifenum", content);
			Transform relife = Btn("relife", content, p.onClick_Relife);
			p.text_relife_value = Example.Build.Text("value", relife);
			Transform ads = Btn("ads", content, p.onClick_Ads);
			p.button_ads = ads.GetComponent<Button>();
			Label(ads, "label", "pop_relife_ads");
			Label(Btn("replay", content, p.onClick_replay), "label", "pop_relife_replay");
			Label(Btn("home", content, p.onClick_gohome), "label", "pop_relife_home");
			p.ui_pop_relife_ok = Example.Build.Sound("ok", win.transform);
			p.ui_pop_relife_cancle = Example.Build.Sound("cancel", win.transform);
			return p;
		}

		// ---- the prize wheel ----

		/// <summary>The wheel's radius (UI units) and its slices, clockwise from the top.</summary>
		const float WheelRadius = 200f;

		static Pop_SpinWheel SpinWheelPopup(Scene s)
		{
			ModelWindow mw = Window(s, "pop_SpinWheel", out GameObject win);
			Pop_SpinWheel p = win.AddComponent<Pop_SpinWheel>();
			p.modelWindow = mw;
			p.Animator_UI = Example.Build.Animator(win);
			p.Animator_UI.AddState("pop_SpinWheel", OpenClip, false, "speed").Event(0f, "Animator_Complete_backwards");
			p.Animator_UI.AddState("pop_SpinWheel_start", 0.5f, false, "speed").Event(0f, "Animator_Complete_backwards");
			// The prize shows: the star effect and the win sound halfway through.
			p.Animator_UI.AddState("pop_SpinWheel_end", 1f, false, "speed")
				.Event(0f, "Animator_Complete_backwards")
				.Event(0.5f, "Animator_onPlayAnimatorUpdateEffect");
			p.Animator_UI.Play("pop_SpinWheel");
			Label(win.transform, "title", "pop_spanwheel_title");

			SpinWheel wheel = Example.Build.Obj<SpinWheel>("wheel", win.transform);
			Slices(wheel.transform);

			// The clacker sits at the top, touching the slice under it.
			SpinWheel_clacker clacker = Example.Build.Obj<SpinWheel_clacker>("clacker", win.transform);
			clacker.transform.localPosition = new Vector3(0f, WheelRadius, 0f);
			clacker.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
			clacker.gameObject.AddComponent<Rigidbody2D>();
			clacker.gameObject.AddComponent<AnimationColorCtl>().endColor = new Color(1f, 1f, 1f, 1f);
			clacker.spinWheel = wheel;
			clacker.sound_wheel = Example.Build.Sound("tick", clacker.transform, 0.05f);
			clacker.sound_complete = Example.Build.Sound("complete", clacker.transform);
			p.spinWheel_clacker = clacker;

			p.text_tip = Example.Build.Text("tip", win.transform);
			p.lineBack = Example.Build.Obj("lineBack", win.transform, false);
			// Child 0 is its label, child 1 the coin price shown once no free spin is left.
			p.buttonSpan = Btn("spin", win.transform, p.onClick_spin);
			Label(p.buttonSpan, "label", "pop_spanwheel_spin");
			Example.Build.Text("cost", p.buttonSpan, Options.spinWheel_CoinUse.ToString());

			Transform won = Example.Build.Obj("win", win.transform).transform;
			Label(won, "title", "pop_spanwheel_win");
			p.win_infoWin = Example.Build.Text("info", won);
			p.win_content = Example.Build.Obj("content", won).transform;
			Label(Btn("spinagain", won, p.onClick_spinagain), "label", "pop_spanwheel_spinagain");
			p.AnimatorUpdateEffect = Anim(Example.Build.Obj("effect", win.transform), "idle", 1f, "star_full", 1f);
			p.audio_spanWheelWin = Example.Build.Sound("win", win.transform);
			Btn("close", win.transform, p.onClick_hide);
			// UI space lies well apart from the levels' world, so the wheel's colliders meet only the clacker.
			win.transform.localPosition = new Vector3(-100000f, 0f, 0f);
			return p;
		}

		/// <summary>Eight slices: each an Image turned to its place, whose "point" child carries the
		/// collider the clacker touches and the slice's prizes.</summary>
		static void Slices(Transform wheel)
		{
			GameObject coin = Prize("101", false), shield = Prize("2001", false), character = Prize(WheelCharacter, true);
			WheelOut_struct[][] slices =
			{
				new[] { Out("101", 50, 1f, coin, true) },
				new[] { Out("2001", 1, 1f, shield, true) },
				new[] { Out("101", 100, 1f, coin, true) },
				new[] { Out("2001", 2, 1f, shield, true) },
				new[] { Out("101", 200, 1f, coin, true) },
				new[] { Out("2001", 3, 1f, shield, true) },
				new[] { Out("101", 500, 1f, coin, true) },
				// The character, or coins when it is owned or locked (the draw is repeated until one fits).
				new[] { Out("101", 300, 0.5f, coin, true), Out(WheelCharacter, 1, 0.5f, character, false) },
			};
			for (int i = 0; i < slices.Length; i++)
			{
				Image slice = Example.Build.Obj<Image>("slice_" + i, wheel);
				slice.transform.localRotation = Quaternion.Euler(0f, 0f, -360f / slices.Length * i);
				GameObject point = Example.Build.Obj("point", slice.transform);
				point.transform.localPosition = new Vector3(0f, WheelRadius, 0f);
				point.AddComponent<BoxCollider2D>().size = new Vector2(120f, 40f);
				point.AddComponent<Wheel_out>().outs = slices[i];
			}
		}

		static WheelOut_struct Out(string iditem, int number, float rate, GameObject winImage, bool isViewNumber)
		{
			return new WheelOut_struct { iditem = iditem, number = number, rate = rate, winImage = winImage, isViewNumber = isViewNumber };
		}

		/// <summary>The image a won prize shows (a blank prefab, registered as the project's prefabs are).</summary>
		static GameObject Prize(string iditem, bool isCharacter)
		{
			GameObject prefab = EngineHost.BuildAsset(() =>
			{
				GameObject go = Example.Build.Obj("prize_" + iditem);
				go.AddComponent<Image>();
				if (isCharacter)
				{
					Anim(go, "Idle", 1f);
					go.AddComponent<SpanWheelWin_player>();
				}
				return go;
			});
			EngineHost.RegisterResource("Prefabs/SpinWheel/prize_" + iditem, prefab);
			return prefab;
		}

		// ---- level-up, its share prompt, the tutorial ----

		static Pop_playerUpdate PlayerUpdate(Scene s, Transform characters)
		{
			ModelWindow mw = Window(s, "pop_playerUpdate", out GameObject win);
			Pop_playerUpdate p = win.AddComponent<Pop_playerUpdate>();
			Popup(p, mw, false, "playerUpdate");
			Label(win.transform, "title", "pop_playerUpdate_title");
			p.AnimatorUpdateEffect = Anim(Example.Build.Obj("effect", win.transform), "idle", 1f, "star_full", 1f);
			p.maskUnLock = Example.Build.Obj("unlock", win.transform, false);
			Label(p.maskUnLock.transform, "label", "pop_playerUpdate_unlock");
			// The characters whose unlock level is checked are the shop's character buttons.
			p.characters = characters;
			Label(Btn("ok", win.transform, p.onClick), "label", "pop_playerUpdate_ok");
			return p;
		}

		static Pop_playerUpdate_share PlayerUpdateShare(Scene s)
		{
			ModelWindow mw = Window(s, "pop_playerUpdate_share", out GameObject win);
			Pop_playerUpdate_share p = win.AddComponent<Pop_playerUpdate_share>();
			Popup(p, mw, false, "playerUpdate_share");
			Label(win.transform, "tip", "pop_playerUpdate_share_tip");
			Label(Btn("share", win.transform, p.onClick_share), "label", "pop_playerUpdate_share_yes");
			Label(Btn("no", win.transform, p.onClick_no), "label", "pop_playerUpdate_share_no");
			return p;
		}

		static Pop_Tutorial Tutorial(Scene s)
		{
			// The full-screen image that holds the script stays in the UI; its hint panel is the window.
			Pop_Tutorial p = Example.Build.Obj<Pop_Tutorial>("pop_Tutorial", s.ui);
			p.gameObject.AddComponent<Image>();
			p.modelWindow = Window(s, "pop_Tutorial_hint", out GameObject win);
			p.background = Example.Build.Obj<Image>("background", win.transform);
			p.anmiator = Anim(Example.Build.Obj("hand", win.transform), "pop_Tutorial_hideHand", 0.3f,
				"pop_Tutorial_up", 1f, "pop_Tutorial_left", 1f, "pop_Tutorial_right", 1f, "pop_Tutorial_DoubleTap", 1f);
			Label(win.transform, "swipe", "pop_tutorial_swipe");
			Label(win.transform, "doubletap", "pop_tutorial_doubletap");
			return p;
		}

		// ---- tools ----

		/// <summary>A popup's window (hidden) and the ModelWindow that shows it under popwindow.</summary>
		static ModelWindow Window(Scene s, string name, out GameObject window)
		{
			window = Example.Build.Obj(name, s.holder, false);
			ModelWindow mw = s.holder.gameObject.AddComponent<ModelWindow>();
			mw.popwindow = s.popwindow;
			mw.window = window;
			return mw;
		}

		/// <summary>A popup's animator on its own object: one clip played forward to open and backwards to
		/// close (float parameter "speed"), whose start reached backwards completes the close. The state is
		/// the controller's default one.</summary>
		static void Popup(Pop_base p, ModelWindow mw, bool unscaled, string state)
		{
			p.modelWindow = mw;
			p.Animator_UI = Example.Build.Animator(p.gameObject, unscaled);
			p.Animator_UI.AddState(state, OpenClip, false, "speed").Event(0f, "Animator_Complete_backwards");
			p.Animator_UI.Play(state);
		}

		/// <summary>An effect animator: (name, length) pairs, the first the default state; "idle" loops.</summary>
		static Animator Anim(GameObject go, params object[] states)
		{
			Animator a = Example.Build.Animator(go);
			for (int i = 0; i < states.Length; i += 2)
				a.AddState((string)states[i], (float)states[i + 1], (string)states[i] == "idle");
			a.Play((string)states[0]);
			return a;
		}

		static Transform Btn(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
		{
			return Example.Build.Button(name, parent, onClick).transform;
		}

		/// <summary>A text filled from the language file.</summary>
		static Transform Label(Transform parent, string name, string field)
		{
			Text t = Example.Build.Text(name, parent);
			t.gameObject.AddComponent<UIlanguage>().field = field;
			return t.transform;
		}

		/// <summary>A text showing an item's count.</summary>
		static void Value(string name, Transform parent, string iditem)
		{
			Text t = Example.Build.Text(name, parent);
			SystemValue_UI v = t.gameObject.AddComponent<SystemValue_UI>();
			v.text = t;
			v.iditem = iditem;
		}
	}
}
