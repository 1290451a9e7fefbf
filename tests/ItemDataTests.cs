/*
 * Tests ItemData on its own, over hand-built JSON: the user record's "num" holds the count after a
 * '#', the user maximum is 99 and the PVE maximum is 3. A callback counts each change.
 */
using Newtonsoft.Json.Linq;
using TORVARIO;
using Xunit;

public class ItemDataTests
{
	static ItemData Make(JObject user, System.Action<ItemData> changed)
	{
		var item = JObject.Parse("{\"num_usermax\":\"99\",\"num_PVEmax\":\"3\"}");
		return new ItemData(item, user, d => changed(d));
	}

	[Fact]
	public void ChangeBelowZeroIsRefusedWithoutWriteAndAboveMaxIsClamped()
	{
		var user = JObject.Parse("{\"num\":\"#2\"}");
		int calls = 0;
		ItemData data = Make(user, d => calls++);

		// A change that would take 2 below zero returns false, leaves "#2" and never calls the
		// callback.
		Assert.False(data.changeCurrent_num_user(-3));
		Assert.Equal("#2", (string)user["num"]);
		Assert.Equal(0, calls);

		// 2 + 500 is clamped to 99, written back as "#99", with one callback.
		Assert.True(data.changeCurrent_num_user(500));
		Assert.Equal("#99", (string)user["num"]);
		Assert.Equal(99, data.current_num_user);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void RunCountClampsToPveMaxWhileSavedCountMovesByTheChange()
	{
		var user = JObject.Parse("{\"num\":\"#5\"}");
		ItemData data = Make(user, d => { });
		data.resetCurrent_num_PVE();
		Assert.Equal(3, data.current_num_PVE);

		// The run count stays capped at 3, yet the saved count still moves by the full 2, from #5
		// to #7.
		Assert.True(data.changeCurrent_num_PVE(2));
		Assert.Equal(3, data.current_num_PVE);
		Assert.Equal("#7", (string)user["num"]);
	}
}
