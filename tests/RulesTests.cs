/*
 * Checks coin movement and the event dispatcher without the menu or network; each test calls
 * Play.Start before building objects by hand.
 */
using System.Collections.Generic;
using Core;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Builds a coin of one colour at a board square: it is reset to the pocket and then moved
    /// square + 1, so square 0 leaves it just out of the pocket.
    /// </summary>
    static Coin NewCoin(int coinId, int square)
    {
        var g = new GameObject("coin");
        var coin = g.AddComponent<Coin>();
        coin.collider = g.AddComponent<Collider2D>();
        coin.coinId = coinId;
        coin.ResetCoinVars();
        coin.SetCurrentIndexPosition(square + 1);
        return coin;
    }

    [Fact]
    public void CoinMovesWithinTheLimitAndKnowsItsSquaresAndStates()
    {
        Play.Start();
        var coin = NewCoin(0, 0);
        Assert.Equal(CoinStatus.OUT_OF_POCKET, coin.GetCoinState());
        coin.SetCurrentIndexPosition(8);
        Assert.Equal((8, 0, CoinStatus.PLAYING, true), (coin.GetCurrentIndex(), coin.GetPrevPosIndex(), coin.GetCoinState(), coin.GetSafePositonState()));
        coin.SetCurrentIndexPosition(43);
        Assert.Equal((CoinStatus.IN_HOME_PATH, false), (coin.GetCoinState(), coin.GetSafePositonState()));
        coin.SetCurrentIndexPosition(5);
        Assert.Equal((56, CoinStatus.REACHED_HOME, false), (coin.GetCurrentIndex(), coin.GetCoinState(), coin.collider.enabled));
        // From 56, a move of 1 is still allowed but leaves the index at 56. From 54, a move of 4
        // would pass 57 and is refused, while 3 lands exactly on 57 and ends all movement.
        coin.SetCurrentIndexPosition(1);
        Assert.Equal((true, 56), (coin.GetCanMoveCoin(), coin.GetCurrentIndex()));
        var last = NewCoin(0, 54);
        last.SetCurrentIndexPosition(4);
        Assert.Equal((true, 54), (last.GetCanMoveCoin(), last.GetCurrentIndex()));
        last.SetCurrentIndexPosition(3);
        Assert.Equal((false, 57), (last.GetCanMoveCoin(), last.GetCurrentIndex()));

        // The expected global squares fit a shift of 13 per colour, wrapped at 52. For colour 1,
        // square 38 gives 38 + 13 = 51, and square 39 gives 52, which wraps to 0.
        var globals = new Dictionary<(int, int), int> { [(0, 50)] = 50, [(1, 0)] = 13, [(1, 38)] = 51, [(1, 39)] = 0, [(2, 25)] = 51, [(2, 26)] = 0, [(3, 12)] = 51, [(3, 13)] = 0 };
        foreach (var ((colour, square), global) in globals) Assert.Equal(global, NewCoin(colour, square).GetCoinGlobalPositionIndex());
    }

    [Fact]
    public void EventHandlerCallsEachListenerUntilItIsRemoved()
    {
        Play.Start();
        var calls = new List<string>();
        Callback first = arg => calls.Add("first " + arg), second = arg => calls.Add("second " + arg);
        EventHandler.AddListener(EEventID.EVENT_ON_DICE_ROLL, first);
        EventHandler.AddListener(EEventID.EVENT_ON_DICE_ROLL, second);
        EventHandler.TriggerEvent(EEventID.EVENT_ON_DICE_ROLL, 4);
        EventHandler.RemoveListener(EEventID.EVENT_ON_DICE_ROLL, first);
        EventHandler.TriggerEvent(EEventID.EVENT_ON_DICE_ROLL, 5);
        EventHandler.RemoveListener(EEventID.EVENT_ON_DICE_ROLL, second);
        EventHandler.TriggerEvent(EEventID.EVENT_ON_DICE_ROLL, 6);
        EventHandler.TriggerEvent(EEventID.EVENT_ON_COIN_SELECTED);
        // The 6 reaches no one after both removals, and an event with no listeners and no argument
        // must not throw.
        Assert.Equal(new[] { "first 4", "second 4", "second 5" }, calls);
    }
}
