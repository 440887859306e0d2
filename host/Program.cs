// Starts Swoopy Bird on the engine stand-in and plays it from typed commands, one a line:
// touch NAME, level N, point X Y, tap, back, wait SECONDS, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Echoes each non-blank command after "&gt; ", so a transcript of input and output stays readable.
/// </summary>
public static class Program
{
    /// <summary>
    /// Names of the screen roots that Show prints. The "(Clone)" entries are the copies made when
    /// the ModeSelection and SelectLevel resources are instantiated, because a copy's name gains
    /// that suffix.
    /// </summary>
    static readonly string[] Screens = { "MainMenu", "GamePlay", "Pause", "PauseMenu", "GameOver", "ModeSelection(Clone)", "SelectLevel(Clone)" };
    /// <summary>
    /// Hazard names are compared after "(Clone)" is removed, so pooled copies and originals match
    /// the same entry.
    /// </summary>
    static readonly string[] Hazards = { "Eagle", "Warning", "Monkey", "Snake", "BeeHive", "SeeSaw", "FallingTrunk", "Jaguar", "TNT", "CoconutBunch", "Hunter", "Caveman", "RotatingTree" };

    /// <summary>
    /// Builds the scene and steps one frame before the first command. Every command that acts on
    /// the game steps at least one more frame, so its effect is visible to the next "show".
    /// </summary>
    public static void Main()
    {
        Scene.Build();
        Engine.Frame();
        string line;
        // Reading stops at end of input or once Engine.quit is set, even if more lines remain.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one separator. Blank lines are skipped before the echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line);
            // With a single word the argument is empty. The word-count check keeps words[1] in
            // range.
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "touch":
                    Touch(GameObject.Find(argument));
                    break;
                case "level":
                    // Finds the level button whose number prints exactly as typed. When no level
                    // page is open nothing matches, and Touch prints its message.
                    Touch(Object.FindObjectsOfType<LevelNumber>().Where(l => l.number.ToString() == argument).Select(l => l.gameObject).FirstOrDefault());
                    break;
                case "point":
                    // X is the second word and Y is the last word. "point 3" therefore touches (3,
                    // 3). A number that does not parse falls through to the usage line.
                    if (!Number(argument, out float x) || !Number(words[words.Length - 1], out float y)) goto default;
                    Engine.TouchPoint(x, y);
                    Engine.Frame();
                    break;
                case "tap":
                    Engine.Tap();
                    Engine.Frame();
                    break;
                case "back":
                    Engine.Press(KeyCode.Escape);
                    Engine.Frame();
                    break;
                case "wait":
                    if (!Number(argument, out float seconds)) goto default;
                    Engine.Run(seconds);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: touch NAME, level N, point X Y, tap, back, wait SECONDS, show, quit");
                    break;
            }
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same way whatever the machine's locale is.
    /// </summary>
    static bool Number(string text, out float number)
    {
        return float.TryParse(text, CultureInfo.InvariantCulture, out number);
    }

    /// <summary>
    /// A missing target is reported and no frame is stepped, so game time does not advance.
    /// </summary>
    static void Touch(GameObject target)
    {
        if (target == null)
        {
            Console.WriteLine("nothing by that name is on screen");
            return;
        }
        Engine.Touch(target);
        Engine.Frame();
    }

    static void Show()
    {
        GameManager game = GameManager.getInstance();
        Bird bird = game.BirdRef.GetComponent<Bird>();
        Console.WriteLine("mode " + GameManager.GameMode + ", level " + game.CurrentLevel + ", time scale " + Time.timeScale);
        Console.WriteLine("bird " + bird.transform.position + ", " + Bird.Meters + " M, coins " + game.GetCollectedCoins()
                          + (bird.IsFeatherLess ? ", featherless" : ", feathered") + ", hud \"" + game.DistanceRef.GetComponent<GUIText>().text + "\"");
        // Screens are found by exact name anywhere in the hierarchy. Each one is printed with its
        // visible contents.
        foreach (GameObject screen in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => Screens.Contains(g.name)))
        {
            List<string> parts = new List<string>();
            Describe(screen.transform, parts);
            Console.WriteLine("screen " + screen.name + ": " + string.Join(" ", parts));
        }
        foreach (string call in Engine.Gui) Console.WriteLine("gui " + call);
        // Only trunks no more than 1 unit behind the bird count. The nearest three by x are
        // printed.
        foreach (Trunk trunk in Object.FindObjectsOfType<Trunk>().Where(t => t.transform.position.x > Bird.xPosition - 1).OrderBy(t => t.transform.position.x).Take(3))
        {
            GameObject top = trunk.transform.Find("Top").gameObject, bottom = trunk.transform.Find("Bottom").gameObject;
            // Trunk halves are 8 tall (see Scene), so the gap's lower edge is the bottom half's y
            // + 4 and its upper edge is the top half's y − 4. An inactive half leaves the gap open
            // to the floor or the sky.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "trunk at x {0:F1}: gap from {1} to {2}", trunk.transform.position.x,
                bottom.activeSelf ? (bottom.transform.position.y + 4).ToString("F1", CultureInfo.InvariantCulture) : "the floor",
                top.activeSelf ? (top.transform.position.y - 4).ToString("F1", CultureInfo.InvariantCulture) : "the sky"));
        }
        // Hazards are listed only in a window from 2 units behind the bird to 16 ahead of it.
        foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => Hazards.Contains(t.name.Replace("(Clone)", ""))
                 && t.position.x > Bird.xPosition - 2 && t.position.x < Bird.xPosition + 16))
            Console.WriteLine("hazard " + t.name.Replace("(Clone)", "") + " at " + t.position);
    }

    /// <summary>
    /// Walks children depth first and appends them in hierarchy order. A level entry is checked
    /// before a button, and a button before a sprite.
    /// </summary>
    static void Describe(Transform parent, List<string> parts)
    {
        foreach (Transform child in parent)
        {
            // Skipping here also skips the whole subtree, because the recursion below is never
            // reached.
            if (!child.gameObject.activeInHierarchy) continue;
            LevelNumber level = child.GetComponent<LevelNumber>();
            SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
            // A negative star count is shown as locked. Zero or more is printed as a star count.
            if (level != null)
                parts.Add("[level " + level.number + (level.stars < 0 ? " locked]" : " stars " + level.stars + "]"));
            else if (child.GetComponent<Button>() != null)
                parts.Add("[" + child.name + "]");
            else if (sprite != null && sprite.sprite != null)
                parts.Add(child.name + "=" + sprite.sprite.name);
            Describe(child, parts);
        }
    }
}
