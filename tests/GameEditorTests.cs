/*
 * Drives the in-game debug overlay through simulated mouse input, layout clicks and repaints. Hold
 * performs the press-and-hold gesture that toggles GameEditor, with an optional drift of the
 * pointer. Page is a registered menu that records its Enable and Disable calls and draws a label
 * and a back button, so tests can follow the menu stack through GUILayout.drawn. The field test
 * types text and checks what IntField and FloatField parse from it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using zaltanix.gameeditor;

namespace ZaltanixTests
{
  public class GameEditorTests
  {
    /// <summary>A debug page as a game would register one: it draws a label and a back button.</summary>
    class Page : IGameEditorMenu
    {
      public readonly List<string> calls = new List<string>();
      public string name { get; set; }
      public bool showInMenuBar { get; set; }
      public void Enable() { calls.Add("enable"); }
      public void Disable() { calls.Add("disable"); }
      public void DrawEditor() { GUILayout.Label("page " + name); GameEditorUI.BackButton(); }
      public void DrawGizmos() { }
    }

    /// <summary>
    /// Runs the truncated number of frames for the given seconds plus one, so the press lasts at
    /// least that long; the drift is applied after the first pressed frame.
    /// </summary>
    static void Hold(float seconds, Vector3 drift)
    {
      Input.mousePosition = new Vector3(100, 100, 0);
      Input.Press(0);
      Engine.Step();
      Input.mousePosition += drift;
      Engine.Steps((int)(seconds / Time.deltaTime) + 1);
      Input.Release(0);
      Engine.Step();
    }

    [Fact]
    public void LongPressTogglesTheOverlayInDebugBuildsOnly()
    {
      Game.Boot();
      var editor = GameEditor.instance;
      // Half a second is too short to toggle.
      Hold(0.5f, Vector3.zero);
      Assert.False(editor.isShown);
      // A 3-pixel drift during the hold stops the toggle.
      Hold(1.1f, new Vector3(3, 0, 0));
      Assert.False(editor.isShown);
      Hold(1.1f, Vector3.zero);
      Assert.True(editor.isShown);
      Assert.True(editor.InGameEditor(500, 10));
      Hold(1.1f, Vector3.zero);
      Assert.False(editor.isShown);
      try
      {
        // The finally block restores the flag so later tests run as a debug build.
        Debug.isDebugBuild = false;
        Hold(1.1f, Vector3.zero);
        Assert.False(editor.isShown);
      }
      finally { Debug.isDebugBuild = true; }
    }

    [Fact]
    public void MenusArePushedPoppedAndDrawn()
    {
      Game.Boot();
      var editor = GameEditor.instance;
      var a = new Page { name = "A", showInMenuBar = true };
      var b = new Page { name = "B" };
      editor.RegisterMenu(a);
      editor.RegisterMenu(b);
      Hold(1.1f, Vector3.zero);

      // Only A is shown in the menu bar, so clicking A selects it and no button for B is drawn.
      GUILayout.Click("A");
      GUI.Repaint();
      Assert.Equal("A", editor.GetCurrentMenu().name);
      Assert.DoesNotContain("button B", GUILayout.drawn);
      // The page's own label appears on the next repaint after selection.
      GUI.Repaint();
      Assert.Contains("label page A", GUILayout.drawn);

      // Pushing B disables A, which was enabled on selection; Back pops B, which sees its enable
      // then disable.
      editor.PushMenu("B");
      Assert.Equal(new[] { "enable", "disable" }, a.calls);
      GUILayout.Click("Back");
      GUI.Repaint();
      Assert.Equal("A", editor.GetCurrentMenu().name);
      Assert.Equal(new[] { "enable", "disable" }, b.calls);

      // Clicking the current menu's bar button again clears the selection.
      GUILayout.Click("A");
      GUI.Repaint();
      Assert.False(editor.isMenuSelected);
    }

    [Fact]
    public void FieldsParseAsTheCodeSays()
    {
      // IntField keeps only the digits and a leading minus: "1a2" gives 12, "-" alone falls back
      // to 5, "-7" gives -7.
      GUILayout.Type("1a2");
      Assert.Equal(12, GameEditorUI.IntField("n", 5));
      GUILayout.Type("-");
      Assert.Equal(5, GameEditorUI.IntField("n", 5));
      GUILayout.Type("-7");
      Assert.Equal(-7, GameEditorUI.IntField("n", 5));
      // FloatField gives 1.5 for "-1.5x" and falls back to 2 for "abc" and for a call with nothing
      // new typed.
      GUILayout.Type("-1.5x");
      Assert.Equal(1.5f, GameEditorUI.FloatField("f", 2f));
      GUILayout.Type("abc");
      Assert.Equal(2f, GameEditorUI.FloatField("f", 2f));
      Assert.Equal(2f, GameEditorUI.FloatField("f", 2f));
    }
  }
}
