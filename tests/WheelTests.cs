using System.Reflection;
using Example;
using TORVARIO;
using Xunit;

/// <summary>The prize wheel with network time from the local NTP server (chrony, started by .ci/run).</summary>
public class WheelTests : RunTestBase
{
	const string Wheel = "UI/popwindow/pop_SpinWheel/";

	public WheelTests() : base("127.0.0.1")
	{
		Assert.True(NTPDateTime.instance.isInitComplete, "no answer from the NTP server on 127.0.0.1");
	}

	/// <summary>The tutorial done and saved, then a new start.</summary>
	static void TutorialDone()
	{
		// Toggling item 23 off, saving and booting again rebuilds the menu from saved data that
		// has the tutorial marked done.
		ItemDataCtl.instance.onToggle("23", false);
		Service.instance.saveuseritemdata();
		Program.Boot();
		Menu();
	}

	[Fact]
	public void FreeSpinThenCoinsThenTheCoinPanel_ThePrizeIsGrantedSavedAndShown()
	{
		Menu();
		Assert.False(Shown("UI/Menu/wheel"));
		TutorialDone();
		Assert.True(Shown("UI/Menu/wheel"));

		Do("click UI/Menu/wheel", "wait 1");
		Assert.Equal("Free spins: 1", TextOf(Wheel + "tip"));
		Do("click " + Wheel + "spin", "wait 8");
		Assert.Equal(0, Count("25"));
		Assert.True(Shown(Wheel + "win/info"));
		string won = TextOf(Wheel + "win/info");
		Assert.True(Count("101") > 0 || Count("2001") > 0 || Game.dataCtl.getIditem_currentCharacter() == "1004", won);
		string saved = System.IO.File.ReadAllText(System.IO.Directory.GetFiles(System.Environment.GetEnvironmentVariable("GAME_DATA_PATH"), "useritemdata.json", System.IO.SearchOption.AllDirectories)[0]);
		Assert.Contains("\"25\"", saved);

		Do("click " + Wheel + "win/spinagain", "wait 3");
		// Adding 149 minus the current balance leaves exactly 149 coins, so 320 coins gives -171.
		// That spin must cost nothing and open the coin shop, and one more coin later makes 150,
		// enough to spin.
		Game.dataCtl.Add_Coin(-Count("101") + 149);
		Do("click " + Wheel + "spin", "wait 1");
		Assert.Equal(149, Count("101"));
		Assert.True(Shown("UI/popwindow/pop_shop/pop_resources"));

		Do("click UI/popwindow/pop_shop/pop_resources/close", "wait 1");
		Game.dataCtl.Add_Coin(1);
		Do("click " + Wheel + "spin", "wait 8");
		Assert.True(Count("101") < 150 || TextOf(Wheel + "win/info").Contains("Coins"));
	}

	[Fact]
	public void AFreeSpinIsGrantedFourHoursOfNetworkTimeAfterTheLastOne()
	{
		Game.dataCtl.spinWheel_freeUse();
		ItemData last = ItemDataCtl.instance.getItemDataFormIditem("27");
		int now = (int)NTPDateTime.instance.Date_UnixTime;

		// Sixty seconds short of the interval still gives no free spin. Sixty seconds past it
		// grants one and moves the stored time to the current network time, within 5 seconds.
		last.current_num_user = now - Options.time_FreeSpinWheel + 60;
		Game.dataCtl.initSpinWheel();
		Assert.Equal(0, Game.dataCtl.spinWheel_FreeCount());

		last.current_num_user = now - Options.time_FreeSpinWheel - 60;
		Game.dataCtl.initSpinWheel();
		Assert.Equal(1, Game.dataCtl.spinWheel_FreeCount());
		Assert.InRange(last.current_num_user, now, now + 5);
	}

	[Fact]
	public void AnOwnedOrLockedCharacterPrizeIsDrawnAgain()
	{
		Menu();
		var draw = typeof(Pop_SpinWheel).GetMethod("getWheelOut", BindingFlags.Instance | BindingFlags.NonPublic);
		Pop_SpinWheel pop = Build.Find("UI/popwindow/pop_SpinWheel").GetComponent<Pop_SpinWheel>();
		WheelOut_struct[] outs =
		{
			new WheelOut_struct { iditem = "1002", number = 1, rate = 0.5f },
			new WheelOut_struct { iditem = "1001", number = 1, rate = 0.3f },
			new WheelOut_struct { iditem = "101", number = 300, rate = 0.2f },
		};
		// Both character entries are expected to be drawn again every time, so all 30 draws must
		// land on the coin entry despite its 0.2 rate.
		for (int i = 0; i < 30; i++)
			Assert.Equal("101", ((WheelOut_struct)draw.Invoke(pop, new object[] { outs })).iditem);
	}
}
