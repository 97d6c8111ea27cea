/*
 * Runs the game's scripts through the example scene. The constructor sends console output into a
 * fresh StringWriter, resets the saved ad time, then builds the scene and runs its first frame.
 * Each test then drives the scene with Scene.Do commands and checks four things: the answers, the
 * saved values, object state, and the console text where the stubs write played sounds, shown ads
 * and opened addresses. Dispose clears the scene, so the next test starts from an empty object
 * list and unstarted scripts. Saved values live in the stub's PlayerPrefs file and carry over
 * between tests, so tests set the keys they depend on before use.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The jobs of shared/JOBS.md, run through the example's scene and commands.</summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Holds everything written to the console in this test, so the assertions can search it for
    /// the stubs' "sound:", "ad:" and "open:" lines.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        // Set before Build. With the ad's TimeSek of 10, the ad test expects no ad to be ready
        // until ten seconds have been waited.
        PlayerPrefs.SetFloat("TimeAds", 0);
        Scene.Build();
        Scene.Frame();
    }

    public void Dispose()
    {
        Scene.Clear();
    }

    /// <summary>
    /// Gives the first live component of type T on an object with exactly this name. First throws
    /// when there is none, which fails the test.
    /// </summary>
    private static T Named<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);

    /// <summary>
    /// The list's local y, which the drag and scroll tests compare with PosMin.y 0 and PosMax.y 5.
    /// </summary>
    private static float MenuY => Object.FindObjectOfType<RolMeny>().transform.localPosition.y;

    [Fact]
    public void SpinStopsOnTheCentreTileAndMarksOwnedPrizes()
    {
        string[] names = Object.FindObjectOfType<Lototron>().Names;
        for (int id = 0; id < names.Length; id++)
        {
            // Odd prize ids are saved as owned (1) and even ones as not (0). The loop below
            // expects the owned mark only on tiles showing an odd id.
            PlayerPrefs.SetInt("KolT1" + id, id % 2);
        }
        Scene.Do("call Lototron StartLoto 1 3");
        // Twenty-five seconds is about 1500 frames of Scene.Step, and the spin is expected to have
        // stopped within them.
        Scene.Do("wait 25");

        int returned = int.Parse(Scene.Do("get Lototron Returned"));
        // A copy's text child sits 0.6 below its tile. With Loto at y 3, the centre tile's text is
        // the one at y 2.4.
        TextMesh centre = Object.FindObjectsOfType<TextMesh>().Single(t => t.name == "$perTx" && Math.Abs(t.transform.position.y - 2.4f) < 0.01f);
        Assert.Equal(names[returned], centre.text);
        Assert.Contains("sound: tick", output.ToString());
        Assert.EndsWith("sound: prize", output.ToString().Trim());
        foreach (SpriteRenderer mark in Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.name == "$perGa" && s.transform.parent.name == "Tile(Clone)"))
        {
            // Child 0 of a tile copy is its Image part. The name of that part's sprite gives the
            // prize id shown on the tile.
            int id = Array.IndexOf(names, mark.transform.parent.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(id % 2 == 1 ? "owned" : null, mark.sprite?.name);
        }
    }

    [Fact]
    public void NoBoostMeansEverySlotIsLost()
    {
        Scene.Do("call Lototron StartLoto 0 1");
        Scene.Do("wait 15");

        Assert.Equal("0", Scene.Do("get Lototron Returned"));
        Assert.All(Object.FindObjectsOfType<TextMesh>().Where(t => t.name == "$perTx" && t.transform.parent.name == "Tile(Clone)"), t => Assert.Equal("nothing", t.text));
    }

    [Fact]
    public void ShopBrowsesWithinThePrizesAndBuysWhatTheBalanceCovers()
    {
        PlayerPrefs.SetFloat("bablo", 1500);
        PlayerPrefs.SetInt("KolT14", 0);
        Scene.Do("click ButLeft");
        Assert.Equal("nothing", Named<TextMesh>("ShopName").text);
        Assert.Equal("цена: Infinity", Named<TextMesh>("Price").text);
        Scene.Do("click ButCup");
        Assert.Equal(1500, PlayerPrefs.GetFloat("bablo"));
        Scene.Do("click ButRight");
        Assert.Equal("цена: 10", Named<TextMesh>("Price").text);
        // After the first right click the shop shows price 10. Five more clicks would pass index 4
        // if unchecked, but the test expects crown, the last prize, so browsing stops at the end.
        for (int i = 0; i < 5; i++)
        {
            Scene.Do("click ButRight");
        }
        Assert.Equal("crown", Named<TextMesh>("ShopName").text);
        Assert.Equal("цена: 200", Named<TextMesh>("Price").text);
        Assert.Equal(0, Named<SpriteRenderer>("ShopOwned").color.a);

        Scene.Do("click ButCup");
        Assert.Equal(1300, PlayerPrefs.GetFloat("bablo"));
        Assert.Equal(1, PlayerPrefs.GetInt("KolT14"));
        // 1300 passes through GK.BigNumber, which divides once by 1000 to give "1.3K".
        Assert.Equal("Баланс: 1.3K$", Named<TextMesh>("Balance").text);
        Assert.Equal(1, Named<SpriteRenderer>("ShopOwned").color.a);
        Assert.Contains("sound: bought", output.ToString());

        // Below the crown's price of 200, so buying is expected to be refused, leaving both the
        // balance and the owned count unchanged.
        PlayerPrefs.SetFloat("bablo", 100);
        Scene.Do("click ButCup");
        Assert.Equal(100, PlayerPrefs.GetFloat("bablo"));
        Assert.Equal(1, PlayerPrefs.GetInt("KolT14"));
        Assert.EndsWith("sound: refused", output.ToString().Trim());
    }

    [Fact]
    public void AdShowsOnceItsTimeHasPassed()
    {
        Assert.Equal("False", Scene.Do("call Reklama IsReady"));
        // Half a second past the ad's TimeSek of 10.
        Scene.Do("wait 10.5");
        Assert.Equal("True", Scene.Do("call Reklama IsReady"));
        Scene.Do("call Reklama StartReklam");
        Assert.NotNull(Named<SpriteRenderer>("Banner(Clone)"));
        Assert.InRange(float.Parse(Scene.Do("get Reklama TimeNow")), 0, 1);

        Scene.Do("wait 3");
        Assert.Equal("True", Scene.Do("get Reklama Ochki"));
        Assert.Contains("ad: video", output.ToString());
        Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), o => o.name == "Banner(Clone)");
        Assert.Equal("False", Scene.Do("call Reklama IsReady"));
        // After the ad, three seconds were waited, and the saved time is expected to lie between 3
        // and 4.
        Assert.InRange(PlayerPrefs.GetFloat("TimeAds"), 3, 4);
    }

    [Fact]
    public void SavedAdTimeIsReadBackAndARewardedAdSetsItsPrize()
    {
        // A saved time of 20 is already past TimeSek 10, so the rebuilt scene is expected to be
        // ready for an ad at once.
        PlayerPrefs.SetFloat("TimeAds", 20);
        Scene.Clear();
        Scene.Build();
        Scene.Frame();
        Assert.Equal("True", Scene.Do("call Reklama IsReady"));

        Assert.Equal("True", Scene.Do("call Reklama IsReadyS"));
        Scene.Do("call Reklama StartReklamS 3");
        Assert.Equal(15, float.Parse(Scene.Do("get Reklama TimeNow")), 1);
        Scene.Do("wait 5");
        Assert.Equal("3", Scene.Do("get Reklama OchkiS"));
        Assert.Contains("ad: rewardedVideo", output.ToString());
    }

    [Fact]
    public void TapOnAButtonPublishesItsIndex()
    {
        Scene.Do("click Button1");
        Assert.Equal("1", Scene.Do("get RolMeny OnDownID"));
        Scene.Do("click Part2");
        // The third grid part, Part2, is expected to give 5, numbered after the three fixed
        // buttons' 0 to 2.
        Assert.Equal("5", Scene.Do("get RolMeny OnDownID"));

        // A press held for half a second is not expected to count as a tap, so OnDownID keeps its
        // previous 5.
        Scene.Do("press Button0");
        Scene.Do("wait 0.5");
        Scene.Do("release");
        Assert.Equal("5", Scene.Do("get RolMeny OnDownID"));
    }

    [Fact]
    public void DragMovesTheListWithinItsBoundsAndItGlidesOn()
    {
        // With the stub camera at the origin, screen (400, 300) is world (0, 0). The move to y 400
        // is one world unit up, and the list is expected to follow it to 1.
        Scene.Do("move 400 300");
        Scene.Do("press Background");
        Scene.Do("move 400 400");
        Assert.Equal(1, MenuY, 3);
        Scene.Do("move 400 450");
        Scene.Do("release");
        Scene.Do("wait 1");
        // Released while moving, the list is expected to go on gliding past 1.6 while staying
        // within PosMax.
        Assert.InRange(MenuY, 1.6f, 5);

        Scene.Do("press Button2");
        // A drag far below is expected to stop the list at PosMin y 0, and to cancel the tap on
        // Button2, which leaves -1.
        Scene.Do("move 400 -3000");
        Scene.Do("release");
        Assert.Equal(0, MenuY, 3);
        Assert.Equal("-1", Scene.Do("get RolMeny OnDownID"));
    }

    [Fact]
    public void ScrollBarPlacesTheListInProportion()
    {
        Scene.Do("move 400 300");
        Scene.Do("press ScrollBar");
        // The bar sits at world y -2 with length 4. A pointer at world y 0 gives a share of 0.5,
        // so the list is placed halfway between 0 and 5, at 2.5. At screen y 900 (world 6) the
        // share is capped at 1, giving 5.
        Assert.Equal(2.5f, MenuY, 3);
        Scene.Do("move 400 900");
        Assert.Equal(5, MenuY, 3);
    }

    [Fact]
    public void EffectPlaysOneOfItsVariantsOnASourceThatGoes()
    {
        for (int i = 0; i < 40; i++)
        {
            Scene.Do("call SoundManager PlayEffect 1");
        }
        // Carriage returns are removed, so "tick\n" matches on any platform and is not confused
        // with "tick2".
        Assert.Contains("sound: tick\n", output.ToString().Replace("\r", ""));
        Assert.Contains("sound: tick2", output.ToString());
        Assert.Equal(40, Object.FindObjectsOfType<AudioSource>().Length);
        Scene.Do("wait 7.1");
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());
    }

    [Fact]
    public void SpawnerScattersEffectsThatGoAfterTheirLifetime()
    {
        Scene.Do("wait 1.2");
        EffectCh[] first = Object.FindObjectsOfType<EffectCh>().Where(e => e.name == "Effect(Clone)").ToArray();
        // At 2 a second, 1.2 seconds are expected to give two clones. Each should lie within
        // radius 1 of the spawner at (-6, 0), with the z of -0.01 included in the distance.
        Assert.Equal(2, first.Length);
        Assert.All(first, e => Assert.InRange((e.transform.position - new Vector3(-6, 0, -0.01f)).sqrMagnitude, 0, 1.0001f));
        Assert.Equal(new Vector3(0, -20, 0), Named<EffectCh>("Effect").transform.position);

        // Two more seconds reach the effects' TimeLife of 2, so the first two are expected to be
        // gone.
        Scene.Do("wait 2");
        Assert.Empty(Object.FindObjectsOfType<EffectCh>().Intersect(first));

        // Even at 1000 a second, a single frame is expected to add exactly two effects.
        Object.FindObjectOfType<Spawner>().KolInSec = 1000;
        int before = Object.FindObjectsOfType<EffectCh>().Length;
        Scene.Frame();
        Assert.Equal(before + 2, Object.FindObjectsOfType<EffectCh>().Length);
    }

    [Fact]
    public void LinkOpensItsAddress()
    {
        Scene.Do("click Link");
        Assert.Contains("open: https://example.org/", output.ToString());
    }
}
