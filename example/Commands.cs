// The player's side of the host: reads the commands of shared/SCENES.md, one a line, and plays them on the engine
// stand-in, one frame after each. The tests drive the game through this class too.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Commands
{
    const string Usage = "commands: click METHOD [ARGS...], type TEXT, key Escape, touch DX, hit NAME, wait SECONDS, show";
    readonly TextWriter output;

    // A fresh engine with the scenes registered and the main menu loaded.
    public Commands(TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Step();
    }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "click": Click(words[1], words.Skip(2).ToArray()); break;
                case "type": Objects().Select(g => g.GetComponent<InputField>()).First(f => f != null).text = rest; break;
                case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "touch": Engine.Drag(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "hit": Hit(rest); break;
                case "wait":
                    for (double t = double.Parse(words[1], CultureInfo.InvariantCulture); t > 1e-6; t -= Engine.FrameSeconds) Engine.Frame();
                    return;
                case "show": Show(); return;
                default: output.WriteLine(Usage); return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            output.WriteLine(Usage);
            return;
        }
        Step();
    }

    // The active objects of the scene, in the hierarchy's order.
    public static GameObject[] Objects() =>
        SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Scenes.Tree).Where(g => g.activeInHierarchy).ToArray();

    // One frame, and one more after a scene was loaded, so that its scripts have started.
    static void Step()
    {
        if (Engine.Frame()) Engine.Frame();
    }

    // A UI button: the public method on the first active component that has it.
    void Click(string name, string[] args)
    {
        foreach (var behaviour in Objects().SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            var method = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null) continue;
            var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try { method.Invoke(behaviour, values); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return;
        }
        output.WriteLine("no active button calls " + name);
    }

    // The active ball meets the oldest active object of that name, at its height.
    void Hit(string name)
    {
        var ball = GameObject.FindGameObjectWithTag("Player");
        var target = Objects().Where(g => g.name == name).OrderBy(g => g.GetInstanceID()).FirstOrDefault();
        if (ball == null || target == null)
        {
            output.WriteLine("nothing active called " + name);
            return;
        }
        var at = ball.transform.position;
        ball.transform.position = new Vector3(at.x, target.transform.position.y, at.z);
        Engine.Contact(ball, target);
    }

    void Show()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        output.WriteLine("scene " + scene + " (" + Scenes.Names[scene] + "), time scale " + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture));
        foreach (var canvas in Objects().Where(g => g.CompareTag("Canvas") || g.CompareTag("MenuCanvas")))
            Print(canvas, 1);
        var ball = GameObject.FindGameObjectWithTag("Player");
        var camera = Objects().FirstOrDefault(g => g.name == "Main Camera");
        if (ball != null && camera != null)
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "ball at {0:0.##}, camera at {1:0.##}", ball.transform.position.y, camera.transform.position.y));
    }

    void Print(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        var text = go.GetComponent<Text>();
        output.WriteLine(new string(' ', 2 * depth) + go.name + (text != null ? ": " + text.text : ""));
        for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
