/*
 * What the game scene does, each part played through the scene that the start builds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    static bool Shown(string name) { return Player.Find(name) != null; }
    static string TextOf(string name) { return Player.Find(name).GetComponent<Text>().text; }
    static Vector2 Velocity { get { return Player.car.GetComponent<Rigidbody2D>().velocity; } }
    /// <summary>
    /// Comes in the order FindObjectsOfType gives; the road test relies on its first five being the
    /// parts laid first.
    /// </summary>
    static RoadPart[] Parts() { return Object.FindObjectsOfType(typeof(RoadPart)).Cast<RoadPart>().ToArray(); }

    [Fact]
    public void PlayStartsTheRunAndTheCarSpeedsUp()
    {
        Player.Open(Scenes.Game);
        Assert.Equal(states.MENU, GameplayController.instance.state);
        Assert.True(Shown("PanelMenu"));
        Assert.False(Shown("PanelGame"));

        Player.Do("click Play");
        Assert.Equal(states.PLAY, GameplayController.instance.state);
        Assert.True(Shown("PanelGame"));
        Assert.False(Shown("PanelMenu"));
        // Speed is sampled after 0.5 s and again 1.5 s later, so the asserts below show it rising
        // from 2 to 4 up to about 6 within two seconds of play.
        Player.Do("wait 0.5");
        float early = Velocity.magnitude;
        Player.Do("wait 1.5");
        Assert.InRange(early, 2f, 4f);
        Assert.InRange(Velocity.magnitude, 5.85f, 6.15f);
        Assert.True(Player.car.position.y > 6f);
    }

    [Fact]
    public void TheRoadIsLaidAheadAndTakenBackBehind()
    {
        Player.Open(Scenes.Game);
        // Checked before Play: ten parts, the first five laid straight up in 6-unit steps from y 0
        // to 24, and at least one turn among the other five.
        Player.Do("wait 0.2");
        RoadPart[] parts = Parts();
        Assert.Equal(10, parts.Length);
        Assert.Equal(new[] { 0f, 6f, 12f, 18f, 24f }, parts.Take(5).Select(p => p.transform.position.y));
        Assert.All(parts.Take(5), p => Assert.Equal(0, p.direction));
        Assert.Contains(parts.Skip(5), p => p.direction != 0);
        RoadPart first = parts[0];

        Player.Do("click Play");
        var numbers = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 4; i++)
        {
            // Takes the turn nearest the car each time, so the labels are read in the order the
            // car reaches the turns.
            RoadPart turn = Parts().Where(p => p.direction != 0).OrderBy(p => Vector2.Distance(p.transform.position, Player.car.position)).First();
            numbers.Add(turn.GetComponentInChildren<Text>().text);
            Assert.True(Player.Swing());
            Player.Do("wait 0.5");
            Assert.False(turn.transform.Find("SlingPoint/SlingSprite").gameObject.activeSelf);
        }
        Assert.Equal(new[] { "1", "2", "3", "4" }, numbers);
        // The first part, laid at y 0, is by now either switched off or away from the origin,
        // taken back once passed.
        Assert.True(!first.gameObject.activeSelf || first.transform.position.magnitude > 1f);
        // Every part laid lies on free ground.
        foreach (RoadPart part in Parts())
        {
            // check1 and check2 are two corners of the area a part covers; another Road collider
            // there would mean two parts laid over each other.
            Collider2D[] hits = Physics2D.OverlapAreaAll(part.transform.Find("check1").position, part.transform.Find("check2").position);
            Assert.DoesNotContain(hits, c => c.CompareTag("Road") && c.gameObject != part.gameObject);
        }
    }

    [Fact]
    public void HoldingNearASlingPointSwingsTheCarOntoTheNextPart()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Play");
        Player.Do("wait 4.5");
        // The hold starts only once the car is at y 32 or above, WaitUntil giving up after its
        // limit of 2.
        Assert.True(Player.WaitUntil(() => Player.car.position.y >= 32f, 2));
        Player.Do("down");
        Player.Do("wait 0.25");
        var joint = Player.car.GetComponent<DistanceJoint2D>();
        Assert.True(joint.enabled);
        // In this physics the joint holds the car at exactly this distance from the sling point,
        // allowed 0.1 short to 0.15 long of Scenes.SlingOffset.
        Assert.InRange(joint.distance, Scenes.SlingOffset - 0.1f, Scenes.SlingOffset + 0.15f);
        Assert.Equal(2, Player.car.GetComponentInChildren<LineRenderer>().positionCount);
        Assert.True(Player.Find("Screech").GetComponent<AudioSource>().isPlaying);
        Assert.True(Player.Find("Drift").GetComponent<ParticleSystem>().isPlaying);
        // Holds until the car's angle has come down below 272 while staying above 180, within a
        // couple of degrees of 270.
        Assert.True(Player.WaitUntil(() => Player.car.eulerAngles.z < 272f && Player.car.eulerAngles.z > 180f, 2));
        Player.Do("up");
        Player.Do("wait 0.5");

        Assert.False(joint.enabled);
        Assert.False(Player.Find("Drift").GetComponent<ParticleSystem>().isPlaying);
        // After release the car points at 270 degrees and settles at y 32 plus SlingOffset, both
        // checked to one decimal place.
        Assert.Equal(270f, Player.car.eulerAngles.z, 1);
        Assert.Equal(30f + 2f + Scenes.SlingOffset, Player.car.position.y, 1);
        Assert.Equal("完美: 1", TextOf("Perfect"));
        Assert.Equal(states.PLAY, GameplayController.instance.state);
    }

    [Fact]
    public void SlingPointsAndStarsScoreAndTheBestScoreIsKept()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Play");
        Assert.True(Player.Swing());
        Assert.True(Player.Swing());
        Assert.Equal(2, ScoreHandler.instance.score);
        Assert.Equal("2", TextOf("Score"));
        Player.Crash();
        // The saved score is 3 after two swings, one more than the live score of 2, and is marked
        // as a best set in this session.
        Assert.Equal(3, ScoreHandler.instance.data.score);
        Assert.True(ScoreHandler.instance.data.highScoreScoredInThisSession);

        // The run goes on after the second chance; its next crash raises the best to 4, and the
        // reload resets the live score to 0 but keeps the best.
        Player.Do("click SecondChance");
        Player.Crash();
        Player.Do("click Reload");
        Assert.Equal(0, ScoreHandler.instance.score);
        Assert.Equal(4, ScoreHandler.instance.data.score);
        Player.Do("click Play");
        // A fresh run crashed at once leaves the best at 4, so a lower result does not overwrite
        // it.
        Player.Crash();
        Assert.Equal(4, ScoreHandler.instance.data.score);
    }

    [Fact]
    public void AWallOnTheCarsLevelEndsTheRun()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Play");
        Player.Crash();
        Assert.Equal(states.DEATH, GameplayController.instance.state);
        Assert.Equal(Vector2.zero, Velocity);
        Assert.True(Player.Find("Crash").GetComponent<AudioSource>().isPlaying);
        Assert.True(Player.Find("Death").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Shown("GUIOneMoreChance"));
        Assert.False(Shown("GUIGameOver"));
        Assert.False(Shown("PanelGame"));
        Assert.True(Player.Logged("dead count :1"));
        // The stopped car must stay exactly where it crashed for a full second.
        Vector3 at = Player.car.position;
        Player.Do("wait 1");
        Assert.Equal(at, Player.car.position);
    }

    [Fact]
    public void TheSecondChancePutsTheCarBackOnceARun()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Play");
        Player.Crash();
        Image fill = Player.Find("Fill").GetComponent<Image>();
        float waiting = fill.fillAmount;
        // The countdown fill starts between 0.9 and 1 and loses 0.1 every half second, that is 0.2
        // a second, checked to two decimals.
        Assert.InRange(waiting, 0.9f, 1f);
        Player.Do("wait 0.5");
        Assert.Equal(waiting - 0.1f, fill.fillAmount, 2);
        Player.Do("click SecondChance");
        Assert.Equal(states.PLAY, GameplayController.instance.state);
        Assert.False(Shown("GUIOneMoreChance"));
        // The car is put back between y 29 and 30; half a second later it is still above y 26, and
        // the fill has stopped moving.
        Assert.InRange(Player.car.position.y, 29f, 30f);
        float stopped = fill.fillAmount;
        Player.Do("wait 0.5");
        Assert.True(Player.car.position.y > 26f);
        Assert.Equal(stopped, fill.fillAmount);

        // A second crash in the same run goes straight to game over.
        Player.Crash();
        Assert.True(Shown("GUIGameOver"));
        Assert.False(Shown("GUIOneMoreChance"));
    }

    [Fact]
    public void ReloadBuildsTheSceneAnew()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Play");
        Player.Crash();
        RoadPart oldPart = Parts()[0];
        Car oldCar = Car.instance;
        Player.Do("click SecondChance");
        Player.Crash();
        Player.Do("click Reload");

        Assert.Equal(states.MENU, GameplayController.instance.state);
        // A destroyed Unity object compares equal to null, so these show that the reload destroyed
        // the old part and car.
        Assert.True(oldPart == null);
        Assert.True(oldCar == null);
        // The new car stands at its start (0, 1, -1.5) in the menu, and a new run moves it past y
        // 2 within a second.
        Assert.Equal(new Vector3(0, 1, -1.5f), Player.car.position);
        Assert.True(Shown("PanelMenu"));
        Assert.False(Shown("GUIGameOver"));
        Player.Do("click Play");
        Player.Do("wait 1");
        Assert.Equal(states.PLAY, GameplayController.instance.state);
        Assert.True(Player.car.position.y > 2f);
    }

    [Fact]
    public void TheLevelUpPartSpeedsTheCarUpAndItsStarsComeBack()
    {
        Player.Open(Scenes.Game);
        Camera cam = Camera.main;
        Color start = cam.backgroundColor;
        Player.Do("click Play");
        while (!Shown("PanelLevelUp")) { Assert.True(Player.Swing()); }
        RoadPartLevelup part = Object.FindObjectOfType<RoadPartLevelup>();
        Transform starsParent = part.transform.Find("Stars");
        Transform[] stars = Enumerable.Range(0, 3).Select(starsParent.GetChild).ToArray();
        Vector3 laidAt = part.transform.position;
        // By the time the panel shows, three special points are collected and the part's three
        // stars are hidden.
        Assert.Equal(3, ScoreHandler.instance.specialPoints);
        Assert.All(stars, s => Assert.False(s.gameObject.activeSelf));
        Player.Do("wait 0.6");
        // Within 0.6 s the background has taken another color from ColorsManager's list.
        Assert.Contains(cam.backgroundColor, ColorsManager.instance.colors);
        Assert.NotEqual(start, cam.backgroundColor);
        Player.Do("wait 1");
        Assert.False(Shown("PanelLevelUp"));
        Assert.True(Player.Swing());
        Assert.True(Player.Swing());
        // Two swings after the level up, the speed is 6.5 to 6.75, above the 5.85 to 6.15 that the
        // first test sees before any level up.
        Assert.InRange(Velocity.magnitude, 6.5f, 6.75f);

        // The next level-up part is the same pooled copy, laid again with its stars shown.
        for (int i = 0; i < 30 && Vector2.Distance(part.transform.position, laidAt) < 1f; i++) { Assert.True(Player.Swing()); }
        // The loop above stops once the part lies at least 1 unit from where it was first laid, or
        // after 30 swings; the same object is then in use again, with its stars shown.
        Assert.True(part.gameObject.activeSelf);
        Assert.All(stars, s => Assert.True(s.gameObject.activeSelf));
    }

    [Fact]
    public void ALevelUpPartTurnedSlightlyAlignsTheCarAcrossItsRoad()
    {
        Player.Open(Scenes.Game);
        // A copy a few degrees off upright across the car's way, on a level of its own, its align point right of the car.
        GameObject part = Object.Instantiate(Player.Find("LevelController").transform.Find("RoadLevelUp").gameObject, null);
        part.transform.position = new Vector3(0, 3, 10);
        // An angle of 350 is 10 degrees clockwise from upright.
        part.transform.eulerAngles = new Vector3(0, 0, 350);
        part.SetActive(true);
        Player.Do("click Play");
        Assert.True(Player.WaitUntil(() => Shown("PanelLevelUp"), 2));
        Player.Do("wait 1");
        // The car started at x 0, so ending between 0.5 and 1.05 means it moved right, toward the
        // align point.
        Assert.InRange(Player.car.position.x, 0.5f, 1.05f);
    }

    [Fact]
    public void TheCarChangesLevelAndTheCameraFollowsIt()
    {
        Player.Open(Scenes.Game);
        BoxCollider2D view = Camera.main.GetComponent<BoxCollider2D>();
        // The view box matches the screen: 16 units high and 16 * 1080 / 1920 = 9 wide, to three
        // decimals.
        Assert.Equal(16f * 1080 / 1920, view.size.x, 3);
        Assert.Equal(16f, view.size.y, 3);
        Player.Do("click Play");
        Assert.Equal(-1.5f, Player.car.position.z);
        Assert.True(Player.WaitUntil(() => Player.car.position.y > 7f, 5));
        // Once past y 7 the car moves from z -1.5 to z -4.5, three units further back.
        Assert.Equal(-4.5f, Player.car.position.z);
        Player.Do("wait 0.5");
        Vector3 car = Player.car.position, cam = Camera.main.transform.position;
        // Half a second later the camera has the car's x, sits 1 above it and 10 further back in
        // z.
        Assert.Equal(new Vector3(car.x, car.y + 1, car.z - 10), cam);
    }

    [Fact]
    public void TheShopSellsAndSelectsCarLooks()
    {
        Player.Open(Scenes.Game);
        SpriteRenderer carSprite = Player.Find("CarSprite").GetComponent<SpriteRenderer>();
        Player.Do("click Shop");
        Assert.Equal(BramerexGameManager.GameState.shop, BramerexGameManager.instance.gameState);
        Assert.False(carSprite.enabled);
        Assert.False(carSprite.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Player.Do("wait 0.1");
        ItemView[] tiles = Enumerable.Range(1, 3).Select(i => Player.Find("Item" + i).GetComponent<ItemView>()).ToArray();
        // The tile prices read 1, 2 and 3; the first tile is white and highlighted, and the second
        // is black.
        Assert.Equal(new[] { "1", "2", "3" }, tiles.Select(t => t.ValueText.text));
        Assert.Equal(Color.white, tiles[0].ItemImg.color);
        Assert.Equal(Color.black, tiles[1].ItemImg.color);
        Assert.True(tiles[0].highlightImg.gameObject.activeSelf);

        Player.Do("click Item2");
        // Clicking a tile not yet bought leaves the chosen item at 0; after Buy2 the same click
        // chooses it, turns its tile white and moves the highlight.
        Assert.Equal(0, GamePlayerPrefs.GetCurrItem());
        Player.Do("click Buy2");
        Assert.Contains("Car2", ShopHandler.instance.GetBoughtItemsNames());
        Player.Do("click Item2");
        Assert.Equal(1, GamePlayerPrefs.GetCurrItem());
        Assert.Equal(Color.white, tiles[1].ItemImg.color);
        Assert.True(tiles[1].highlightImg.gameObject.activeSelf);
        Assert.False(tiles[0].highlightImg.gameObject.activeSelf);

        Player.Do("click CloseShop");
        Assert.Equal(BramerexGameManager.GameState.game, BramerexGameManager.instance.gameState);
        Assert.True(carSprite.enabled);
        Assert.Same(Player.Find("Car2").GetComponent<SpriteRenderer>().sprite, carSprite.sprite);
    }

    [Fact]
    public void ShareHandsTheScreenshotAndMessageToTheShareSheet()
    {
        Player.Open(Scenes.Game);
        Player.Do("click Share");
        // The logged line carries the fixed screen size 1080x1920 and ShareManager's share
        // message.
        Assert.True(Player.Logged("NativeShare: screenshot 1080x1920 with text: " + ShareManager.instance.shareMessage));
    }

    [Fact]
    public void TheTextPromptRisesAndFadesAtTheTouchPoint()
    {
        Player.Open(Scenes.Game);
        GameObject canvas = Player.Find("Canvas");
        Player.Do("down 648 960");
        TextPrompt.Instance.ShowText(null, "+1", canvas.transform);
        var rect = TextPrompt.Instance.GetComponent<RectTransform>();
        var text = TextPrompt.Instance.GetComponent<Text>();
        // The touch at (648, 960) lies 648 - 540 = 108 right of the centre of the 1080 by 1920
        // screen and level with it, which the anchored position matches.
        Assert.Equal(108f, rect.anchoredPosition.x, 2);
        Assert.Equal(0f, rect.anchoredPosition.y, 2);
        Player.Do("wait 0.5");
        // After 0.5 s the prompt has risen 50 to 199 units and is still opaque; 1.6 s later it is
        // back at zero and fully transparent, its text kept.
        Assert.InRange(rect.anchoredPosition.y, 50f, 199f);
        Assert.Equal(1f, text.color.a, 2);
        Player.Do("wait 1.6");
        Assert.Equal(0f, rect.anchoredPosition.magnitude, 2);
        Assert.Equal(0f, text.color.a, 2);
        Assert.Equal("+1", text.text);

        Transform created = TextPrompt.Instance.CreateText();
        // CreateText puts a new white prompt under the canvas.
        Assert.Same(canvas.transform, created.parent);
        Assert.Equal(Color.white, created.GetComponent<Text>().color);
    }
}
