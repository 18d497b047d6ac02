/*
 * Drives three game components through the Play helpers and checks positions and spawned objects
 * after simulated waits. The components are the dice-rolled coin walk, the coin fly-in and the
 * Benchmark03 label spawner. Each test logs in first, then spawns or clicks into the component it
 * checks.
 */
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using Xunit;
using static Play;

public class ComponentsTests
{
    /// <summary>
    /// Compares positions as ToString text, which rounds to two decimals, so small float drift
    /// between two paths to the same square does not fail an assert.
    /// </summary>
    static string Square(int index) => Find<Transform>("square " + index).position.ToString();

    [Fact]
    public void DiceRoolWalksTheCoinOverRedSquaresAndUndoesAnOvershoot()
    {
        Login();
        Do("click MainMenuUiManager.OnSinglePlayerBtnClick", "wait 1");
        Random.InitState(1);
        Scenes.Spawn("DiceRool");
        var coin = Find<Transform>("coin");
        Do("tap DiceRool");
        Assert.Equal(Square(0), coin.position.ToString());
        Do("wait 0.3");
        Assert.Equal(Square(1), coin.position.ToString());
        Do("tap DiceRool");
        int square = 0;
        bool undone = false;
        for (int i = 0; i < 40 && !undone; i++)
        {
            if (i > 0) Do("tap DiceRool");
            Do("wait 2");
            // The face is read from the sprite name, as in "dice 4": Substring(5) skips the five
            // characters "dice " and leaves the digit.
            int roll = int.Parse(Find<SpriteRenderer>("DiceRool").sprite.name.Substring(5));
            // A roll that would pass 57 is undone and the coin stays put. For example, at 55 a
            // roll of 4 gives 59 > 57, so the expected square stays 55 and the coin must still
            // stand on "square 54", since squares are counted from 1 and the transforms from 0.
            undone = square + roll > 57;
            square += undone ? 0 : roll;
            Assert.Equal(Square(square - 1), coin.position.ToString());
        }
        Assert.True(undone);
    }

    [Fact]
    public void CoinMoverFliesToItsTargetThenGoes()
    {
        Login();
        Scenes.Spawn("CoinMover");
        Do("click CoinMover.OnInitialAnimComplete", "wait 0.2");
        // Half-way through the flight toward (5, 5), so x only has to lie strictly between the
        // start and the target.
        Assert.InRange(Find<Transform>("CoinMover").position.x, 0.5f, 4.5f);
        Do("wait 0.3");
        Assert.Equal(new Vector3(5, 5).ToString(), Find<Transform>("CoinMover").position.ToString());
        Do("wait 0.25");
        Assert.False(Shown("CoinMover"));
    }

    [Fact]
    public void Benchmark03SpawnsItsLabels()
    {
        Login();
        Do("spawn Benchmark03");
        Assert.Equal(12, Engine.Live().Count(g => g.GetComponent<TextMeshPro>()?.text == "@"));
        var benchmark = (Benchmark03)Scenes.Spawn("Benchmark03");
        benchmark.SpawnType = 1;
        Do("wait 0.1");
        // Only TextMesh labels are counted here; each must share the benchmark's font and that
        // font's material on its renderer.
        var labels = Engine.Live().Select(g => g.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
        Assert.Equal(12, labels.Length);
        Assert.All(labels, t => Assert.Equal(("@", benchmark.TheFont, benchmark.TheFont.material), (t.text, t.font, t.GetComponent<Renderer>().sharedMaterial)));
    }
}
