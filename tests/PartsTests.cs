/*
 * The small scene parts, and the rules under the road and the drift: pooling, the road check, and
 * perfect drifts in every heading.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game scene through Player to check small scene parts and the rules under the road,
/// pooling and drifting. Each check except the hex colour one first opens the Game scene through
/// Player.Open, which clears PlayerPrefs and seeds Random with 7 so layouts repeat. Time passes
/// only through Player.Do waits, Player.WaitUntil or Frames.Step, so every assertion sees the state
/// after a known run of frames. Swings are played by Player.Swing, which holds the touch beside the
/// next sling point until the car has turned about a right angle.
/// </summary>
public class PartsTests
{
    [Fact]
    public void FadeTextFadesOutAndBackIn()
    {
        Player.Open(Scenes.Game);
        Text title = Player.Find("Title").GetComponent<Text>();
        Player.Do("wait 0.5");
        // The title's alpha is near 0.5 after half a second, near 0 after one second and back near
        // full after 1.9 seconds: one fade out and one fade back in.
        Assert.InRange(title.color.a, 0.4f, 0.6f);
        Player.Do("wait 0.5");
        Assert.InRange(title.color.a, 0f, 0.05f);
        Player.Do("wait 0.9");
        Assert.InRange(title.color.a, 0.85f, 1f);
    }

    [Fact]
    public void TheShadowFollowsTheCarAtItsOffset()
    {
        Player.Open(Scenes.Game);
        Transform sprite = Player.Find("CarSprite").transform;
        Transform shadow = sprite.Find("[Generated] Shadow");
        // The generated shadow is black at 30% alpha.
        Assert.Equal(new Color(0, 0, 0, 0.3f), shadow.GetComponent<SpriteRenderer>().color);
        // A copy keeps the shadow it was copied with, and hides it in the shop too.
        SpriteRenderer copied = Object.Instantiate(sprite.gameObject, null).transform.Find("[Generated] Shadow").GetComponent<SpriteRenderer>();
        // Opening the shop must hide the copy's shadow as well, and closing it must show it again.
        Player.Do("click Shop");
        Assert.False(copied.enabled);
        Player.Do("click CloseShop");
        Assert.True(copied.enabled);
        Player.Do("click Play");
        Player.Do("wait 1");
        // Checked after a second of play so the shadow has had to follow a moving car: offset +0.1
        // in x, -0.1 in y, +0.01 in z, to three decimal places.
        Assert.Equal(sprite.position.x + 0.1f, shadow.position.x, 3);
        Assert.Equal(sprite.position.y - 0.1f, shadow.position.y, 3);
        Assert.Equal(sprite.position.z + 0.01f, shadow.position.z, 3);
    }

    [Fact]
    public void TrailsAreClearedWhenLaidAndPutAwayOnceOutOfView()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Play");
        Assert.True(Player.Swing());
        // Single also asserts that one swing lays exactly one trail.
        TrailRenderer trail = Object.FindObjectsOfType(typeof(TrailRenderer)).Cast<TrailRenderer>().Single();
        Assert.Equal(1, trail.clears);
        // The trail sits at the scene root rather than under the car, so it stays where it was
        // laid.
        Assert.Null(trail.transform.parent);
        Assert.True(trail.isVisible);
        // Within four seconds the trail must be deactivated, which is how an out-of-view trail is
        // put away.
        Assert.True(Player.WaitUntil(() => !trail.gameObject.activeSelf, 4));
        Assert.False(trail.isVisible);
    }

    [Fact]
    public void AStarPlaysTheDiamondSoundForThreeSeconds()
    {
        Player.Open(Scenes.Game);
        Transform prefab = Player.Find("LevelController").transform.Find("RoadLevelUp/Stars/Star1");
        GameObject star = Object.Instantiate(prefab.gameObject, null);
        // Placed at (0, 4, 0) so the car runs into it after Play.
        star.transform.position = new Vector3(0, 4, 0);
        star.SetActive(true);
        Player.Do("click Play");
        Assert.True(Player.WaitUntil(() => ScoreHandler.instance.specialPoints == 1, 3));
        Assert.False(star.activeSelf);
        Player.Do("wait 0.1");
        // "New Game Object" is Unity's default name for an unnamed GameObject, and Single demands
        // exactly one such source.
        AudioSource sound = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(a => a.name == "New Game Object");
        Assert.True(sound.isPlaying);
        Assert.Same(SoundsManager.instance.DiamondSound.clip, sound.clip);
        Player.Do("wait 3");
        // Unity's overloaded == reports a destroyed object as null, so the sound object is gone
        // about three seconds after the pickup.
        Assert.True(sound == null);
    }

    [Fact]
    public void TurnNumbersFaceUpCountTurnsAndPlayWhenPassed()
    {
        Player.Open(Scenes.Game);
        // A short wait lets the road numbers be placed before they are read.
        Player.Do("wait 0.2");
        RoadNumber[] numbers = Object.FindObjectsOfType(typeof(RoadNumber)).Cast<RoadNumber>().ToArray();
        Assert.Contains(numbers, n => n.transform.parent.eulerAngles.z > 1f);
        // At least one parent is turned, yet every number has z rotation 0, so numbers stay
        // upright on turned road.
        Assert.All(numbers, n => Assert.Equal(0f, n.transform.eulerAngles.z, 3));
        // The labels must read 1 to n in the order FindObjectsOfType returns the numbers.
        Assert.Equal(Enumerable.Range(1, numbers.Length).Select(i => i.ToString()), numbers.Select(n => n.GetComponentInChildren<Text>().text));
        Player.Do("click Play");
        Assert.True(Player.Swing());
        // After one swing only the first number has been passed and triggered.
        Assert.Equal("Play", numbers[0].GetComponent<Animator>().lastTrigger);
        Assert.Null(numbers[1].GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void TheShopScrollStartsAtTheLeftAndJumps()
    {
        Player.Open(Scenes.Game);
        ScrollRect scroll = Player.Find("MainMenuGUI").GetComponent<MainMenuGUI>().shopPanel.transform.Find("Scroll").GetComponent<ScrollRect>();
        // Set away from the left so the reset on opening the shop can be seen.
        scroll.horizontalNormalizedPosition = 0.7f;
        Player.Do("click Shop");
        Assert.Equal(0f, scroll.horizontalNormalizedPosition);
        scroll.GetComponent<ScrollManager>().SetTargetPos(0.5f);
        // SetTargetPos moves the scroll at once, without any frame being stepped.
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
    }

    [Fact]
    public void ColorToolReadsHexColours()
    {
        // Each pair of hex digits is one channel over 255: ca is 202, b7 is 183 and 4e is 78.
        Assert.Equal(new Color(202 / 255f, 183 / 255f, 78 / 255f), ColorTool.ColorHx16toRGB("cab74e"));
    }

    [Fact]
    public void PoolsGrowWhileCopiesAreInUseAndReuseFreedOnes()
    {
        Player.Open(Scenes.Game);
        var prefab = new GameObject("Prefab");
        prefab.SetActive(false);
        GameObject a = PoolManager.Get(prefab);
        a.SetActive(true);
        GameObject b = PoolManager.Get(prefab);
        // While a is active the pool must make a new copy, and that copy starts inactive like the
        // prefab.
        Assert.NotSame(a, b);
        Assert.False(b.activeSelf);
        b.SetActive(true);
        a.SetActive(false);
        // Once a is inactive again it is handed back instead of a new copy.
        Assert.Same(a, PoolManager.Get(prefab));
        PoolManager.DisposeAll();
        // Unity finishes destroying objects at the end of a frame, so one frame is stepped before
        // the null checks.
        Frames.Step();
        Assert.True(a == null && b == null);
    }

    [Fact]
    public void TheNextPickFollowsTheObjectLastPicked()
    {
        Player.Open(Scenes.Game);
        Transform level = Player.Find("LevelController").transform;
        // Weights 2 and 1: the table is [0, 0, 1], so its slot 1 holds object 0.
        var spc = new SpawnChance(new SpawnChanceGameobject[] { level.Find("RoadTurn").GetComponent<RoadPart>(), level.Find("RoadStraight").GetComponent<RoadPart>() });
        // Twenty rounds make both ids turn up; with two objects the next pick is always the other
        // one.
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(1 - spc.GetItemId(), spc.GetItemIdNext());
        }
    }

    [Fact]
    public void TheRoadCheckerFindsRoadInItsTurnedArea()
    {
        Player.Open(Scenes.Game);
        RoadChecker checker = LevelController.instance.roadChecker;
        GameObject first = Object.FindObjectsOfType(typeof(RoadPart)).Cast<RoadPart>().First().gameObject;
        checker.transform.position = Vector3.zero;
        checker.transform.eulerAngles = new Vector3(0, 0, 90);
        // (1, -1) to (2, 1) turned a right angle is x -1 to 1, y 1 to 2: on the first part.
        Assert.True(checker.CheckRoad(new Vector2(1, -1), new Vector2(2, 1), false));
        // The extra argument leaves the first part out, so the same area finds no road.
        Assert.False(checker.CheckRoad(new Vector2(1, -1), new Vector2(2, 1), false, first));
        Assert.False(checker.CheckRoad(new Vector2(-1, -1), new Vector2(-2, 1), false));
        // The mirrored area misses the road, but with the last flag set the same call reports
        // true.
        Assert.True(checker.CheckRoad(new Vector2(-1, -1), new Vector2(-2, 1), true));
        Assert.True(checker.CheckCamera(new Vector2(-1, -1), new Vector2(1, 1), false));
    }

    [Fact]
    public void PerfectDriftsCountWhicheverWayTheCarLeaves()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Play");
        var headings = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 6; i++)
        {
            Assert.True(Player.Swing());
            // Quarter turns of heading: z = 270 gives 3, and z = 359.6 rounds to 4, which wraps to
            // 0.
            headings.Add(Mathf.RoundToInt(Player.car.eulerAngles.z / 90) % 4);
        }
        Assert.Equal(4, headings.Count);
        // The perfect label must count all six swings.
        Assert.Equal("完美: 6", Player.Find("Perfect").GetComponent<Text>().text);
    }
}
