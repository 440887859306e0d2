/*
 * Runs the game on the engine stub as tests need it. The constructor points PlayerPrefs at a new
 * temporary file, resets the engine, captures console output and launches once. Dispose undoes
 * this and fails the test if the engine counted errors. Launch can be called again after a test
 * writes PlayerPrefs. Touch, Back, PressGui and Play send input and then run the engine for a
 * fixed time, while Steer and Fly work one frame at a time. Tests share static engine state, so
 * the assembly attribute runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a fresh settings file, and plays it through the engine's input.
public class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Game()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Engine.Reset();
        Console.SetOut(output);
        Launch();
    }

    public void Launch()
    {
        PlayerPrefs.Save();
        Scene.Build();
        // Reseeding the random stub to 1 after the scene is built makes every launch draw the same
        // sequence from here on.
        UnityEngine.Random.seed = 1;
        Engine.Frame();
    }

    public string Sprite(string name)
    {
        GameObject digit = GameObject.Find(name);
        return digit == null ? null : digit.GetComponent<SpriteRenderer>().sprite.name;
    }

    public void Dispose()
    {
        // These run before the assertion because a failing Assert throws and would skip them.
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
        Assert.Equal(0, Engine.errors);
    }

    public GameManager Manager { get { return GameManager.getInstance(); } }
    public Bird Bird { get { return Manager.BirdRef.GetComponent<Bird>(); } }
    public GameManager.GameModes Mode { get { return GameManager.GameMode; } }

    public string Printed { get { return output.ToString(); } }

    public string Output()
    {
        string text = output.ToString();
        // Clearing the buffer means each call returns only text printed since the previous call;
        // Printed reads it without clearing.
        output.GetStringBuilder().Clear();
        return text;
    }

    public void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public void Touch(string name)
    {
        GameObject target = GameObject.Find(name);
        Assert.True(target != null, name + " is not on screen");
        Engine.Touch(target);
        Engine.Run(0.3f);
    }

    public void TouchLevel(int number)
    {
        Engine.Touch(UnityEngine.Object.FindObjectsOfType<LevelNumber>().First(l => l.number == number).gameObject);
        Engine.Run(0.3f);
    }

    public void Back()
    {
        Engine.Press(KeyCode.Escape);
        Engine.Run(0.1f);
    }

    public Rect GuiButton(int index)
    {
        // The index counts only GUI entries starting with "button", in order. The text inside the
        // first parentheses is split on commas, so "(10, 20, 100, 40)" gives x 10, y 20, width
        // 100, height 40, and the touch goes to (60, 40).
        float[] r = Engine.Gui.Where(g => g.StartsWith("button")).ElementAt(index)
            .Split('(', ')')[1].Split(',').Select(float.Parse).ToArray();
        return new Rect(r[0], r[1], r[2], r[3]);
    }

    public void PressGui(int index)
    {
        Rect r = GuiButton(index);
        Engine.TouchPoint(r.x + r.width / 2, r.y + r.height / 2);
        Engine.Run(0.1f);
    }

    public void Play(int level)
    {
        if (level == 0)
        {
            Touch("Play");
            Touch("SurvivalMode");
        }
        else
        {
            Touch("Play");
            Touch("ClassicMode");
            Wait(0.5f);
            if (!UnityEngine.Object.FindObjectsOfType<LevelNumber>().Any(l => l.number == level))
            {
                // A level missing from the shown page is reached through the next page when above
                // 20, else the previous page.
                Touch(level > 20 ? "NextPage" : "PrevPage");
                Wait(1);
            }
            TouchLevel(level);
        }
    }

    public bool Flying { get { return Mode == GameManager.GameModes.Fly || Mode == GameManager.GameModes.Ready; } }

    // Flies for the given seconds or until the run ends.
    public void Fly(float seconds, float? height = null)
    {
        for (int i = 0; i < seconds * 60 && Flying; i++) Steer(height);
    }

    // One frame of flying: flaps toward the given height, else toward the middle of the next gap.
    public void Steer(float? height = null)
    {
        Vector3 position = Bird.transform.position;
        float target = 1.5f;
        Trunk next = UnityEngine.Object.FindObjectsOfType<Trunk>().Where(t => t.transform.position.x > position.x - 0.8f)
            .OrderBy(t => t.transform.position.x).FirstOrDefault();
        if (next != null)
        {
            Transform top = next.transform.Find("Top"), bottom = next.transform.Find("Bottom");
            // A hidden top or bottom piece counts as 8 or -3. Example: top at 9 and bottom at -3
            // give high 5 and low 1, so the target is 2.5.
            float high = top.gameObject.activeSelf ? top.position.y - 4 : 8, low = bottom.gameObject.activeSelf ? bottom.position.y + 4 : -3;
            target = (high + low) / 2 - 0.5f;
        }
        // In Ready mode a tap starts the run. Otherwise it taps only while the bird is below the
        // target and its upward speed is under 2.
        if (Mode == GameManager.GameModes.Ready || (position.y < (height ?? target) && Bird.rigidbody2D.velocity.y < 2)) Engine.Tap();
        Engine.Frame();
    }
}
