/*
 * Plays the game through Program.Execute commands such as swipe, wait, tap, doubletap and focus,
 * on top of RunTestBase's boot with its own data folder. It checks tile positions through At,
 * along with scores, item counts, popups and time scale. RunTests covers the level order, the
 * slide's stopping point, scoring and level change, death and revives, pause, power-ups, player
 * level, recording, score submission and the tutorial. PropLayoutTests starts each test in play
 * after one slide with the level's power-ups hidden. It builds single props on the current level
 * inside EngineHost.Build, then places the player with Stand.
 */
using System;
using System.Linq;
using Example;
using TORVARIO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RunTests : RunTestBase
{
	[Fact]
	public void LevelOrder_StagesZeroAndOneOneLevelEach_StageTwoShuffledWithoutRepeats_ThenWrapping()
	{
		// LevelData is used on its own, with no game running.
		var order = new LevelData();
		order.onLevelReset();
		Assert.StartsWith("level_0_", order.getLevel_name());
		order.onLevelPases();
		Assert.StartsWith("level_1_", order.getLevel_name());
		var stageTwo = new System.Collections.Generic.List<string>();
		// Twenty-four more calls fill stage two; 24 distinct names mean no repeats, and the next
		// call wraps back to the first of them.
		for (int i = 0; i < 24; i++)
		{
			order.onLevelPases();
			stageTwo.Add(order.getLevel_name());
		}
		Assert.All(stageTwo, n => Assert.StartsWith("level_2_", n));
		Assert.Equal(24, new System.Collections.Generic.HashSet<string>(stageTwo).Count);
		order.onLevelPases();
		Assert.Equal(stageTwo[0], order.getLevel_name());
	}

	[Fact]
	public void SlideStopsHalfATileBeforeTheWall()
	{
		// A 96-wide box centred at (1000, -9000) has faces at x 952 and 1048 and at y -9048 and
		// -8952.
		var wall = new GameObject("wall");
		wall.transform.position = new Vector3(1000, -9000);
		wall.AddComponent<BoxCollider2D>().size = new Vector2(96, 96);
		int mask = 1 << LayerMask.NameToLayer("layer_wall");
		wall.layer = LayerMask.NameToLayer("layer_wall");
		RaycastHit2D hit;
		// A slide stops half a tile (48) short of the face it meets: moving right from x 0, it
		// stops at 952 - 48 = 904. Top moves up from below; Org moves down from above.
		Assert.Equal(new Vector2(952 - 48, -9000), PlayerCtl.getMoveTgt(Direction_move.Right, new Vector2(0, -9000), mask, out hit));
		Assert.Equal(new Vector2(1048 + 48, -9000), PlayerCtl.getMoveTgt(Direction_move.Left, new Vector2(2000, -9000), mask, out hit));
		Assert.Equal(new Vector2(1000, -9048 - 48), PlayerCtl.getMoveTgt(Direction_move.Top, new Vector2(1000, -10000), mask, out hit));
		Assert.Equal(new Vector2(1000, -8952 + 48), PlayerCtl.getMoveTgt(Direction_move.Org, new Vector2(1000, -8000), mask, out hit));
		// hit comes from the last call, the slide down onto the top face.
		Assert.Same(wall, hit.collider.gameObject);
	}

	[Fact]
	public void SwipesSlideToWalls_ADoorScoresTwo_TheExitLoadsTheNextLevel()
	{
		Play();
		string first = Game.currentLevelOb.name;
		Assert.StartsWith("level_0_", first);
		// The run starts at tile (7, 1); the first slide up reaches (7, 9) with a score of 20.
		Assert.Equal(At(7, 1), PlayerPos);
		Do("swipe up", "wait 1");
		// Hidden after the first slide, so a power-up the level happened to roll cannot change
		// later counts or scores.
		Props(false);
		Assert.Equal(At(7, 9), PlayerPos);
		Assert.Equal(20, Score);
		Do("swipe left", "wait 1");
		Assert.Equal(At(1, 9), PlayerPos);
		Assert.Equal(1, Count("101"));
		int before = Score;
		Do("swipe up", "wait 1");
		Assert.Equal(At(1, 18), PlayerPos);
		Assert.Null(Level.FindChild("Prop_door"));
		// The door is gone, and the score rises by 2 × 10 + 10 = 30 with no change to the coins.
		Assert.Equal(before + 2 * 10 + 10, Score);
		Assert.Equal(1, Count("101"));
		Do("swipe right", "wait 1", "swipe up", "wait 1");
		// The exit starts a level change. After 5 s the next level is a level_1_ one, the HUD
		// shows its name, the player stands at (8, 9) and the first level object is destroyed.
		Assert.True(Player.isLevelNextMoveing);
		Do("wait 5");
		Assert.StartsWith("level_1_", Game.currentLevelOb.name);
		Assert.Equal(Game.currentLevelOb.name, TextOf("UI/HUD/levelName"));
		Assert.False(Player.isLevelNextMoveing);
		Assert.Equal(At(8, 9), PlayerPos);
		Assert.Null(GameObject.Find(first));
		// The wall strips grown toward the previous level hold no tile twice.
		Transform strip = Level.FindChild("autowall_BL");
		// The number of distinct heights equals the number of children, so no height repeats.
		Assert.Equal(strip.childCount, strip.Cast<Transform>().Select(t => t.position.y).Distinct().Count());
	}

	[Fact]
	public void AKillIsIgnoredDuringALevelChange()
	{
		Play();
		Do("swipe up", "wait 1");
		Props(false);
		// The last wait of 0.5 s ends while the level change is still running, so the kill arrives
		// during it.
		Do("swipe left", "wait 1", "swipe up", "wait 1", "swipe right", "wait 1", "swipe up", "wait 0.5");
		Assert.True(Player.isLevelNextMoveing);
		// The kill is ignored: isKill stays false and play goes on.
		Player.onKill(PlayerRelifeType.backPrevPos);
		Assert.False(Player.isKill);
		Assert.True(Game.isBeginPlay);
	}

	[Fact]
	public void AHazardKills_ReviveByAdThenCoins_ReplayAndHome()
	{
		Play();
		DieOnHazard();
		Assert.True(Player.isKill);
		Assert.True(Shown("UI/popwindow/pop_relife"));
		Assert.True(Build.Find("UI/popwindow/pop_relife/content/ads").GetComponent<Button>().interactable);
		// A finished ad revives the player at (7, 9), where the fatal slide began.
		Do("click UI/popwindow/pop_relife/content/ads", "wait 2");
		Assert.False(Shown("UI/popwindow/pop_relife"));
		Assert.False(Player.isKill);
		Assert.Equal(At(7, 9), PlayerPos);

		Do("swipe right", "wait 3");
		// One revive used, so the next one costs 1000. With no coins the click leaves the player
		// dead and opens the coin panel.
		Assert.Equal("1000", TextOf("UI/popwindow/pop_relife/content/relife/value"));
		Do("click UI/popwindow/pop_relife/content/relife", "wait 1");
		Assert.True(Player.isKill);
		Assert.True(Shown("UI/popwindow/pop_shop/pop_resources"));
		Give("101", 1000);
		// With exactly 1000 given, the revive takes all of it.
		Do("click UI/popwindow/pop_relife/content/relife", "wait 2");
		Assert.Equal(0, Count("101"));
		Assert.False(Player.isKill);

		// Replay starts again at (7, 1) and gives back all 3 revives.
		Do("swipe right", "wait 3", "click UI/popwindow/pop_relife/content/replay", "wait 3");
		Assert.False(Player.isKill);
		Assert.Equal(At(7, 1), PlayerPos);
		Assert.Equal(3, Game.pop_relife.sublifenum);

		DieOnHazard();
		// Home destroys the player and shows the menu's play button.
		Do("click UI/popwindow/pop_relife/content/home", "wait 2");
		Assert.True(Game.player == null);
		Assert.True(Shown("UI/Menu/play"));
	}

	[Fact]
	public void RevivePricesAreChargedInOrder_GameOverAfterTheLast()
	{
		Play();
		// 3300 is 300 + 1000 + 2000, exactly the three paid revives.
		Give("101", 3300);
		DieOnHazard();
		// A failed ad disables its button and leaves the revive for coins open.
		Advertisement.TestShowResult = ShowResult.Failed;
		try { Do("click UI/popwindow/pop_relife/content/ads", "wait 1"); }
		finally { Advertisement.TestShowResult = ShowResult.Finished; }
		Assert.False(Build.Find("UI/popwindow/pop_relife/content/ads").GetComponent<Button>().interactable);
		// Each pass checks the price shown, pays it, revives, and dies again with the right swipe.
		foreach (int price in new[] { 300, 1000, 2000 })
		{
			Assert.Equal(price.ToString(), TextOf("UI/popwindow/pop_relife/content/relife/value"));
			int coins = Count("101");
			Do("click UI/popwindow/pop_relife/content/relife", "wait 2");
			Assert.Equal(coins - price, Count("101"));
			Assert.False(Player.isKill);
			Do("swipe right", "wait 3");
		}
		// After three paid revives none are left. The death from the last pass leads back to the
		// menu within 2 s, without another revive.
		Assert.Equal(0, Game.pop_relife.sublifenum);
		Do("wait 2");
		Assert.True(Game.player == null);
		Assert.True(Shown("UI/Menu/play"));
	}

	[Fact]
	public void PauseStopsTime_ResumeCountsDown_ReplayAndHomeFromPause_FocusOffPauses()
	{
		Play();
		Do("swipe up", "wait 1", "click UI/HUD/pause", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		// Pausing stops time and also marks the freeze power-up as paused.
		Assert.True(Game.UI_Use_Prop_freeze_2011.isPasue);
		Vector2 pos = PlayerPos;
		Do("wait 2", "click UI/popwindow/pop_pause/resume", "wait 0.5");
		Assert.True(Shown("UI/popwindow/pop_resume"));
		Assert.Equal(0f, Time.timeScale);
		// While the resume popup is up, time stays stopped and the player does not move.
		Assert.Equal(pos, PlayerPos);
		// The count shows 3, 2 and 1 once each; within 2 s of its end the popup is closed and time runs.
		var counted = new System.Collections.Generic.List<string>();
		string last = null;
		// Sixteen samples 0.25 s apart cover 4 s. The count records each change of the text and
		// skips blanks, so each number must appear exactly once, in order.
		for (int i = 0; i < 16; i++, Do("wait 0.25"))
		{
			string n = TextOf("UI/popwindow/pop_resume/number");
			if (n != last && n != "") counted.Add(n);
			last = n;
		}
		Assert.Equal(new[] { "3", "2", "1" }, counted);
		Assert.False(Shown("UI/popwindow/pop_resume"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.UI_Use_Prop_freeze_2011.isPasue);

		// Losing focus stops time; after focus returns and 7 s pass, time runs again.
		Do("focus off", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Do("focus on", "wait 7");
		Assert.Equal(1f, Time.timeScale);

		// Replay from pause puts time back to 1 and the player at the start tile; home from pause
		// does the same for time and returns to the menu.
		Do("swipe left", "wait 1", "click UI/HUD/pause", "wait 1", "click UI/popwindow/pop_pause/replay", "wait 3");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(At(7, 1), PlayerPos);
		Do("click UI/HUD/pause", "wait 1", "click UI/popwindow/pop_pause/home", "wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.player == null);
		Assert.True(Shown("UI/Menu/play"));
	}

	[Fact]
	public void ShieldAbsorbsAKill_ReminderWithNone_FreezeMagnetAndBoosterRunOut()
	{
		Play();
		Give("2001", 1);
		// A double tap uses the one shield: it shows on the player and the count drops to 0.
		Do("swipe up", "wait 1", "doubletap");
		Assert.True(Player.shieldOb.activeSelf);
		Assert.True(Game.UI_Use_Prop_Shield_2001.isBegin);
		Assert.Equal(0, Count("2001"));
		// The hazard hit is absorbed. The player stays at (7, 9) with no revive panel, and the
		// shield is used up.
		Do("swipe right", "wait 2");
		Assert.False(Player.isKill);
		Assert.False(Player.shieldOb.activeSelf);
		Assert.False(Shown("UI/popwindow/pop_relife"));
		Assert.Equal(At(7, 9), PlayerPos);

		// With no shields left, a double tap shows the HUD reminder and starts nothing.
		Do("doubletap");
		Assert.True(Shown("UI/HUD/props/shield"));
		Assert.False(Game.UI_Use_Prop_Shield_2001.isBegin);
		Assert.False(Player.shieldOb.activeSelf);

		// With the power-ups shown, the path collects 2 coins, freeze, magnet and the booster,
		// which raises item 113 while it runs.
		Props(true);
		int add = Count("113"), coins = Count("101");
		Do("swipe left", "wait 1", "swipe up", "wait 1");
		Assert.Equal(coins + 2, Count("101"));
		Assert.True(Game.getIsFreeze());
		Assert.True(Player.magnetCollider.enabled);
		Assert.True(Count("113") > add);
		Assert.True(Shown("UI/HUD/props/freeze") && Shown("UI/HUD/props/magnet") && Shown("UI/HUD/props/scorebooster"));
		// Freeze time keeps counting down while the player moves.
		float subtime = Game.UI_Use_Prop_freeze_2011.subtime;
		Do("swipe right", "wait 1");
		Assert.True(Game.UI_Use_Prop_freeze_2011.subtime < subtime);
		// The slide ends at (8, 18) without starting a level change.
		Assert.Equal(At(8, 18), PlayerPos);
		Assert.False(Player.isLevelNextMoveing);
		// After 10 s all three power-ups have run out and item 113 is back where it was.
		Do("wait 10");
		Assert.False(Game.getIsFreeze());
		Assert.False(Player.magnetCollider.enabled);
		Assert.Equal(add, Count("113"));
		Assert.False(Shown("UI/HUD/props/freeze") || Shown("UI/HUD/props/magnet") || Shown("UI/HUD/props/scorebooster"));
	}

	[Fact]
	public void HomeAfterARunFillsTheLevelBar_ThenALevelUpPanel()
	{
		Image bar = Build.Find("UI/Menu/playerLevel/progressbar").GetComponent<Image>();
		Play();
		Game.dataCtl.Add_ScorePoint_tem(150);
		Do("click UI/HUD/pause", "wait 1", "click UI/popwindow/pop_pause/home", "wait 3");
		// The 150 run points show as 1500 level points, half of the 3000 needed at level 1.
		Assert.Equal(0.5f, bar.fillAmount, 3);
		Assert.Equal("1500", TextOf("UI/Menu/playerLevel/scoreGroup/score"));
		Assert.Equal(1, Count("11"));

		Do("click UI/Menu/play", "wait 3");
		Game.dataCtl.Add_ScorePoint_tem(150);
		Do("click UI/HUD/pause", "wait 1", "click UI/popwindow/pop_pause/home", "wait 3");
		// A second 1500 reaches 3000: the level rises to 2 and the level-up popup shows on return
		// home.
		Assert.Equal(2, Count("11"));
		Assert.True(Shown("UI/popwindow/pop_playerUpdate"));
	}

	[Fact]
	public void ARunIsRecordedWhenRecordingIsOn()
	{
		// Recording (toggle 31) is on in a new save, so Play starts it.
		Assert.True(ItemDataCtl.instance.getIsToggle("31"));
		Play();
		Assert.Contains("Everyplay.StartRecording", output.ToString());
		Assert.True(Everyplay.IsRecording);
		Do("swipe up", "wait 1", "click UI/HUD/pause", "wait 1");
		Assert.True(Everyplay.IsPaused);
		// Going home stops recording, and the share popup's Everyplay button is then interactable.
		Do("click UI/popwindow/pop_pause/home", "wait 3", "click UI/Menu/share", "wait 1");
		Assert.Contains("Everyplay.StopRecording", output.ToString());
		Assert.False(Everyplay.IsRecording);
		Assert.True(Build.Find("UI/popwindow/pop_share/everyplay").GetComponent<Button>().interactable);
	}

	[Fact]
	public void HomeSubmitsTheScore()
	{
		Play();
		Do("swipe up", "wait 1", "click UI/HUD/pause", "wait 1", "click UI/popwindow/pop_pause/home", "wait 2");
		// The ':' after 20 keeps a larger score beginning with 20 from matching.
		Assert.Contains("GooglePlayManager.SubmitScoreById " + Options.Leaderboard_Android + " 20:", output.ToString());
	}

	[Fact]
	public void TheTutorialAcceptsOnlyTheShownMove_ThenPlaysOn()
	{
		Play(tutorial: true);
		Assert.True(Game.isTutorial);
		// In the tutorial a move other than the one shown is refused, and the player stays at (7,
		// 1).
		Do("swipe left", "wait 1");
		Assert.Equal(At(7, 1), PlayerPos);
		Do("swipe up", "wait 1.5", "swipe right", "wait 1");
		// The player is at (7, 9) after the up slide, so the right swipe moved nothing.
		Assert.Equal(At(7, 9), PlayerPos);
		Props(false);
		foreach (string move in new[] { "left", "up", "right", "left", "down", "right" }) Do("swipe " + move, "wait 1.5");
		// The six moves shown lead to (14, 1); an up swipe there is refused until the double tap
		// ends the tutorial.
		Assert.Equal(At(14, 1), PlayerPos);
		Do("swipe up", "wait 1");
		Assert.Equal(At(14, 1), PlayerPos);
		Do("doubletap", "wait 1");
		Assert.False(Game.isTutorial);
		Assert.True(Game.isBeginPlay);
		Do("swipe up", "wait 1.5");
		// After the tutorial, the same up swipe slides all the way to (14, 18).
		Assert.Equal(At(14, 18), PlayerPos);
	}

	[Fact]
	public void GoingHomeDuringTheTutorialLeavesNoTouchHandlerOnThePlayer()
	{
		Play(tutorial: true);
		Do("click UI/HUD/pause", "wait 1", "click UI/popwindow/pop_pause/home", "wait 3");
		Assert.True(Game.player == null);
		// Input sent after the player is gone must print no exception.
		Assert.DoesNotContain("Exception", Run("swipe up", "wait 1", "doubletap", "wait 1"));
	}
}

/// <summary>The props the placeholder level leaves out, each in a small layout of its own built into the
/// current level's empty rows (11 to 17) once play has begun.</summary>
public class PropLayoutTests : RunTestBase
{
	public PropLayoutTests()
	{
		// Every prop test begins in play at (7, 9) after one slide, with the level's own power-ups
		// hidden.
		Play();
		Do("swipe up", "wait 1");
		Props(false);
	}

	/// <summary>
	/// The tile is placed at Levels.Cell with its 96 box offset by half a tile. The bird below is
	/// placed at Levels.Centre with no offset. Props are triggers unless trigger is false.
	/// </summary>
	static GameObject Tile(string name, int column, int row, string layer = null, bool trigger = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(Level);
		go.transform.localPosition = Levels.Cell(column, row);
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(96, 96);
		box.offset = new Vector2(48, 48);
		box.isTrigger = trigger;
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>
	/// A solid tile on layer_wall carrying Layer_wall.
	/// </summary>
	static void Wall(int column, int row) { Tile("wall", column, row, "layer_wall", false).AddComponent<Layer_wall>(); }
	/// <summary>
	/// Adds one animation state of 0.5 s.
	/// </summary>
	static Animator Anim(GameObject go, string state) { Animator a = go.AddComponent<Animator>(); a.AddState(state, 0.5f); return a; }
	/// <summary>
	/// Moves the player straight to a tile centre, with no slide.
	/// </summary>
	static void Stand(int column, int row) { Player.transform.position = At(column, row); }

	[Fact]
	public void ASpringTurnsTheSlide()
	{
		EngineHost.Build(() =>
		{
			// The wall at (14, 10) is where the turned slide stops.
			Wall(14, 10);
			GameObject spring = Tile("Prop_Spring", 14, 12);
			Anim(spring, "onspring");
			spring.AddComponent<Prop_Spring>().direction_Spring = Direction_Spring.RT;
		});
		Stand(3, 12);
		Do("swipe right", "wait 2");
		// Sliding right from (3, 12), the RT spring at (14, 12) turns the player downward (Org).
		// The player stops at (14, 11), half a tile above the wall.
		Assert.Equal(At(14, 11), PlayerPos);
		Assert.Equal(Direction_move.Org, Player.direction_move_last);
	}

	[Fact]
	public void APortalSendsThePlayerToItsPairAndTheSlideGoesOn()
	{
		EngineHost.Build(() =>
		{
			Wall(7, 12);
			// Portal a at (6, 12) and b at (3, 14) are tagged with their own names, and each
			// points to the other. The wall at (7, 12) lies just past a.
			foreach (var p in new[] { new { name = "portal_a", to = "portal_b", c = 6, r = 12 }, new { name = "portal_b", to = "portal_a", c = 3, r = 14 } })
			{
				GameObject go = Tile(p.name, p.c, p.r);
				go.tag = p.name;
				Anim(go, "portaling");
				go.AddComponent<Prop_portal>().Tag_tgt = p.to;
			}
		});
		Stand(3, 12);
		Do("swipe right", "wait 2");
		// Entering a sends the player to b, and the right slide goes on to (14, 14).
		Assert.Equal(At(14, 14), PlayerPos);
	}

	[Fact]
	public void ARollerSetOffByItsCheckFollowsThePlayerAndKills()
	{
		Prop_roller roller = null;
		EngineHost.Build(() =>
		{
			GameObject go = Tile("Prop_roller", 3, 16);
			Anim(go, "move");
			roller = go.AddComponent<Prop_roller>();
			roller.direction_move = Direction_move.Right;
			roller.Prop_bird_destoryEffect = Levels.Effect("Prop_bird_destoryEffect");
			// The check tile at (8, 12) is on the player's path and is linked to the roller at (3,
			// 16).
			Tile("Prop_roller_check", 8, 12).AddComponent<Prop_roller_check>().prop_roller = roller;
		});
		Stand(3, 12);
		Do("swipe right", "wait 1");
		Assert.Equal(At(14, 12), PlayerPos);
		// Passing the check has set the roller moving from its tile; within 3 s more it reaches
		// the player, kills and is destroyed.
		Assert.NotEqual((Vector2)Level.TransformPoint(Levels.Cell(3, 16)), (Vector2)roller.transform.position);
		Do("wait 3");
		Assert.True(Player.isKill);
		Assert.True(roller == null);
	}

	[Fact]
	public void ABirdPatrolsBetweenWallsAndKills()
	{
		GameObject bird = null;
		EngineHost.Build(() =>
		{
			// A weapon-layer tile centred on its cell, so its collider offset is zeroed.
			bird = Tile("Prop_bird", 8, 14, "layer_weapon");
			bird.transform.localPosition = Levels.Centre(8, 14);
			bird.GetComponent<BoxCollider2D>().offset = Vector2.zero;
			Anim(bird, "fly");
			Prop_bird b = bird.AddComponent<Prop_bird>();
			b.Prop_bird_destoryEffect = Levels.Effect("Prop_bird_destoryEffect");
		});
		Do("wait 0.1");
		// INITCOMPLETE is raised by hand with a direction before the bird's patrol is checked.
		EventManager.TriggerEvent_1(LevelEvent.INITCOMPLETE, Direction_move.Top);
		float x = bird.transform.position.x;
		Do("wait 1");
		Assert.True(bird.transform.position.x > x);
		// Sliding left from (12, 14) meets the bird and kills the player.
		Stand(12, 14);
		Do("swipe left", "wait 1");
		Assert.True(Player.isKill);
	}

	[Fact]
	public void ASnakeShootsAnArrowThatKills()
	{
		EngineHost.Build(() =>
		{
			// The arrow is built as an asset for the snake to spawn: a 48 trigger on layer_weapon.
			GameObject arrow = EngineHost.BuildAsset(() =>
			{
				var go = new GameObject("Prop_snakeArrow") { layer = LayerMask.NameToLayer("layer_weapon") };
				go.AddComponent<SpriteRenderer>();
				BoxCollider2D box = go.AddComponent<BoxCollider2D>();
				box.size = new Vector2(48, 48);
				box.isTrigger = true;
				go.AddComponent<Prop_snakeArrow>().prop_snakeArrowEffect = Levels.Effect("prop_snakeArrowEffect");
				return go;
			});
			GameObject snake = Tile("Prop_snake", 14, 16, "layer_wall", false);
			snake.AddComponent<Layer_wall>();
			Animator a = snake.AddComponent<Animator>();
			// A 2 s looping shoot state fires onShoot at 0.25 and onShootComplete at 0.5.
			a.AddState("shoot", 2f, true).Event(0.25f, "onShoot").Event(0.5f, "onShootComplete");
			Prop_snake s = snake.AddComponent<Prop_snake>();
			s.Prop_snakeArrow = arrow;
			// One transform serves as both the shoot point and the effect point, 48 up and 1 left
			// of the snake.
			s.shootPos = s.shootEffectPos = new GameObject("shootPos").transform;
			s.shootPos.SetParent(snake.transform);
			s.shootPos.localPosition = new Vector3(-1, 48);
			s.shootEffect = Levels.Effect("shootEffect");
			a.Play("shoot");
		});
		// Standing in row 16 with the snake, the player is killed within 4 s.
		Stand(5, 16);
		Do("wait 4");
		Assert.True(Player.isKill);
	}

	[Fact]
	public void AWallClosesBehindThePlayer()
	{
		GameObject wall = null;
		EngineHost.Build(() =>
		{
			wall = new GameObject("Prop_wallclose");
			wall.transform.SetParent(Level);
			wall.transform.localPosition = Levels.Cell(4, 13);
			BoxCollider2D box = wall.AddComponent<BoxCollider2D>();
			box.size = new Vector2(96, 96);
			box.offset = new Vector2(48, 48);
			var a = new GameObject("a");
			a.transform.SetParent(wall.transform);
			a.transform.localPosition = Vector3.zero;
			a.AddComponent<SpriteRenderer>();
			var b = new GameObject("b");
			b.transform.SetParent(a.transform);
			b.transform.localPosition = new Vector3(0, 96);
			var c = new GameObject("c");
			c.transform.SetParent(b.transform);
			// c sits back at the root's position (96 up, then 96 down), so its trigger covers the
			// tile at (4, 13).
			c.transform.localPosition = new Vector3(0, -96);
			BoxCollider2D trigger = c.AddComponent<BoxCollider2D>();
			trigger.size = new Vector2(96, 96);
			trigger.offset = new Vector2(48, 48);
			trigger.isTrigger = true;
			// The animation's event at its end calls onPlayComplete.
			c.AddComponent<Animator>().AddState("Prop_wallclose", 0.5f).Event(1f, "onPlayComplete");
			c.AddComponent<Prop_wallclose>().direction = Prop_wallclose.Direction.LR;
		});
		Stand(4, 11);
		Do("swipe up", "wait 2");
		// The slide up from (4, 11) passes through (4, 13) to (4, 18). The root then becomes a
		// solid wall: it is on layer_wall with its collider enabled.
		Assert.Equal(At(4, 18), PlayerPos);
		Assert.Equal(LayerMask.NameToLayer("layer_wall"), wall.layer);
		Assert.True(wall.GetComponent<BoxCollider2D>().enabled);
		int mask = 1 << LayerMask.NameToLayer("layer_wall");
		// A ray down column 9 stops at the top of row 13, half a tile below the centre of row 14,
		// so the closed wall reaches that column as well.
		Assert.Equal(At(9, 14).y - 48, Physics2D.Raycast(At(9, 16), Vector2.down, Mathf.Infinity, mask).point.y);
		Do("swipe down", "wait 1");
		// Sliding down from (4, 18) now stops at (4, 14), above the closed wall.
		Assert.Equal(At(4, 14), PlayerPos);
	}

	[Fact]
	public void ALevelLeftDownwardLiesBelow_ItsWallGrowsUpOnlyToTheCameraPoint()
	{
		GameObject first = Level.gameObject;
		// The y of cell (8, 0), taken before leaving, is the upper bound for the new level's wall
		// strip.
		float exit = Level.TransformPoint(Levels.Cell(8, 0)).y;
		EngineHost.Build(() => Tile("Prop_levelpass", 8, 0).AddComponent<Prop_levelpass>());
		Stand(8, 1);
		Do("swipe down", "wait 1.5");
		Assert.NotSame(first, Game.currentLevelOb);
		// The next level's own exit lies in the way down; without it the player stays in that level.
		GameObject.Destroy(Level.FindChild("Prop_levelpass").gameObject);
		Do("wait 6");
		Transform strip = Level.FindChild("autowall_TL");
		// The strip's last tile lies between the new level's position and the old exit, so it
		// grows no higher than that point.
		Assert.InRange(strip.GetChild(strip.childCount - 1).position.y, Level.position.y, exit);
	}

	[Fact]
	public void AMovingBlockCarriesThePlayer()
	{
		GameObject block = null;
		EngineHost.Build(() =>
		{
			block = Tile("Prop_movefollow", 10, 12, "layer_wall_move", false);
			// A vertical moving block on layer_wall_move in the player's column.
			block.AddComponent<Prop_movefollow>().ishorizontal = false;
		});
		Stand(10, 4);
		Do("swipe up", "wait 3");
		// The upward slide from (10, 4) ends against the block and links the player to it.
		Assert.True(Player.getisLinkMovefollow(block.transform));
		Vector2 offset = PlayerPos - (Vector2)block.transform.position;
		float y = block.transform.position.y;
		Do("wait 0.5");
		Assert.NotEqual(y, block.transform.position.y);
		// After 0.5 s the block has moved, and the player's offset from it is unchanged.
		Assert.Equal(offset, PlayerPos - (Vector2)block.transform.position);
	}
}
