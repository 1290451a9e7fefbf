/*
 * Runs one play session as a scene-wide singleton. It plays the UI animator transitions between
 * the menu and a run, tears down and rebuilds the player and level on replay, and loads each next
 * level additively and places it beside the current one. Levels load through initLevel, then
 * onlevelload_screen, then onlevelloadComplete; during play, level_AutoWall's callback starts
 * onGoNextLevel, which blends the wall colour and finally raises INITCOMPLETE. Shared state
 * includes the current and previous level objects, a name-to-colour dictionary that must hold
 * every loaded level, the freeze flag that overrides the colour getters, and isBeginPlay, which
 * pauses or resumes the five prop bars. Prop strength comes from JSON item data, scaled by the
 * current character's percentage bonuses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tiled2Unity;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TORVARIO
{
	public class GameCtl : MonoBehaviour
	{
		/// <summary>
		/// These five prop bars are paused and resumed together in onPause/onResume and cleared in
		/// reset. Freeze, magnet and scorebooster also end their effects through callbacks passed
		/// to onBeign.
		/// </summary>
		public UI_Prop_progressbar UI_Use_Prop_Shield_2001;
		public UI_Prop_progressbar UI_Use_Prop_freeze_2011;
		public UI_Prop_progressbar UI_Use_Prop_ScorePoint_2021;
		public UI_Prop_progressbar UI_Use_Prop_Magnet_2031;
		public UI_Prop_progressbar UI_Use_Prop_scorebooster_2041;
		public AudioSource audioSource_background;
		public AudioSource audioSource_warbegin;
		public AudioSource audioSource_faildoor;
		public GameObject levelsGroup;
		public Level_AutoWall level_AutoWall;
		public PlayerTriggerSound playerTriggerSound;
		public Pop_relife pop_relife;
		public ScreenLightEffectCtl screenLightEffectCtl;
		public GameObject gameobject_coin;
		public UICtl UiCtl;
		public OverLand overLand;
		public GameStart gameStart;
		public Pop_share pop_share;
		[HideInInspector]
		public GameObject player;
		[HideInInspector]
		public PlayerCtl playerCtl;
		[HideInInspector]
		public DataCtl dataCtl;
		/// <summary>
		/// Backing field for isBeginPlay. Writes go through the property so that pause/resume and
		/// the CanActionCHANGE event fire.
		/// </summary>
		private bool _isBeginPlay;
		[HideInInspector]
		public GameObject currentLevelOb;
		[HideInInspector]
		public GameObject PREVLevelOb;
		private string currentLevel_name;
		[HideInInspector]
		private AnimationColorCtl _animationColorCtl;
		[HideInInspector]
		private AnimationColorCtl _animationColorCtl_enemy;
		[HideInInspector]
		public AnimationColorCtl animationColorCtl_freezeend;
		[HideInInspector]
		public AnimationColorCtl animationColorCtl_shield;
		/// <summary>
		/// Keyed by level scene name, which is also the level root object's name. initLevel fills
		/// it before the scene loads, and several methods read it with the indexer, so a name that
		/// was never added throws KeyNotFoundException.
		/// </summary>
		private Dictionary<string, Color> dict_level_maincolor = new Dictionary<string, Color>();

		/// <summary>
		/// While true, isCanAction is false and the colour getters return freeze_color.
		/// </summary>
		private bool _isfreeze;
		public Text textLevelName;
		public int test_idlevel;
		public CameraCtl cameraCtl;
		public GameObject Particle_levepass;
		public GameObject Particle_levepass_child;
		private Service service;
		private static GameCtl _instance;
		public Animator animator_UI;
		private bool isPlayedGame;
		/// <summary>
		/// Scratch value used by getPropUseValue before the character bonus is applied.
		/// </summary>
		private int tempPropUseValue;
		private Color32 _freeze_color;
		private Color32 _maincolor_enemy = new Color32(0, 255, 230, 255);
		private Color32 _maincolor = new Color32(255, 230, 0, 255);
		private bool _isTutorial;
		public Pop_Tutorial pop_Tutorial;

		/// <summary>
		/// Input is allowed only while play has begun and no freeze is active. For example, begun
		/// with a freeze running gives false.
		/// </summary>
		public bool isCanAction
		{
			get
			{
				if (!_isBeginPlay || _isfreeze)
				{
					return false;
				}
				return true;
			}
		}

		public bool isBeginPlay
		{
			// Every write raises CanActionCHANGE, even if the value is unchanged. False pauses the
			// prop bars and camera; true resumes the bars.
			set
			{
				_isBeginPlay = value;
				if (!value)
				{
					onPause();
				}
				else
				{
					onResume();
				}
				EventManager.TriggerEvent(LevelEvent.CanActionCHANGE);
			}
			get
			{
				return _isBeginPlay;
			}
		}
		/// <summary>
		/// Unlike instance, reading this never creates or looks up the singleton.
		/// </summary>
		public static bool isActive
		{
			get { return (_instance != null); }
		}
		public static GameCtl instance
		{
			// Lookup order is the cached field, then any GameCtl already in the scene, then a new
			// persistent object with the component added. init runs on whichever lookup finds the
			// field null, which sets up listeners and colour animators.
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType(typeof(GameCtl)) as GameCtl;
					if (_instance == null)
					{
						var singleton = new GameObject("_GameCtl");
						DontDestroyOnLoad(singleton);
						_instance = singleton.AddComponent<GameCtl>();
					}
					_instance.init();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Adds four AnimationColorCtl components to this object and registers the level handlers
		/// that OnDestroy removes. LEVEL_BEGIN and LEVEL_BEGIN_CHILD both route to onLevelBegin.
		/// </summary>
		private void init()
		{
			Debug.Log(Application.persistentDataPath);
			Application.targetFrameRate = 60;
			service = Service.instance;
			dataCtl = new DataCtl();
			pop_share.init();
			_animationColorCtl = gameObject.AddComponent<AnimationColorCtl>();
			_animationColorCtl.colorSpeedTime = 0.2f;
			_animationColorCtl.repeattime = 0.05f;

			_animationColorCtl_enemy = gameObject.AddComponent<AnimationColorCtl>();
			// _isfreeze is still false here, so maincolor_enemy yields the unfrozen enemy colour.
			_animationColorCtl_enemy.startColor = maincolor_enemy;
			_animationColorCtl_enemy.colorSpeedTime = 0.2f;
			_animationColorCtl_enemy.repeattime = 0.05f;

			_freeze_color = new Color32(170, 170, 170, 255);
			animationColorCtl_freezeend = gameObject.AddComponent<AnimationColorCtl>();
			animationColorCtl_freezeend.startColor = _freeze_color;
			// This animator stays stopped until freezeEffect starts it near the end of a freeze.
			animationColorCtl_freezeend.onStop();

			animationColorCtl_shield = gameObject.AddComponent<AnimationColorCtl>();
			animationColorCtl_shield.endColor = new Color32(155, 245, 255, 255);
			animationColorCtl_shield.colorSpeedTime = 0.5f;
			animationColorCtl_shield.repeattime = 0.05f;

			EventManager.StartListening(LevelEvent.LEVEL_PASS, onLevelPass);
			EventManager.StartListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass_gochild);
			EventManager.StartListening(LevelEvent.LEVEL_BEGIN, onLevelBegin);
			EventManager.StartListening(LevelEvent.LEVEL_BEGIN_CHILD, onLevelBegin);
		}

		void OnDestroy()
		{
			EventManager.StopListening(LevelEvent.LEVEL_PASS, onLevelPass);
			EventManager.StopListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass_gochild);
			EventManager.StopListening(LevelEvent.LEVEL_BEGIN, onLevelBegin);
			EventManager.StopListening(LevelEvent.LEVEL_BEGIN_CHILD, onLevelBegin);
		}

		/// <summary>
		/// Plays the exit clip forwards (speed 1) from its start. ongoHome and
		/// Animator_Complete_GameStartToWarbefore play the same clip backwards from its end (speed
		/// -1), so warbefore_endspeed records the direction for Animator_Complete_warbefore_start.
		/// </summary>
		public void onClick_play(bool isTutorial = false)
		{
			_isTutorial = isTutorial;
			animator_UI.SetFloat("warbefore_endspeed", 1);
			animator_UI.Play("warbefore_end", 0, 0);
			audioSource_background.Stop();
		}

		public void onGameStartToWarbefore()
		{
			animator_UI.Play("gamestartToWarbefore", 0, 0);
		}

		public void Animator_Complete_GameStartToWarbefore()
		{
			animator_UI.SetFloat("warbefore_endspeed", -1);
			animator_UI.Play("warbefore_end", 0, 1);
		}

		public void onClick_WarbeforeToGameStart()
		{
			animator_UI.SetFloat("warbefore_endspeed", 1);
			animator_UI.Play("warbeforeToGamestart", 0, 0);
			audioSource_background.Stop();
		}

		public void Animator_Complete_WarbeforeToGameStart()
		{
			gameStart.onWarbeforeToGamestart();
		}

		/// <summary>
		/// A speed other than 1 means the clip ran backwards, so the music restarts. Score points
		/// are added only on a backward run after at least one game has been played.
		/// </summary>
		public void Animator_Complete_warbefore_start()
		{
			if (animator_UI.GetFloat("warbefore_endspeed") != 1)
			{
				audioSource_background.Play();
			}
			if (animator_UI.GetFloat("warbefore_endspeed") == -1 && isPlayedGame)
			{
				onScorePoint_add();
			}
		}
		public void Animator_Complete_warbefore_end()
		{
			onReplay();
			GetComponent<UIPlayerLevel>().onReset();
		}

		public void onWarBegin()
		{
			animator_UI.Play("warbegin_start");
		}

		/// <summary>
		/// The order matters. reset destroys the old player and level before initPlayer creates a
		/// new one, and initLevel's load coroutine reports progress to playerCtl, so the player
		/// must exist first. isPlayedGame becomes true here and never goes back to false.
		/// </summary>
		public void onReplay()
		{
			if (!isPlayedGame)
			{
				isPlayedGame = true;
			}
			EveryplayCtl.instance.StartRecording();
			pop_share.onReset_Everyplay();
			pop_relife.reset();
			initTutorial();
			service.levelData.onLevelReset();
			audioSource_faildoor.Play();
			reset();
			dataCtl.PVE_Begin();
			initPlayer();
			initLevel();
			animator_UI.Play("warbegin_replay");
		}
		/// <summary>
		/// Setting isBeginPlay only when it is true avoids a redundant pause and event. PREVLevelOb
		/// is left as is; onLevelBegin destroys it later.
		/// </summary>
		private void reset()
		{
			if (isBeginPlay)
			{
				isBeginPlay = false;
			}
			if (player)
			{
				Destroy(player);
			}
			if (currentLevelOb)
			{
				Destroy(currentLevelOb);
			}

			UI_Use_Prop_Shield_2001.reset();
			UI_Use_Prop_freeze_2011.reset();
			UI_Use_Prop_ScorePoint_2021.reset();
			UI_Use_Prop_Magnet_2031.reset();
			UI_Use_Prop_scorebooster_2041.reset();
			level_AutoWall.StopAuto();
			cameraCtl.resetPos();
			overLand.reset();
			GetComponent<Prop_wall>().reset();
		}

		/// <summary>
		/// Relife, replay and gohome restore Time.timeScale to 1 first. Pause stops the prop bars
		/// and camera, then freezes time. Resume leaves timeScale unchanged and shows the resume
		/// popup only when time is at 0.
		/// </summary>
		public void onClicktype_gameState(Clicktype_gameState clicktype)
		{
			if (clicktype == Clicktype_gameState.relife)
			{
				Time.timeScale = 1;
				playerCtl.onRelife(false);
				EveryplayCtl.instance.ResumeRecording();
			}
			else if (clicktype == Clicktype_gameState.replay)
			{
				Time.timeScale = 1;
				EveryplayCtl.instance.StopRecording();
				onReplay();
			}
			else if (clicktype == Clicktype_gameState.gohome)
			{
				Time.timeScale = 1;
				EveryplayCtl.instance.StopRecording();
				ongoHome();
			}
			else if (clicktype == Clicktype_gameState.pause)
			{
				onPause();
				Time.timeScale = 0;
				EveryplayCtl.instance.PauseRecording();
			}
			else if (clicktype == Clicktype_gameState.resume)
			{
				if (Time.timeScale == 0)
				{
					GetComponent<UICtl>().onClick_Show_pop_resume();
				}
				onResume();
				EveryplayCtl.instance.ResumeRecording();
			}
		}

		/// <summary>
		/// Ignored while no run is active. Losing focus with time running issues a pause; regaining
		/// focus with time stopped issues a resume, which shows the resume popup.
		/// </summary>
		void OnApplicationFocus(bool focusStatus)
		{
			if (!isBeginPlay)
			{
				return;
			}
			if (focusStatus)
			{
				if (Time.timeScale == 0)
				{
					onClicktype_gameState(Clicktype_gameState.resume);
				}
			}
			else
			{
				if (Time.timeScale == 1)
				{
					onClicktype_gameState(Clicktype_gameState.pause);
				}
			}
		}

		/// <summary>
		/// Submits the run's score to the leaderboard, resets the level data and the run, then
		/// plays the exit clip backwards from its end to return to the pre-battle screen.
		/// </summary>
		private void ongoHome()
		{
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(Options.Leaderboard_Android, dataCtl.get_ScorePoint_tem());
			service.levelData.onLevelReset();
			reset();
			animator_UI.SetFloat("warbefore_endspeed", -1);
			animator_UI.Play("warbefore_end", 0, 1);
		}

		public void Animator_Complete_warbegin_replay()
		{
			playerCtl.onWarBegin();
			playerTriggerSound.ui_doorShut.Play();
			overLand.onBeginGame();
		}

		/// <summary>
		/// The camera is stopped here, but onResume does not restart it.
		/// </summary>
		private void onPause()
		{
			cameraCtl.onMoveStop();
			UI_Use_Prop_Shield_2001.isPasue = true;
			UI_Use_Prop_freeze_2011.isPasue = true;
			UI_Use_Prop_ScorePoint_2021.isPasue = true;
			UI_Use_Prop_Magnet_2031.isPasue = true;
			UI_Use_Prop_scorebooster_2041.isPasue = true;
		}
		private void onResume()
		{
			UI_Use_Prop_Shield_2001.isPasue = false;
			UI_Use_Prop_freeze_2011.isPasue = false;
			UI_Use_Prop_ScorePoint_2021.isPasue = false;
			UI_Use_Prop_Magnet_2031.isPasue = false;
			UI_Use_Prop_scorebooster_2041.isPasue = false;
		}

		/// <summary>
		/// The first level always uses Prop_wall.firstwall; later levels take the texture that
		/// Prop_wall.getTexture outputs.
		/// </summary>
		public Texture getTexture_wall()
		{
			Texture texture;
			if (service.levelData.isFirstLevel())
			{
				texture = GetComponent<Prop_wall>().firstwall;
			}
			else
			{
				GetComponent<Prop_wall>().getTexture(out texture);
			}
			return texture;
		}

		/// <summary>
		/// The stored item level is decrypted and used as a string key into the item's "levels"
		/// table. A JObject indexer returns null for a missing key; in that case the key equal to
		/// the entry count is used, which is the last level when keys run 1..N. The character's
		/// percentage bonus then scales the value with truncation, so value 10 with bonus 20 gives
		/// (int)(10*1.2)=12.
		/// </summary>
		public int getPropUseValue(string iditem)
		{
			JToken token = service.item[iditem]["levels"][Encrypt.onDecrypt(service.equipuserdata[iditem]["level"].ToString()).ToString()];
			if (token != null)
			{
				tempPropUseValue = (int)token["value"];
			}
			else
			{
				//默认最高级
				JToken tokens = Service.instance.item[iditem]["levels"];
				tempPropUseValue = int.Parse(tokens[((JObject)tokens).Count.ToString()]["value"].ToString());
			}
			//加上角色加成
			string iditem_character = dataCtl.getIditem_currentCharacter();
			//增加角色属性属性加成
			if (service.item[iditem_character]["propertys"][iditem] != null)
			{
				return (int)(tempPropUseValue * (1 + (float)service.item[iditem_character]["propertys"][iditem] / 100f));
			}
			return tempPropUseValue;
		}

		/// <summary>
		/// Returns the current character's percentage bonus for the item as a fraction, so 25 gives
		/// 0.25. It returns 0 when the character has no entry for the item.
		/// </summary>
		public float getPropUseValue_level(string iditem)
		{
			string iditem_character = dataCtl.getIditem_currentCharacter();
			if (service.item[iditem_character]["propertys"][iditem] != null)
			{
				return (float)service.item[iditem_character]["propertys"][iditem] / 100f;
			}
			return 0;
		}

		/// <summary>
		/// While the end-of-freeze flashing runs, its animated colour replaces the fixed freeze
		/// colour.
		/// </summary>
		private Color32 freeze_color
		{
			get
			{
				if (animationColorCtl_freezeend.isStart)
				{
					return animationColorCtl_freezeend.currentColor;
				}
				return _freeze_color;
			}
		}
		/// <summary>
		/// Setting true starts the freeze bar for item "2011" with callbackComplete_freezeend and
		/// starts the flashing coroutine. Setting false only clears the flag and raises the event,
		/// so the callback's own false assignment starts nothing new.
		/// </summary>
		public bool isfreeze
		{
			set
			{
				_isfreeze = value;
				EventManager.TriggerEvent(LevelEvent.CanActionCHANGE);
				if (value)
				{
					UI_Use_Prop_freeze_2011.onBeign("2011", 0, callbackComplete_freezeend, true, true);
					StartCoroutine(freezeEffect(UI_Use_Prop_freeze_2011.PropUseVallue));
				}
			}
		}

		public bool getIsFreeze()
		{
			return _isfreeze;
		}

		/// <summary>
		/// Points the level animator at the freeze colour, then polls the freeze bar's remaining
		/// subtime each frame and starts the flashing once it is 2 or less.
		/// </summary>
		private IEnumerator freezeEffect(int time)
		{
			_animationColorCtl.endColor = _freeze_color;

			//时间剩下两秒时，开始闪亮
			int endtime = 2;
			while (UI_Use_Prop_freeze_2011.subtime > endtime)
			{
				yield return null;
			}
			animationColorCtl_freezeend.onStart();
		}

		/// <summary>
		/// Runs when the freeze bar completes. It stops the flashing, points the level animator
		/// back at the current level's colour, and clears the freeze flag.
		/// </summary>
		private void callbackComplete_freezeend()
		{
			animationColorCtl_freezeend.onStop();
			_animationColorCtl.endColor = dict_level_maincolor[currentLevel_name];
			isfreeze = false;
		}

		/// <summary>
		/// Enables the effect now and gives the bar a disable callback. onMagnet_dis tests
		/// playerCtl because reset's Destroy(player) leaves it comparing false in Unity.
		/// </summary>
		public void onMagnet()
		{
			playerCtl.onMagnet_en();
			UI_Use_Prop_Magnet_2031.onBeign("2031", 0, onMagnet_dis, true, true);
		}
		private void onMagnet_dis()
		{
			if (playerCtl)
				playerCtl.onMagnet_dis();
		}

		/// <summary>
		/// Same pattern as the magnet: the booster turns on now and dataCtl.onScorebooster_dis runs
		/// when the bar completes.
		/// </summary>
		public void onScorebooster()
		{
			dataCtl.onScorebooster();
			UI_Use_Prop_scorebooster_2041.onBeign("2041", 0, onScorebooster_dis, true, true);
		}
		private void onScorebooster_dis()
		{
			dataCtl.onScorebooster_dis();
		}

		/// <summary>
		/// Enemies take the freeze colour during a freeze and the enemy animator's colour
		/// otherwise.
		/// </summary>
		public Color animationColor_enemy
		{
			get
			{
				if (_isfreeze)
				{
					return freeze_color;
				}
				return _animationColorCtl_enemy.currentColor;
			}
		}

		public Color animationColor
		{
			get
			{
				return _animationColorCtl.currentColor;
			}
		}

		/// <summary>
		/// Returns the freeze colour whenever frozen. Otherwise a name that initLevel never stored
		/// throws.
		/// </summary>
		public Color getLevel_maincolor(string name)
		{
			if (!_isfreeze)
			{
				return dict_level_maincolor[name];
			}
			return freeze_color;
		}

		/// <summary>
		/// getLevel_maincolor repeats the freeze check, so this equals
		/// getLevel_maincolor(currentLevel_name).
		/// </summary>
		public Color getCurrentLevel_maincolor()
		{
			if (!_isfreeze)
			{
				return getLevel_maincolor(currentLevel_name);
			}
			return freeze_color;
		}

		public Color maincolor_org
		{
			get
			{
				return _maincolor;
			}
		}
		public Color maincolor_enemy_org
		{
			get
			{
				return _maincolor_enemy;
			}
		}
		public Color maincolor_enemy
		{
			get
			{
				if (_isfreeze)
				{
					return freeze_color;
				}
				return _maincolor_enemy;
			}
		}

		/// <summary>
		/// LEVEL_PASS advances the level data before loading. LEVEL_PASS_gochild loads a child
		/// level in the last move direction without advancing.
		/// </summary>
		private void onLevelPass()
		{
			service.levelData.onLevelPases();
			initLevel();
		}

		private void onLevelPass_gochild()
		{
			initLevel(true, playerCtl.direction_move_last);
		}

		/// <summary>
		/// Runs at each level start. It drops the previous level, gives the current one and its
		/// colour to the auto wall, then randomises coins, props and hazards. The tag searches
		/// cover every active object in the scene, and inactive ones are never found.
		/// </summary>
		private void onLevelBegin()
		{
			if (PREVLevelOb != null)
			{
				// Deactivating before Destroy keeps the old level's tagged objects out of the
				// searches below, because Destroy only takes effect at the end of the frame.
				PREVLevelOb.SetActive(false);
				Destroy(PREVLevelOb);
				PREVLevelOb = null;
			}
			level_AutoWall.onInitComplete(currentLevelOb, dict_level_maincolor[currentLevelOb.name]);
			level_AutoWall.StartAuto();
			//生成金币
			GameObject[] gameObjects_coinpoint = GameObject.FindGameObjectsWithTag("Prop_coin");
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Prop_ScorePoint");
			float coin = getPropUseValue_level("115");
			// The count is the character bonus under "115" times the coin-marker count, capped at
			// 50. For example, bonus 0.2 with 80 markers gives (int)(0.2*50)=10.
			int num_coins = (int)(coin * Mathf.Min(50, gameObjects_coinpoint.Length));
			Debug.Log(coin);
			Debug.Log("coin =" + num_coins);
			for (int i = 0; i < num_coins; i++)
			{
				// Picks can repeat, and an index whose object was destroyed earlier this frame is
				// still in the array, so fewer than num_coins distinct markers may be replaced. An
				// empty score-point array makes Range(0, 0) return 0 and the index then fails
				// whenever num_coins > 0.
				GameObject _item = gameObjects[UnityEngine.Random.Range(0, gameObjects.Length)];
				GameObject _coin = GameObject.Instantiate<GameObject>(gameobject_coin);
				_coin.name = gameobject_coin.name;
				_coin.transform.parent = _item.transform.parent;
				_coin.transform.localPosition = _item.transform.localPosition;
				Destroy(_item);
			}
			//生成道具
			GameObject[] gameObjects_props = GameObject.FindGameObjectsWithTag("player_props");
			// Each prop marker is shown with probability levelpropsRate*(1+bonus). A rate of 0.3
			// with bonus 0.5 gives 0.45, and a total of 1 or more shows every marker.
			float num_props = Options.levelpropsRate + Options.levelpropsRate * getPropUseValue_level("116");
			Debug.Log("props=" + num_props);
			foreach (GameObject g in gameObjects_props)
			{
				float temp = UnityEngine.Random.Range(0f, 1f);
				if (num_props > temp)
				{
					g.SetActive(true);
					Debug.Log(g.name);
				}
				else
				{
					g.SetActive(false);
				}
			}

			//减少长蛇触底
			GameObject[] gameObjects_longsnake = GameObject.FindGameObjectsWithTag("prop_longsnake");
			// Here the bonus is the chance of hiding: a marker's parent stays active only when the
			// roll exceeds it. Bonus 0.3 hides about 30%; bonus 0 keeps nearly all.
			num_props = getPropUseValue_level("117");
			foreach (GameObject g in gameObjects_longsnake)
			{
				float temp = UnityEngine.Random.Range(0f, 1f);
				if (num_props < temp)
				{
					g.transform.parent.gameObject.SetActive(true);
				}
				else
				{
					g.transform.parent.gameObject.SetActive(false);
				}
			}
			//减少投掷
			GameObject[] gameObjects_enemy_throw = GameObject.FindGameObjectsWithTag("prop_enemy_throw");
			// Same rule as above, but the tagged object itself is toggled rather than its parent.
			num_props = getPropUseValue_level("118");
			foreach (GameObject g in gameObjects_enemy_throw)
			{
				float temp = UnityEngine.Random.Range(0f, 1f);
				if (num_props < temp)
				{
					g.SetActive(true);
				}
				else
				{
					g.SetActive(false);
				}
			}
		}

		void Awake()
		{
			// Touching the singleton runs init for the first GameCtl found in the scene. A later
			// GameCtl finds the field already set and does nothing more.
			GameCtl gameCtl = GameCtl.instance;
		}

		/// <summary>
		/// Loads the character prefab from its item JSON resPath and parks the instance at y -10000
		/// until a level places it.
		/// </summary>
		private void initPlayer()
		{
			string iditem = dataCtl.getIditem_currentCharacter();
			JToken jToken = service.item[iditem];
			GameObject gameObject_temp = (GameObject)Resources.Load(jToken["resPath"].ToString(), typeof(GameObject));
			player = Instantiate(gameObject_temp, Vector3.zero, Quaternion.identity) as GameObject;
			player.transform.position = new Vector3(0f, -10000f);
			playerCtl = player.GetComponent<PlayerCtl>();
		}

		/// <summary>
		/// Returns 1 only when the first object found with this tag is named
		/// "prop_playerInitPos_child_1". If no such object exists, the transform access throws.
		/// </summary>
		public int getCurrentLevlechild_type()
		{
			if (GameObject.FindGameObjectWithTag("prop_playerInitPos_child").transform.name == "prop_playerInitPos_child_1")
			{
				return 1;
			}
			return 0;
		}

		public GameObject getPlayerInitPos_child()
		{
			return GameObject.FindGameObjectWithTag("prop_playerInitPos_child");
		}

		/// <summary>
		/// Returns the start marker whose root is the current level, so markers left in a previous
		/// level are skipped. Returns null if none matches.
		/// </summary>
		public GameObject getPlayerInitPos()
		{
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("prop_playerInitPos");
			foreach (GameObject g in gameObjects)
			{
				if (g.transform.root.gameObject == currentLevelOb)
				{
					return g;
				}
			}
			return null;
		}

		public GameObject getPlayerEndPos_child()
		{
			return GameObject.FindGameObjectWithTag("prop_playerEndPos_child");
		}

		/// <summary>
		/// The colour is stored before loading because onlevelloadComplete and onLevelBegin look it
		/// up by this name.
		/// </summary>
		void initLevel(bool isChild = false, Direction_move levelChild_Direction_move = Direction_move.Left)
		{
			currentLevel_name = service.levelData.getLevel_name(isChild, levelChild_Direction_move);
			dict_level_maincolor[currentLevel_name] = service.levelData.getLevel_maincolor(currentLevel_name);
			AsyncOperation result = SceneManager.LoadSceneAsync(currentLevel_name, LoadSceneMode.Additive);
			StartCoroutine(onlevelload_screen(result, currentLevel_name));
		}

		private void initAnimationColorCtl_endColor(Color color)
		{
			animationColorCtl_freezeend.endColor = color;
			_animationColorCtl.endColor = color;
			_animationColorCtl_enemy.endColor = color;
		}

		/// <summary>
		/// Waits for the Resources request to finish, then passes its asset to onlevelloadComplete,
		/// which instantiates it.
		/// </summary>
		private IEnumerator onlevelload(ResourceRequest request, int idlevel_child = 0)
		{
			while (!request.isDone)
			{
				yield return null;
			}
			onlevelloadComplete((GameObject)request.asset);
		}

		/// <summary>
		/// Each frame the scene load progress is passed to playerCtl. Once the load is done, the
		/// scene's first root object is taken as the level and the scene is merged into the active
		/// one. During play, a cue sound and a 0.5 s wait come before placement.
		/// </summary>
		private IEnumerator onlevelload_screen(AsyncOperation _AsyncOperation, string screenName)
		{
			while (!_AsyncOperation.isDone)
			{
				playerCtl.onChangeCurrentMovespeed(_AsyncOperation.progress);
				yield return null;
			}


			UnityEngine.SceneManagement.Scene screen = SceneManager.GetSceneByName(screenName);
			GameObject levelob = screen.GetRootGameObjects()[0];
			SceneManager.MergeScenes(screen, SceneManager.GetActiveScene());

			if (isBeginPlay)
			{
				playerTriggerSound.onPlaySound("levelToNext_pre");
				yield return new WaitForSeconds(0.5f);
			}
			onlevelloadComplete(levelob, false);

		}

		/// <summary>
		/// Each frame the effect sits 960 units above the camera and takes the wall's current
		/// colour at half alpha. This lasts while the player moves between levels, then the effect
		/// is destroyed.
		/// </summary>
		public IEnumerator onStart_Particle_levepass()
		{
			GameObject _particle_levepass = Instantiate(Particle_levepass);
			ParticleSystem par = _particle_levepass.transform.GetChild(0).GetComponent<ParticleSystem>();
			while (playerCtl.isLevelNextMoveing)
			{
				par.startColor = new Color(level_AutoWall.currentLevel_maincolor.r, level_AutoWall.currentLevel_maincolor.g, level_AutoWall.currentLevel_maincolor.b, 0.5f);
				_particle_levepass.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + 960);
				yield return null;
			}
			GameObject.Destroy(_particle_levepass);
		}

		/// <summary>
		/// Unlike the previous effect, the tint is set once at quarter alpha, and the effect
		/// follows the camera while isAutoMove_v holds.
		/// </summary>
		public IEnumerator onStart_Particle_levepass_child_AutoMove_v()
		{
			GameObject _particle_levepass = Instantiate(Particle_levepass_child);
			ParticleSystem par = _particle_levepass.transform.GetChild(0).GetComponent<ParticleSystem>();
			par.startColor = new Color(level_AutoWall.currentLevel_maincolor.r, level_AutoWall.currentLevel_maincolor.g, level_AutoWall.currentLevel_maincolor.b, 0.25f);

			while (playerCtl.isAutoMove_v)
			{
				_particle_levepass.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + 960);
				yield return null;
			}
			GameObject.Destroy(_particle_levepass);
		}

		/// <summary>
		/// Unless frozen, the animators retarget to the new level colour. The old current level
		/// becomes PREVLevelOb, and the new object's name must be a dictionary key. Before play,
		/// the level is put at x 0, shifted down by the start marker's y plus half a tile, and
		/// INITCOMPLETE fires with Top.
		/// </summary>
		private void onlevelloadComplete(GameObject asset, bool isInstantiate = true)
		{
			if (!_isfreeze)
			{
				initAnimationColorCtl_endColor(dict_level_maincolor[currentLevel_name]);
			}
			playerCtl.onLevelLoadComplete();
			PREVLevelOb = currentLevelOb;
			GameObject _levelOb;
			if (isInstantiate)
			{
				_levelOb = Instantiate(asset);
				_levelOb.name = asset.name;
			}
			else
			{
				_levelOb = asset;
				_levelOb.SetActive(true);
				level_AutoWall.onWall_changeTexture(_levelOb);
			}
			Color endColor = dict_level_maincolor[_levelOb.name];
			Color startColor = PREVLevelOb != null ? dict_level_maincolor[PREVLevelOb.name] : endColor;
			currentLevelOb = _levelOb;
			// During play the level goes 70 tiles beyond the player in the last move direction,
			// and nextlevelDownAdddis marks 80% of that gap. With TileSize 32, moving Right from x
			// 100 gives lenth 2240, a level at x 2340 and a mark at 1892. Top and Org keep the
			// previous level's x.
			if (isBeginPlay)
			{
				Direction_move Direction_NextLevel = playerCtl.direction_move_last;
				int lenth = Options.TileSize*70;
				float nextlevelposrate = 0.8f;
				int y = Mathf.RoundToInt(player.transform.position.y);
				int x = Mathf.RoundToInt(player.transform.position.x);
				int nextlevelDownAdddis=0;
				switch (Direction_NextLevel)
				{
				case Direction_move.Left:
					GameObject gameObject_child = getPlayerInitPos_child();
					_levelOb.transform.position = new Vector3(x - lenth - _levelOb.GetComponent<TiledMap>().MapWidthInPixels, y - gameObject_child.transform.position.y-Options.TileSize/2);
					nextlevelDownAdddis = x - (int)(lenth * nextlevelposrate);
					break;
				case Direction_move.Right:
					gameObject_child = getPlayerInitPos_child();
					_levelOb.transform.position = new Vector3(lenth + x, y - gameObject_child.transform.position.y - Options.TileSize / 2);
					nextlevelDownAdddis = (int)(lenth * nextlevelposrate)+ x;
					break;
				case Direction_move.Top:
					_levelOb.transform.position = new Vector3(PREVLevelOb.transform.position.x, lenth + y + _levelOb.GetComponent<TiledMap>().MapHeightInPixels);
					nextlevelDownAdddis = (int)(lenth * nextlevelposrate) + y;
					break;
				case Direction_move.Org:
					_levelOb.transform.position = new Vector3(PREVLevelOb.transform.position.x, y - lenth);
					nextlevelDownAdddis = y - (int)(lenth * nextlevelposrate);
					break;
				}
				// The callback starts the transition coroutine. The direction handed to the auto
				// wall is the reverse of the last move: Left swaps with Right, and Top with Org.
				Action callback = () =>
				{
					StartCoroutine(onGoNextLevel(Direction_NextLevel, nextlevelDownAdddis, startColor, endColor, Direction_NextLevel));
				};
				Direction_move tempdirection_move = Direction_move.Left;
				if (playerCtl.direction_move_last == Direction_move.Left)
				{
					tempdirection_move = Direction_move.Right;
				}
				else if (playerCtl.direction_move_last == Direction_move.Right)
				{
					tempdirection_move = Direction_move.Left;
				}
				else if (playerCtl.direction_move_last == Direction_move.Top)
				{
					tempdirection_move = Direction_move.Org;
				}
				else if (playerCtl.direction_move_last == Direction_move.Org)
				{
					tempdirection_move = Direction_move.Top;
				}
				level_AutoWall.onManualAddPos(currentLevelOb, tempdirection_move, nextlevelDownAdddis, endColor, endColor, callback);
			}
			else
			{
				GameObject playerInitPos = getPlayerInitPos();
				Debug.Log(playerInitPos.transform.position);
				_levelOb.transform.position = new Vector3(0, -playerInitPos.transform.position.y - Options.TileSize / 2);
				initComplete(Direction_move.Top);
			}
		}


		/// <summary>
		/// The target is pulled back toward the player by 4 tiles sideways, 9 for Top and 10 for
		/// Org. Each frame the colour is lerped from start to end by 1-|dis|/maxdis, and the loop
		/// ends once dis is at most half a tile, including overshoot. For example, Right to 1892
		/// with TileSize 32 gives target 1764; from x 100, maxdis is 1664, and at x 932 the blend
		/// is 0.5.
		/// </summary>
		private IEnumerator onGoNextLevel(Direction_move direction_move, int tgt, Color starcolor, Color endcolor, Direction_move Direction_NextLevel)
		{
			float maxdis = 0;
			switch (direction_move)
			{
			case Direction_move.Left:
				tgt = tgt + 4 * Options.TileSize;
				maxdis = Mathf.Abs(tgt - player.transform.position.x);
				break;
			case Direction_move.Right:
				tgt = tgt - 4 * Options.TileSize;
				maxdis = Mathf.Abs(tgt - player.transform.position.x);
				break;
			case Direction_move.Top:
				tgt = tgt - 9 * Options.TileSize;
				maxdis = Mathf.Abs(tgt - player.transform.position.y);
				break;
			case Direction_move.Org:
				tgt = tgt + 10 * Options.TileSize;
				maxdis = Mathf.Abs(tgt - player.transform.position.y);
				break;
			}
			float dis = 10000000;
			while (dis > Options.TileSize/2)
			{
				if (direction_move == Direction_move.Left)
				{
					dis = (int)player.transform.position.x - tgt;
				}
				else if (direction_move == Direction_move.Right)
				{
					dis = tgt - (int)player.transform.position.x;
				}
				else if (direction_move == Direction_move.Org)
				{
					dis = (int)player.transform.position.y - tgt;
				}
				else if (direction_move == Direction_move.Top)
				{
					dis = tgt - (int)player.transform.position.y;
				}
				level_AutoWall.currentLevel_maincolor = Color.Lerp(starcolor, endcolor, 1 - Mathf.Abs(dis) / maxdis);
				yield return null;
			}
			// INITCOMPLETE fires first; the cue sound plays and the auto wall stops only after the
			// frame ends.
			initComplete(Direction_NextLevel);
			//播放进入下一关音效
			yield return new WaitForEndOfFrame();
			playerTriggerSound.onPlaySound("levelToNext_next");

			level_AutoWall.StopAuto();
		}

		private void initComplete(Direction_move Direction_NextLevel)
		{
			textLevelName.text = currentLevel_name;
			EventManager.TriggerEvent_1(LevelEvent.INITCOMPLETE, Direction_NextLevel);
		}

		public void onScreenLightEffect(string text, Color startColor)
		{
			screenLightEffectCtl.onLight(text, startColor);
		}

		/// <summary>
		/// Plays the AudioSource on this object, if it has one.
		/// </summary>
		public void onPlaySound(Transform transform)
		{
			AudioSource audioSource = GetComponent<AudioSource>();
			if (audioSource)
			{
				audioSource.Play();
			}
		}

		public void onPop_relife()
		{
			pop_relife.onShowPop(false);
		}

		public void onScorePoint_add()
		{
			GetComponent<UIPlayerLevel>().onScorePoint_add();
		}

		public bool isTutorial
		{
			get
			{
				return _isTutorial;
			}
		}

		/// <summary>
		/// The tutorial runs when onClick_play asked for it or when toggle "23" is still on.
		/// Starting it turns the toggle off and saves, so the toggle path triggers it only once.
		/// </summary>
		void initTutorial()
		{
			if (!_isTutorial)
			{
				_isTutorial = ItemDataCtl.instance.getIsToggle("23");
			}
			if (_isTutorial)
			{
				pop_Tutorial.onBegin();
				ItemDataCtl.instance.onToggle("23", false);
				service.saveuseritemdata();
			}
		}

		public void onPlayerMoving_Tutorial(Action callbackTutorialComplete)
		{
			pop_Tutorial.onSteping();
			StartCoroutine(on_PlayerMoveComplete_Tutorial(callbackTutorialComplete));
		}

		/// <summary>
		/// Waits in fixed steps until the player stops moving, then the popup decides whether the
		/// tutorial continues. The callback runs only when it reports the tutorial finished.
		/// </summary>
		IEnumerator on_PlayerMoveComplete_Tutorial(Action callbackTutorialComplete)
		{
			while (playerCtl.isMoving)
			{
				yield return new WaitForFixedUpdate();
			}
			pop_Tutorial.onStepComplete(out _isTutorial);
			if (!_isTutorial)
			{
				callbackTutorialComplete();
			}
		}

		/// <summary>
		/// Same step completion as after a move, but immediate, with no wait for movement.
		/// </summary>
		public void DoubleTapComplete_Tutorial(Action callbackTutorialComplete)
		{
			pop_Tutorial.onSteping();
			pop_Tutorial.onStepComplete(out _isTutorial);
			if (!_isTutorial)
			{
				callbackTutorialComplete();
			}
		}

		/// <summary>
		/// Returns true only during the tutorial, and only when the direction matches the popup's
		/// required one or that requirement is ANY.
		/// </summary>
		public bool getLimitDirection_move_Tutorial(Direction_move direction_move)
		{
			if (_isTutorial)
				if (pop_Tutorial.Direction_move_Tutorial == direction_move || pop_Tutorial.Direction_move_Tutorial == Direction_move.ANY)
				{
					return true;
				}
			return false;
		}

		/// <summary>
		/// Passes the popup's double-tap flag through whether or not a tutorial is running.
		/// </summary>
		public bool getLimitDoubleTap_Tutorial()
		{
			return pop_Tutorial.isLimitDoubleTap;
		}
	}
}
