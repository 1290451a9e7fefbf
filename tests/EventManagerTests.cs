/*
 * Checks that EventManager keeps separate tables for listeners with no argument and with one
 * argument. A name registered in both tables calls only the listener that matches the trigger, and
 * an unregistered name is ignored.
 */
using System.Collections.Generic;
using TORVARIO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EventManagerTests
{
	[Fact]
	public void NoArgumentAndOneArgumentTablesAreSeparateEvents()
	{
		EngineHost.Reset();
		new GameObject("events").AddComponent<EventManager>();
		var heard = new List<string>();
		EventManager.StartListening("E", () => heard.Add("plain"));
		EventManager.StartListening_1("E", o => heard.Add("one:" + o));

		EventManager.TriggerEvent("E");
		EventManager.TriggerEvent_1("E", 7);
		EventManager.TriggerEvent("unknown");

		Assert.Equal(new[] { "plain", "one:7" }, heard);
	}
}
