/*
 * Checks the two event hubs: EventManager calls the listeners of a named event in registration
 * order with the sender and arguments until they are unregistered, and SGEventManager calls
 * listeners added for an EventEnum until they are removed. The last test shows a throwing listener
 * is caught inside TriggerEvent and the listeners after it do not run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
    [Fact]
    public void EventManagerCallsListenersInOrderWithTheArgumentsUntilUnregistered()
    {
        var heard = new List<string>();
        EventManager.EventHandler first = (sender, e) => heard.Add("first " + sender + " " + e.type + " " + string.Join(",", e.eventArgs.args));
        EventManager.EventHandler second = (sender, e) => heard.Add("second");
        EventManager events = Singleton<EventManager>.Instance;
        events.Register("win", first);
        events.Register("win", second);
        events.PushEvent("win", "me", 3, "gold");
        // No listener for lose, so nothing is added; the first line shows sender, type and
        // arguments joined by commas.
        events.PushEvent("lose", "me");
        Assert.Equal(new[] { "first me win 3,gold", "second" }, heard);

        events.UnRegister("win", first);
        events.UnRegister("win", second);
        // Unregistering from an event that was never registered does not throw.
        events.UnRegister("none", second);
        events.PushEvent("win", "me");
        Assert.Equal(2, heard.Count);
    }

    [Fact]
    public void SGEventManagerTriggersAddedListenersUntilRemoved()
    {
        var heard = new List<object>();
        SGEventManager.EventDelegate listener = args => heard.Add(args[0]);
        SGEventManager events = Singleton<SGEventManager>.Instance;
        events.AddEvent(EventEnum.COIN_CHANGE, listener);
        events.TriggerEvent(EventEnum.COIN_CHANGE, 250);
        // Only COIN_CHANGE listeners hear it; once removed, the listener misses 300.
        events.TriggerEvent(EventEnum.BATTLE_RESULT, true);
        events.RemoveEvent(EventEnum.COIN_CHANGE, listener);
        events.TriggerEvent(EventEnum.COIN_CHANGE, 300);
        Assert.Equal(new object[] { 250 }, heard);
    }

    [Fact]
    public void AThrowingSGListenerIsSwallowedAndStopsTheOnesAfterIt()
    {
        var heard = new List<string>();
        SGEventManager events = Singleton<SGEventManager>.Instance;
        events.AddEvent(EventEnum.BATTLE_RESULT, args => heard.Add("before"));
        events.AddEvent(EventEnum.BATTLE_RESULT, args => { throw new System.Exception(); });
        events.AddEvent(EventEnum.BATTLE_RESULT, args => heard.Add("after"));
        events.TriggerEvent(EventEnum.BATTLE_RESULT);
        Assert.Equal(new[] { "before" }, heard);
    }
}
