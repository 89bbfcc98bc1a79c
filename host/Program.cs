// The program's start: what Unity does for the game. It registers the scene builders, loads the boot
// scene and steps frames; typed commands on standard input are the player's hands.
using System;
using System.Linq;
using System.Reflection;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Host
{
  public static class Program
  {
    static bool paused;

    /// <summary>A fresh start: forgets any previous run, registers the scenes, loads the boot scene and
    /// runs the first frames.</summary>
    public static void Start(int frames = 10)
    {
      Engine.Reset();
      paused = false;
      ProjectContext.Reset();
      Scenes.Register();
      SceneManager.LoadScene(Scenes.Boot);
      Engine.Steps(frames);
    }

    public static int Main(string[] args)
    {
      Start();
      Console.WriteLine("Zaltanix started. Commands: frames N, click OBJECT, send OBJECT METHOD [ARG], touch [X Y], drag X1 Y1 X2 Y2, back, pause, resume, dump, quit");
      string line;
      while ((line = Console.ReadLine()) != null)
      {
        if (line.Trim() == "quit") break;
        try { Console.WriteLine(Run(line)); }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
      }
      return 0;
    }

    /// <summary>Runs one typed command and says what it did.</summary>
    public static string Run(string line)
    {
      var words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) return "";
      switch (words[0])
      {
        case "frames":
          // A minimised app runs no frame: only the clock moves on.
          if (paused) Time.Skip((words.Length > 1 ? int.Parse(words[1]) : 1) * Time.step);
          else Engine.Steps(words.Length > 1 ? int.Parse(words[1]) : 1);
          return "frame " + Time.frameCount;
        case "click":
          var button = Find(words[1]).GetComponent<Button>();
          if (button == null) return "no button on " + words[1];
          button.Press();
          Engine.Step();
          return "clicked " + words[1];
        case "send":
          Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
          Engine.Step();
          return "sent " + words[2] + " to " + words[1];
        case "touch":
          if (words.Length > 2) Input.mousePosition = At(words[1], words[2]);
          Input.Press(0);
          Engine.Step();
          Input.Release(0);
          Engine.Step();
          return "touched";
        case "drag":
          // Pressed at the first point for a frame, moved to the second for a frame, released there.
          var to = words[3].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          Input.mousePosition = At(words[1], words[2]);
          Input.Press(0);
          Engine.Step();
          Input.mousePosition = At(to[0], to[1]);
          Engine.Step();
          Input.Release(0);
          Engine.Step();
          return "dragged";
        case "back":
          Input.PressKey(KeyCode.Escape);
          Engine.Steps(2);
          return "pressed back";
        case "pause":
        case "resume":
          paused = words[0] == "pause";
          Application.Pause(paused);
          if (!paused) Engine.Step();
          return words[0] + "d";
        case "dump":
          return Dump();
        default:
          return "unknown command: " + words[0];
      }
    }

    /// <summary>The screen point of the world point (x, y) through the main camera.</summary>
    static Vector3 At(string x, string y)
    {
      var culture = System.Globalization.CultureInfo.InvariantCulture;
      return Camera.main.WorldToScreenPoint(new Vector3(float.Parse(x, culture), float.Parse(y, culture), 0));
    }

    static GameObject Find(string name)
    {
      var go = GameObject.Find(name);
      if (go == null) throw new ArgumentException("no active object named " + name);
      return go;
    }

    /// <summary>The active objects as a tree, the visible UI elements, and every text shown.</summary>
    public static string Dump()
    {
      var sb = new System.Text.StringBuilder();
      sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
      for (int i = 0; i < SceneManager.sceneCount; i++)
        foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects()) DumpObject(root.transform, 0, sb);
      foreach (var root in ProjectContext.Instance.gameObject.scene.GetRootGameObjects()) DumpObject(root.transform, 0, sb);
      sb.Append("visible UI: " + string.Join(", ", UIManager.GetVisibleUIElementElementNames()));
      return sb.ToString();
    }

    static void DumpObject(Transform t, int depth, System.Text.StringBuilder sb)
    {
      if (!t.gameObject.activeInHierarchy) return;
      sb.Append(new string(' ', depth * 2)).Append(t.name);
      foreach (var c in t.gameObject.GetComponents<Component>())
      {
        var text = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
        if (text != null && text.PropertyType == typeof(string)) sb.Append(" \"" + text.GetValue(c, null) + "\"");
      }
      sb.AppendLine();
      foreach (Transform child in t) DumpObject(child, depth + 1, sb);
    }
  }
}
