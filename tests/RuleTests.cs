/*
 * Tests the game's rules by driving a fresh Game fixture through levels, launches and network
 * calls, and then checking scores, stars, prompts and logged output. Each test opens its own Game
 * in a using block, so the state a test sets up ends with that test. Tests read results through
 * singletons such as ScoreManager.current and Hazard.getInstance(), and through the text that
 * game.Output() has gathered.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;
using Modes = GameManager.GameModes;

// The rules the game rests on, their branches and edges.
public class RuleTests
{
    [Theory]
    [InlineData(false, 1, 3)]
    [InlineData(true, 1, 2)]
    [InlineData(false, 0.92f, 2)]
    [InlineData(true, 0, 1)]
    public void LevelClearedStarsAndScore(bool featherless, float coinShare, int stars)
    {
        using (Game game = new Game())
        {
            game.Play(1);
            int coins = Mathf.FloorToInt(Hazard.getInstance().GetTotalCoins() * coinShare);
            game.Manager.OnCoinCollect(coins);
            game.Manager.OnLevelCleared(featherless);
            Assert.Equal(stars, ScoreManager.current.GetLevelStars(1));
            // The score is 53 per coin, and 1.5 times that while the bird still has feathers. For
            // example, 10 coins give floor(10*53*1.5) = 795.
            Assert.Equal(featherless ? coins * 53 : Mathf.FloorToInt(coins * 53 * 1.5f), ScoreManager.current.GetBestScore(1));
        }
    }

    [Fact]
    public void ScoresKeepTheBestAndUnlockTheNextLevel()
    {
        using (Game game = new Game())
        {
            ScoreManager scores = ScoreManager.current;
            // A new fixture starts with level 4 as the last unlocked level. A run with zero stars
            // leaves that unchanged.
            Assert.Equal(4, scores.GetLastUnlockedLevel());
            scores.OnLevelCompleted(6, 0, 10, false);
            Assert.Equal(4, scores.GetLastUnlockedLevel());
            scores.OnLevelCompleted(6, 2, 300, false);
            // The weaker second run must not lower the kept 2 stars or the score of 300. It still
            // moves the unlock to level 7.
            scores.OnLevelCompleted(6, 1, 200, false);
            Assert.Equal(7, scores.GetLastUnlockedLevel());
            Assert.Equal(2, scores.GetLevelStars(6));
            Assert.Equal(300, scores.GetBestScore(6));
            scores.OnLevelCompleted(2, 3, 100, true);
            scores.OnLevelCompleted(0, 0, 50, true);
            // The classic total counts levels 6 and 2, so 300 + 100 = 400. The 50 from level 0
            // goes to survival instead. The star total is 2 + 3 = 5.
            Assert.Equal(400, scores.GetClassicModeTotalScore());
            Assert.Equal(5, scores.GetTotalCollectedStars());
            string output = game.Output();
            Assert.Contains("games service: score 400 reported to classic", output);
            Assert.Contains("games service: score 50 reported to survival", output);
            // The cloud save string is level:score:stars for each level from 0, and level 1 reads
            // 0:0.
            Assert.Contains("cloud save slot 0: 0:50:0;1:0:0;2:100:3;", output);
        }
    }

    [Theory]
    [InlineData(5, 3, false, true)]
    [InlineData(4, 3, false, false)]
    [InlineData(5, 2, false, false)]
    [InlineData(5, 3, true, false)]
    public void RatePromptAtLaunch(int launches, int days, bool rated, bool asked)
    {
        using (Game game = new Game())
        {
            PlayerPrefs.SetInt("App-Launch", launches);
            // Taking off one extra minute makes the elapsed time exceed the day count, rather than
            // equal it.
            PlayerPrefs.SetString("App-First-Launch", DateTime.Now.AddDays(-days).AddMinutes(-1).Ticks.ToString());
            PlayerPrefs.SetInt("RateUs", rated ? 1 : 0);
            game.Launch();
            // The prompt shows only with 5 launches, 3 days and no earlier rating. Failing any one
            // of these suppresses it.
            Assert.Equal(asked, GameObject.Find("RateUs(Clone)") != null);
        }
    }

    [Fact]
    public void RatePromptOnEveryFifthLevelUntilAsked()
    {
        using (Game game = new Game())
        {
            game.Manager.StartGame(5, false);
            game.Manager.OnLevelCleared(false);
            game.Wait(5);
            // On level 5 the rate prompt takes the place of the interstitial ad.
            Assert.NotNull(GameObject.Find("RateUs(Clone)"));
            Assert.DoesNotContain("interstitial shown", game.Output());
            game.PressGui(2);
            // Once the prompt has been answered through GUI button 2, level 10 gets the
            // interstitial and no prompt.
            game.Manager.StartGame(10, false);
            game.Manager.OnLevelCleared(false);
            game.Wait(5);
            Assert.Null(GameObject.Find("RateUs(Clone)"));
            Assert.Contains("interstitial shown", game.Output());
        }
    }

    [Fact]
    public void StatsPost()
    {
        using (Game game = new Game())
        {
            FacebookConnection.current.SubmitStats(3, 100, 2, false, 10, 5);
            game.Wait(0.1f);
            // The expected hash is the lowercase hex MD5 of the first three arguments joined with
            // colons, followed by the key.
            string hash = string.Concat(MD5.HashData(Encoding.UTF8.GetBytes("3:100:2:YOUR_STATS_HASH_KEY")).Select(b => b.ToString("x2")));
            Assert.Contains("post: http://www.game-studio.example/swoopybird/server/stats.php hash=" + hash + "&lb=2&stars=2&level=3&score=100&seconds=10&moves=5"
                + "&mode=1&version=1142&random=" + PlayerPrefs.GetString("Random-Id") + "&result=0&platform=Android", game.Output());
            // The post creates a 32-character Random-Id and stores it in PlayerPrefs.
            Assert.Equal(32, PlayerPrefs.GetString("Random-Id").Length);
        }
    }

    [Fact]
    public void BirdLosesFeathersThenDies()
    {
        using (Game game = new Game())
        {
            game.Play(1);
            while (!game.Bird.IsFeatherLess && game.Flying) game.Steer(6);
            Assert.Equal(Modes.Fly, game.Mode);
            Assert.Contains("sound: Hit", game.Output());
            game.Fly(10, 6);
            Assert.Equal(Modes.Dead, game.Mode);
            // PauseRetry gives the feathers back. Afterward, a fatal flight still leaves the bird
            // not featherless.
            game.Manager.PauseRetry();
            Assert.False(game.Bird.IsFeatherLess);
            game.Fly(10, -10);
            Assert.Equal(Modes.Dead, game.Mode);
            Assert.False(game.Bird.IsFeatherLess);
        }
    }

    [Fact]
    public void MissedCoinsGoBackToThePool()
    {
        using (Game game = new Game())
        {
            game.Manager.StartGame(17, false);
            // Moving the bird in 0.5 steps, up to 500, collects nothing, so the coin pool keeps
            // growing past 40.
            for (float x = 0; Hazard.getInstance().GetTotalCoins() <= 40 && x < 500; x += 0.5f)
            {
                Bird.xPosition = x;
                Engine.Frame();
            }
            Assert.Equal(0, game.Manager.GetCollectedCoins());
            Assert.True(Hazard.getInstance().GetTotalCoins() > 40);
        }
    }

    [Fact]
    public void LevelMapGivesHazardEveryLevel()
    {
        using (Game game = new Game())
        {
            for (int level = 0; level <= 22; level++)
            {
                float[,] map = LevelMap.GetLevelMap(level);
                game.Manager.StartGame(level, false);
                game.Wait(0.1f);
                // A level's first hazard is placed at x = 5 + map[0, 0].
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.position.x == 5 + map[0, 0]);
                // In any single level, type 14 may appear in at most 3 rows and type 17 in at most
                // 4.
                Assert.True(Enumerable.Range(0, map.GetLength(0)).Count(r => map[r, 2] == 14) <= 3 && Enumerable.Range(0, map.GetLength(0)).Count(r => map[r, 2] == 17) <= 4);
            }
            // Across levels 1 to 22, the hazard types used make up exactly 0 to 24, with none
            // missing.
            Assert.Equal(Enumerable.Range(0, 25), Enumerable.Range(1, 22).SelectMany(l => Enumerable.Range(0, LevelMap.GetLevelMap(l).GetLength(0))
                .Select(r => (int)LevelMap.GetLevelMap(l)[r, 2])).Distinct().OrderBy(a => a));
        }
    }
}
