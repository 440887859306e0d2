/*
 * Plays the game end to end through the Game harness, with one fact per feature and one theory
 * case for each hazard number from 1 to 24. Each test opens a fresh Game in a using block, so the
 * settings file and engine start new, and Dispose checks that no engine errors occurred. Tests
 * needing saved progress or settings write PlayerPrefs and then call Launch again. Results are
 * read from scene objects, game state and the captured console lines such as "sound: ..." or "ads:
 * ...".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Modes = GameManager.GameModes;

// One test for each thing the game does, played as a player would.
public class JobTests
{
    /// <summary>
    /// Stores a launch count and a first-launch time the given number of days back, as DateTime
    /// ticks in text.
    /// </summary>
    static void FirstLaunchDaysAgo(int days, int launches)
    {
        PlayerPrefs.SetInt("App-Launch", launches);
        PlayerPrefs.SetString("App-First-Launch", DateTime.Now.AddDays(-days).Ticks.ToString());
    }

    [Fact]
    public void Launch()
    {
        using (Game game = new Game())
        {
            PlayerPrefs.SetFloat("Music-Volume", 60);
            FirstLaunchDaysAgo(3, 5);
            // Drops what the constructor's launch printed, so only the second launch is checked.
            // The stored 60 is heard as 0.6, and the launch count goes from 5 to 6.
            game.Output();
            game.Launch();
            string output = game.Output();
            Assert.Contains("games service: signed in", output);
            Assert.Contains("sound: play MenuMusic at volume 0.6", output);
            Assert.Equal(6, PlayerPrefs.GetInt("App-Launch"));
            Assert.NotNull(GameObject.Find("RateUs(Clone)"));
        }
    }

    [Fact]
    public void MainMenuButtons()
    {
        using (Game game = new Game())
        {
            game.Touch("Connect");
            Assert.Null(GameObject.Find("Connect"));
            // Each button must print a line containing its paired text. Output clears the buffer,
            // so a line cannot match a later button.
            Dictionary<string, string> effects = new Dictionary<string, string> {
                { "Invite", "facebook: app request" }, { "HighScores", "games service: leaderboards shown" },
                { "Share", "share: Swoopy Bird" }, { "Rate", "open url: market://details?id=com.elreno.swoopybird" },
                { "Facebook", "open url: http://www.facebook.com/" }, { "GooglePlus", "open url: https://plus.google.com/" },
                { "Twitter", "open url: https://twitter.com/" }, { "Achievements", "games service: achievements shown" } };
            foreach (KeyValuePair<string, string> effect in effects)
            {
                game.Touch(effect.Key);
                Assert.Contains(effect.Value, game.Output());
            }
            game.Touch("Settings");
            Assert.NotNull(GameObject.Find("Settings(Clone)"));
            // GUI button 0 closes the settings window, as the Settings test checks.
            game.PressGui(0);
            game.Touch("Play");
            Assert.Equal(Modes.ModeSelection, game.Mode);
        }
    }

    [Fact]
    public void BackKey()
    {
        using (Game game = new Game())
        {
            // Back leaves one screen at a time. At the menu the first Back shows an interstitial
            // and only the second one quits.
            game.Play(0);
            game.Back();
            Assert.Equal(Modes.ModeSelection, game.Mode);
            game.Touch("ClassicMode");
            game.Back();
            Assert.Equal(Modes.ModeSelection, game.Mode);
            game.Back();
            Assert.Equal(Modes.Menu, game.Mode);
            game.Output();
            game.Back();
            Assert.Contains("ads: interstitial shown", game.Output());
            Assert.False(Engine.quit);
            game.Back();
            Assert.True(Engine.quit);
        }
    }

    [Fact]
    public void ModeSelection()
    {
        using (Game game = new Game())
        {
            PlayerPrefs.SetInt("Score_0", 123);
            PlayerPrefs.SetInt("Star_1", 3);
            PlayerPrefs.SetInt("Star_2", 2);
            game.Launch();
            game.Touch("Play");
            // The best survival score 123 is drawn one digit per object, from Meters1 to Meters3;
            // no Meters0 is found.
            Assert.Equal(new[] { null, "1", "2", "3" }, new[] { 0, 1, 2, 3 }.Select(i => game.Sprite("Meters" + i)));
            Assert.Equal(new[] { null, null, "5", "6", "6", null }, new[] { 0, 1, 2, 3, 4, 5 }.Select(i => game.Sprite("Stars" + i)));
            game.Touch("ClassicMode");
            Assert.Equal(Modes.LevelSelection, game.Mode);
            game.Touch("ExitSelectLevel");
            game.Touch("SurvivalMode");
            Assert.Equal(Modes.Ready, game.Mode);
            game.Back();
            game.Touch("ExitSelectMode");
            Assert.Equal(Modes.Menu, game.Mode);
        }
    }

    [Fact]
    public void LevelSelection()
    {
        using (Game game = new Game())
        {
            // i % 3 + 1 gives 2, 3, 1 and 2 stars for levels 1 to 4. After them, level 5 reports 0
            // stars and level 6 reports -1.
            for (int i = 1; i <= 4; i++) PlayerPrefs.SetInt("Star_" + i, i % 3 + 1);
            game.Launch();
            game.Touch("Play");
            game.Touch("ClassicMode");
            game.Wait(1);
            LevelNumber[] items = Object.FindObjectsOfType<LevelNumber>();
            Assert.Equal(Enumerable.Range(1, 20), items.Select(l => l.number));
            Assert.Equal(new[] { 2, 3, 1, 2, 0, -1 }, items.Take(6).Select(l => l.stars));
            Assert.Null(GameObject.Find("PrevPage"));
            // A touch followed by a single frame, then a full touch, still ends on the page
            // holding only 21 and 22.
            Engine.Touch(GameObject.Find("NextPage"));
            Engine.Frame();
            game.Touch("NextPage");
            game.Wait(1);
            Assert.Equal(new[] { 21, 22 }, Object.FindObjectsOfType<LevelNumber>().Select(l => l.number));
            Assert.Null(GameObject.Find("NextPage"));
            game.Touch("PrevPage");
            game.Wait(1);
            // Level 6, with -1 stars, does not start. Level 5 does start, and this removes the
            // SelectLevel objects.
            game.TouchLevel(6);
            Assert.Equal(Modes.LevelSelection, game.Mode);
            game.TouchLevel(5);
            Assert.Equal(Modes.Ready, game.Mode);
            Assert.Equal(5, game.Manager.CurrentLevel);
            Assert.Null(GameObject.FindGameObjectWithTag("SelectLevel"));
        }
    }

    [Fact]
    public void SurvivalRun()
    {
        using (Game game = new Game())
        {
            game.Touch("Connect");
            game.Play(0);
            // The first trunk is the one with the largest x below 10. Its Top piece sits 4 above
            // column 1 of the map's first row, to three decimals.
            Trunk first = Object.FindObjectsOfType<Trunk>().OrderBy(t => t.transform.position.x).Last(t => t.transform.position.x < 10);
            Assert.Equal(LevelMap.GetLevelMap(0)[0, 1], first.transform.Find("Top").position.y - 4, 3);
            game.Fly(1);
            Assert.Equal(Bird.Meters + " M", game.Manager.DistanceRef.GetComponent<GUIText>().text);
            // Steering toward -10 flaps only below that height, so the bird falls and the run
            // ends. The score is then drawn, saved as the best and reported with level 0.
            game.Fly(30, -10);
            game.Wait(2);
            int meters = Bird.Meters;
            Assert.True(meters > 0);
            Assert.Equal(meters.ToString(), game.Sprite("Score0"));
            Assert.Equal(meters, ScoreManager.current.GetBestScore(0));
            string output = game.Output();
            Assert.Contains("facebook: POST /me/scores score=" + meters, output);
            Assert.Contains("games service: score " + meters + " reported to survival", output);
            Assert.Contains("&level=0&score=" + meters + "&", output);
            // A retry flown for 8 seconds before falling must go more than 10 meters further and
            // replace the best score.
            game.Touch("GameOverRetry");
            game.Fly(8);
            game.Fly(30, -10);
            game.Back();
            Assert.True(Bird.Meters > meters + 10);
            Assert.Equal(Bird.Meters, ScoreManager.current.GetBestScore(0));
        }
    }

    [Fact]
    public void ClassicRun()
    {
        using (Game game = new Game())
        {
            game.Play(1);
            float[,] map = LevelMap.GetLevelMap(1);
            // The first trunk stands at 5 plus column 0 of row 0, with its top 4 above column 1.
            Trunk first = Object.FindObjectsOfType<Trunk>().First(t => t.transform.position.x == 5 + map[0, 0]);
            Assert.Equal(map[0, 1], first.transform.Find("Top").position.y - 4, 3);
            while (game.Manager.GetCollectedCoins() == 0 && game.Flying) game.Steer();
            Assert.NotNull(GameObject.Find("CoinSparkle(Clone)"));
            game.Fly(2);
            Assert.Contains("sound: Coin ", game.Printed);
            Assert.Contains("sound: Flap ", game.Printed);
            Assert.Equal(game.Manager.GetCollectedCoins().ToString(), game.Manager.DistanceRef.GetComponent<GUIText>().text);
            game.Fly(60);
            Assert.Equal(Modes.LevelCleared, game.Mode);
        }
    }

    [Fact]
    public void LevelCleared()
    {
        using (Game game = new Game())
        {
            // Three stars each on levels 1 to 3 open level 4.
            for (int i = 1; i <= 3; i++) PlayerPrefs.SetInt("Star_" + i, 3);
            game.Launch();
            game.Touch("Connect");
            game.Play(4);
            game.Fly(60);
            Assert.Equal(Modes.LevelCleared, game.Mode);
            Assert.Equal(5, game.Manager.LevelUnlockEffect);
            int coins = game.Manager.GetCollectedCoins();
            // Stars start at 3. One is lost if IsFeatherLess is set, and one if at most 92% of the
            // coins were taken: 46 of 50 is exactly 92% and costs a star.
            int stars = 3 - (game.Bird.IsFeatherLess ? 1 : 0) - (coins <= Hazard.getInstance().GetTotalCoins() * 0.92f ? 1 : 0);
            // Each coin is worth 53, times 1.5 rounded down unless IsFeatherLess is set. So 41
            // coins give 2173, or 3259 from 3259.5.
            int score = game.Bird.IsFeatherLess ? coins * 53 : Mathf.FloorToInt(coins * 53 * 1.5f);
            // Five seconds let the result screen finish: one "sound: Star " line per star, a label
            // ending in the score, the reports and an interstitial.
            game.Wait(5);
            string output = game.Output();
            Assert.Equal(stars, ScoreManager.current.GetLevelStars(4));
            Assert.Equal(score, ScoreManager.current.GetBestScore(4));
            Assert.Equal(stars, output.Split('\n').Count(l => l.StartsWith("sound: Star ")));
            Assert.Contains(Engine.Gui, g => g.StartsWith("label") && g.EndsWith(" " + score));
            Assert.Contains("facebook: POST /me/swoopybird:complete?", output);
            Assert.Contains("reported to classic", output);
            Assert.Contains("&level=4&score=" + score + "&", output);
            Assert.Contains("ads: interstitial shown", output);
            // Button 0 shares the result and button 1 returns to level selection. There level 5
            // shows 0 stars at full scale after the unlock sound.
            game.PressGui(0);
            Assert.Contains("facebook: feed: I just completed Level 4", game.Output());
            game.PressGui(1);
            Assert.Equal(Modes.LevelSelection, game.Mode);
            game.Wait(2);
            LevelNumber unlocked = Object.FindObjectsOfType<LevelNumber>().First(l => l.number == 5);
            Assert.Equal(0, unlocked.stars);
            Assert.Equal(1, unlocked.transform.localScale.x, 3);
            Assert.Contains("sound: LevelUnlock", game.Output());
        }
    }

    [Fact]
    public void Pause()
    {
        using (Game game = new Game())
        {
            game.Play(1);
            game.Fly(1);
            game.Touch("Pause");
            Assert.Equal(Modes.Pause, game.Mode);
            // Time is stopped, so a second of waiting leaves the bird's x unchanged.
            Assert.Equal(0, Time.timeScale);
            float x = Bird.xPosition;
            game.Wait(1);
            Assert.Equal(x, Bird.xPosition);
            game.Touch("Resume");
            Assert.Equal(Modes.Fly, game.Mode);
            game.Fly(0.5f);
            Assert.True(Bird.xPosition > x);
            // Back during a run pauses it. PauseReload restarts at Ready with x 0, and
            // PauseBackMenu goes to level selection.
            game.Back();
            Assert.Equal(Modes.Pause, game.Mode);
            game.Touch("PauseReload");
            Assert.Equal(Modes.Ready, game.Mode);
            Assert.Equal(0, Bird.xPosition);
            game.Fly(0.5f);
            game.Touch("Pause");
            game.Touch("PauseBackMenu");
            Assert.Equal(Modes.LevelSelection, game.Mode);
            game.Wait(1);
            game.TouchLevel(1);
            game.Fly(0.5f);
            // The first Back pauses and the second leaves the run, which must set the time scale
            // back to 1.
            game.Back();
            game.Back();
            Assert.Equal(Modes.LevelSelection, game.Mode);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void ClassicGameOver()
    {
        using (Game game = new Game())
        {
            game.Play(1);
            // A classic fall shows the classic panel, a dust effect that is gone a second later,
            // and a reported score of 0.
            game.Fly(30, -10);
            Assert.Equal(Modes.Dead, game.Mode);
            Assert.NotNull(GameObject.Find("Dust(Clone)"));
            Assert.NotNull(GameObject.Find("ClassicGameOver"));
            Assert.Null(GameObject.Find("SurvivalGameOver"));
            Assert.Contains("&level=1&score=0&", game.Output());
            game.Wait(1);
            Assert.Null(GameObject.Find("Dust(Clone)"));
            game.Touch("GameOverRetry");
            Assert.Equal(Modes.Ready, game.Mode);
            Assert.Null(GameObject.Find("GameOver"));
            game.Fly(30, -10);
            game.Touch("GameOverBack");
            Assert.Equal(Modes.LevelSelection, game.Mode);
        }
    }

    [Fact]
    public void Settings()
    {
        using (Game game = new Game())
        {
            game.Touch("Settings");
            // Button 0 closes the window, buttons 1 and 2 lower and raise sound, and buttons 3 and
            // 4 do the same for music, each in steps of 20.
            game.PressGui(1);
            Assert.Equal(80, Util.SoundVolume);
            Assert.Contains("texture VolumeBar4 ", string.Join(";", Engine.Gui));
            // Music stops at 0 and shows the mute texture. Sound goes up from 80 but stops at 100.
            // Music 20 is heard as 0.2.
            for (int i = 0; i < 6; i++) game.PressGui(3);
            Assert.Equal(0, Util.MusicVolume);
            Assert.Contains("texture Mute ", string.Join(";", Engine.Gui));
            game.PressGui(2);
            game.PressGui(2);
            Assert.Equal(100, Util.SoundVolume);
            game.PressGui(4);
            Assert.Equal(0.2f, game.Manager.GetComponent<AudioSource>().volume, 3);
            game.PressGui(0);
            Assert.Null(GameObject.Find("Settings(Clone)"));
            Assert.True(game.Manager.IsActive);
            Assert.Contains("Sound-Volume=100", File.ReadAllText(PlayerPrefs.path));
        }
    }

    [Fact]
    public void RateUs()
    {
        using (Game game = new Game())
        {
            // Button 0 declines the rating without opening a URL, and button 1 opens the store
            // page. Once rated, the launch conditions from the Launch test no longer show the
            // prompt.
            game.Manager.ShowRateGame();
            game.Wait(0.1f);
            game.PressGui(0);
            Assert.Null(GameObject.Find("RateUs(Clone)"));
            Assert.True(game.Manager.IsActive);
            Assert.DoesNotContain("open url", game.Output());
            game.Manager.ShowRateGame();
            game.Wait(0.1f);
            game.PressGui(1);
            Assert.Contains("open url: market://details?id=com.elreno.swoopybird", game.Output());
            FirstLaunchDaysAgo(3, 5);
            game.Launch();
            Assert.True(game.Manager.IsRated);
            Assert.Null(GameObject.Find("RateUs(Clone)"));
        }
    }

    [Fact]
    public void SavedDataSurvivesARestart()
    {
        using (Game game = new Game())
        {
            ScoreManager.current.OnLevelCompleted(4, 2, 700, false);
            Util.MusicVolume = 40;
            Util.SaveData();
            string id = AdRotatorConfig.current.randomId;
            // Engine.Reset followed by a launch on the same settings file stands for a restart.
            // The count 2 covers the constructor's launch and this one.
            Engine.Reset();
            game.Launch();
            Assert.Equal(700, ScoreManager.current.GetBestScore(4));
            Assert.Equal(2, ScoreManager.current.GetLevelStars(4));
            Assert.Equal(5, ScoreManager.current.GetLastUnlockedLevel());
            Assert.Equal(40, Util.MusicVolume);
            Assert.Equal(2, Util.AppLaunchCount);
            Assert.Equal(id, AdRotatorConfig.current.randomId);
        }
    }

    [Fact]
    public void Ads()
    {
        using (Game game = new Game())
        {
            // Starting a run requests an interstitial and dying shows it. ShowInterstitials(false)
            // shows none.
            game.Play(0);
            Assert.Contains("ads: interstitial requested", game.Output());
            game.Fly(30, -10);
            Assert.Contains("ads: interstitial shown", game.Output());
            MyAdRotator.current.ShowInterstitials(false);
            Assert.DoesNotContain("ads: interstitial shown", game.Output());
        }
    }

    [Fact]
    public void Scenery()
    {
        using (Game game = new Game())
        {
            game.Play(0);
            // Flight moves the floor past 20, shifts the mountain and turns the sun. PauseReload
            // puts the floor back at -10 and the mountain at 0.
            GameObject floor = GameObject.Find("Floor0"), mountain = GameObject.Find("Mountain0"), sun = GameObject.Find("Sun");
            game.Fly(8);
            Assert.True(floor.transform.position.x > 20);
            Assert.NotEqual(0, mountain.transform.position.x);
            Assert.NotEqual(0, sun.transform.rotation.eulerAngles.z);
            game.Touch("Pause");
            game.Touch("PauseReload");
            Assert.Equal(-10, floor.transform.position.x);
            Assert.Equal(0, mountain.transform.position.x);
        }
    }

    public static IEnumerable<object[]> Actions { get { return Enumerable.Range(1, 24).Select(a => new object[] { a }); } }

    [Theory]
    [MemberData(nameof(Actions))]
    public void Hazards(int action)
    {
        using (Game game = new Game())
        {
            // One star on each of levels 1 to 22 makes every one of them selectable.
            for (int i = 1; i <= 22; i++) PlayerPrefs.SetInt("Star_" + i, 1);
            game.Launch();
            // Picks the first level with this hazard number in column 2 of some map row. A number
            // found in no map makes First throw.
            int level = Enumerable.Range(1, 22).First(l => Enumerable.Range(0, LevelMap.GetLevelMap(l).GetLength(0)).Any(r => LevelMap.GetLevelMap(l)[r, 2] == action));
            float[,] map = LevelMap.GetLevelMap(level);
            float x = 5;
            // Starting from 5, x adds column 0 of each row up to and including the first hazard
            // row. Offsets 3 and 4 with the hazard in row 1 give 12.
            for (int r = 0; r == 0 || map[r - 1, 2] != action; r++) x += map[r, 0];
            game.Play(level);
            Func<bool> acted = Acted(action, x, game);
            bool seen = false;
            // Steers for up to 120 seconds of 60 frames, stopping when the run ends or the hazard
            // is seen.
            for (int f = 0; f < 120 * 60 && game.Flying && !seen; f++)
            {
                game.Bird.IsFeatherLess = false;
                game.Steer();
                seen = acted();
            }
            Assert.True(seen, "level " + level + " at x " + x);
        }
    }

    static Func<bool> Acted(int action, float x, Game game)
    {
        // changed keeps the first value seen for each key. It turns true once a later value
        // differs from it by more than 0.05.
        Dictionary<object, float> first = new Dictionary<object, float>();
        Func<object, float, bool> changed = (key, value) => {
            if (!first.ContainsKey(key)) first[key] = value;
            return Mathf.Abs(first[key] - value) > 0.05f;
        };
        // at finds the first object whose name starts with the text and whose x is within 0.7 of
        // the position. part gets a child of the trunk at x.
        Func<string, float, GameObject> at = (name, position) => Object.FindObjectsOfType<Transform>()
            .Where(t => t.name.StartsWith(name) && Mathf.Abs(t.position.x - position) < 0.7f).Select(t => t.gameObject).FirstOrDefault();
        Func<string, Transform> part = name => at("Trunk", x) == null ? null : at("Trunk", x).transform.Find(name);
        Func<bool> moved = () => part("Top") != null && changed(part("Top"), part("Top").position.y);
        // thrown needs a monkey within 1 of x whose coconut is loose. stuck needs a shooter whose
        // projectile moved along x and is kinematic again.
        Func<bool> thrown = () => Object.FindObjectsOfType<Monkey>().Any(m => Mathf.Abs(m.transform.position.x - x) < 1 && !m.Coconut.rigidbody2D.isKinematic);
        Func<float, bool> stuck = position => Object.FindObjectsOfType<Shooter>().Any(s => Mathf.Abs(s.transform.position.x - position) < 0.7f
            && changed(s, s.Projectile.transform.position.x) && s.Projectile.rigidbody2D.isKinematic);
        // The closure keeps warned, so a warning seen on an earlier frame still counts when an
        // eagle reaches the bird.
        bool warned = false;
        switch (action)
        {
            case 2: return () => {
                warned |= Object.FindObjectsOfType<Warning>().Any(w => w.renderer.enabled);
                return warned && Object.FindObjectsOfType<Eagle>().Any(e => Mathf.Abs(e.transform.position.x - Bird.xPosition) < 1);
            };
            case 5: return () => thrown() && game.Printed.Contains("sound: MonkeyLaugh") && game.Printed.Contains("sound: Coconut");
            case 6: return () => part("Top") != null && !part("Top").gameObject.activeSelf;
            case 7: return () => part("Bottom") != null && !part("Bottom").gameObject.activeSelf;
            case 8: return () => Bird.StayNoMoveTime > 0;
            case 9: return () => Object.FindObjectsOfType<BeeHive>().Any(h => Mathf.Abs(h.transform.position.x - x) < 0.7f && !h.rigidbody2D.isKinematic);
            case 10: return () => at("Snake", x) != null && game.Printed.Contains("SnakeAttack");
            case 11: return () => Object.FindObjectsOfType<SeeSaw>().Any(s => Mathf.Abs(s.transform.position.x - x - 1) < 0.7f && !s.Wood.rigidbody2D.isKinematic);
            case 12: case 13: return () => !Hazard.getInstance().FallingTrunk.rigidbody2D.isKinematic;
            case 14: return () => at("Jaguar", x - 0.5f) != null;
            case 15: return () => Object.FindObjectsOfType<TNT>().Any(t => Mathf.Abs(t.transform.position.x - x) < 0.7f && t.ExplodedRef.activeSelf);
            case 16: return () => thrown() && moved();
            case 17: return () => at("CoconutBunch", x) != null;
            case 20: case 21: case 22: return () => stuck(x);
            // This shooter stands 25 before x, and its loose projectile must move toward larger x.
            case 23: return () => Object.FindObjectsOfType<Shooter>().Any(s => Mathf.Abs(s.transform.position.x - x + 25) < 0.7f
                && !s.Projectile.rigidbody2D.isKinematic && s.Projectile.rigidbody2D.velocity.x > 0);
            case 24: return () => Object.FindObjectsOfType<RotatingTree>().Any(t => Mathf.Abs(t.transform.position.x - x) < 0.7f
                && changed(t, t.transform.rotation.eulerAngles.z) && changed(t.transform, t.transform.position.y));
            // Hazards 1, 3, 4, 18 and 19 pass when the top of the trunk at x moves vertically.
            default: return moved;
        }
    }
}
