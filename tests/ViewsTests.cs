/*
 * Checks main-scene views and UI widgets after boot: the dumped version and notification events,
 * and the snapshot camera's blur chain with its temporary textures. It also covers icons, resource
 * and localized labels, dragging, fading by distance, colourable images and the resources HUD.
 * Most widget tests build components on new GameObjects, set private fields or inject them, then
 * assert on their state.
 */
using System.Linq;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours.Images;
using Zaltanix.Host;
using Zaltanix.Zombies.UI;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Injection;
using Zaltanix.Zombies.Utils.Localization;

namespace ZaltanixTests
{
  public class ViewsTests
  {
    static DiContainer MainContainer
    {
      // First throws if no SceneContext lives in the scene named Scenes.Main.
      get { return Object.FindObjectsOfType<SceneContext>().First(c => c.gameObject.scene.name == Scenes.Main).Container; }
    }

    [Fact]
    public void TheMainSceneShowsTheVersionAndItsNotificationGameEvent()
    {
      // The version is set before boot and restored in finally, so later tests see 1.0.
      Application.version = "2.7";
      try
      {
        Game.Boot();
        Assert.Contains("Version \"2.7\"", Program.Dump());

        UIManager.notifications.Clear();
        // Only the Notification event adds an entry; Other leaves the list empty.
        Program.Run("send UI OnGameEvent Other");
        Assert.Empty(UIManager.notifications);
        Program.Run("send UI OnGameEvent Notification");
        Assert.Equal(new[] { "Quick notification \n 5 seconds lifetime" }, UIManager.notifications);
      }
      finally { Application.version = "1.0"; }
    }

    [Fact]
    public void TheSnapshotCameraKeepsItsViewBlurredAndReleasesItsTemporaries()
    {
      Game.Boot();
      var camera = MainContainer.Resolve<SnapshotCamera>();
      // The temporaries held before the snapshot; the count must be the same afterwards, so every
      // texture taken is released.
      int held = RenderTexture.temporaries;
      camera.TakeSnapshot();
      // The content shows the camera's view passed through two blur steps.
      Assert.Equal("view of SnapshotCamera > Blur > Blur", camera.Snapshot.content);
      Assert.Equal(Screen.width, camera.Snapshot.width);
      Assert.Equal(held, RenderTexture.temporaries);

      // Without iterations the picture is the scaled copy alone.
      camera.GetComponent<Zaltanix.Core.ImageEffects.BlurEffect>().iterations = 0;
      camera.TakeSnapshot();
      Assert.Equal("view of SnapshotCamera", camera.Snapshot.content);
      Assert.Equal(held, RenderTexture.temporaries);
    }

    [Fact]
    public void TheProjectsIconManagerGivesTheFirstIconOfANameAndNullForAnUnknownOne()
    {
      Game.Boot();
      var icons = InjectionSystem.Zenject.Resolve<IconManager>();
      Assert.Equal("gems", icons.Get("gems").name);
      // Lookup is case-sensitive: "Gems" yields null.
      Assert.Null(icons.Get("Gems"));
    }

    [Fact]
    public void AResourceLabelShowsTheResourcesIconAndItsAmountInItsFormat()
    {
      Game.Boot();
      var go = new GameObject("Price");
      var label = go.AddComponent<ResourceRelatedLabel>();
      var icon = new GameObject("Icon").AddComponent<Image>();
      var amount = new GameObject("Amount").AddComponent<TextMeshProUGUI>();
      // The private fields are set by reflection before injection.
      typeof(ResourceRelatedLabel).GetField("_resourceIcon", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(label, icon);
      typeof(ResourceRelatedLabel).GetField("_amountLabel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(label, amount);
      InjectionSystem.Zenject.Inject(label);

      label.ResourceId = "supplies";
      label.Amount = 12345;
      Assert.Equal("supplies", icon.sprite.name);
      // 12345 is shown with a dot as the thousands separator.
      Assert.Equal("12.345", amount.text);
    }

    [Fact]
    public void ALocalizedLabelShowsItsKeysTextFormattedAndReadsItAgainInAnotherLanguage()
    {
      Game.Boot();
      var go = new GameObject("Label");
      go.AddComponent<TextMeshProUGUI>();
      var label = go.AddComponent<FormattedLocalizedLabel>();
      label.key = "UI_ACCEPT";
      label.Localize();
      Assert.Equal("Accept", go.GetComponent<TextMeshProUGUI>().text);
      // An unknown key is used as its own format, so {0} becomes 3.
      label.key = "UI_UNKNOWN {0}";
      label.Localize(3);
      Assert.Equal("UI_UNKNOWN 3", go.GetComponent<TextMeshProUGUI>().text);

      label.key = "UI_ACCEPT";
      label.Localize();
      // Switching language updates the label at once; finally restores English.
      Language.SwitchLanguage(LanguageCode.ES);
      try { Assert.Equal("Aceptar", go.GetComponent<TextMeshProUGUI>().text); }
      finally { Language.SwitchLanguage(LanguageCode.EN); }
    }

    [Fact]
    public void ADraggedWidgetFollowsThePointerInReferenceUnitsAndTellsStartMoveAndEnd()
    {
      Game.Boot();
      var canvas = new GameObject("Canvas");
      canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(640, 360);
      var go = new GameObject("Card", typeof(RectTransform));
      go.transform.SetParent(canvas.transform, false);
      var widget = go.AddComponent<DraggableWidget>();
      string told = "";
      widget.OnDragStart = d => told += "start ";
      widget.OnDragged = d => told += "move ";
      widget.OnDragEnd = d => told += "end";
      Engine.Step();

      var data = new PointerEventData(null) { delta = new Vector2(100, 50) };
      widget.OnBeginDrag(data);
      widget.OnDrag(data);
      widget.OnEndDrag(data);
      // With the 640x360 reference resolution, the pointer delta of (100, 50) moves the widget by
      // half, to (50, 25).
      Assert.Equal(new Vector2(50, 25), ((RectTransform)go.transform).anchoredPosition);
      // The start position is zero, and the end position is where the drag left it.
      Assert.Equal(Vector3.zero, widget.OriginalPosition);
      Assert.Equal(new Vector3(50, 25, 0), widget.FinalPosition);
      Assert.Equal("start move end", told);
    }

    [Fact]
    public void ATransformByDistanceShrinksAndFadesWithDistanceThenHandsOverToItsFinalObject()
    {
      Game.Boot();
      var go = new GameObject("Dragged");
      var group = go.AddComponent<CanvasGroup>();
      var final = new GameObject("Final");
      final.SetActive(false);
      var t = go.AddComponent<TransformByDistance>();
      t.threshold = 60;
      t.finalScale = new Vector3(0.5f, 0.5f, 0.5f);
      t.finalAlpha = 0;
      t.finalObject = final;
      t.Enable();

      // At 30, half of the threshold 60, both values are halfway: scale goes from 1 toward 0.5 and
      // reaches 0.75, alpha goes from 1 toward 0 and reaches 0.5.
      go.transform.position = new Vector3(30, 0, 0);
      Engine.Step();
      Assert.Equal(new Vector3(0.75f, 0.75f, 0.75f), go.transform.localScale);
      Assert.Equal(0.5f, group.alpha);
      Assert.False(final.activeSelf);

      // Past the threshold, alpha is 0 and the final object activates. It then follows the dragged
      // object's position.
      go.transform.position = new Vector3(90, 0, 0);
      Engine.Step();
      Assert.Equal(0f, group.alpha);
      Assert.True(final.activeSelf);
      go.transform.position = new Vector3(100, 0, 0);
      Engine.Step();
      Assert.Equal(new Vector3(100, 0, 0), final.transform.position);

      // Disable restores scale and alpha, hides the final object and returns the position to zero.
      t.Disable();
      Assert.Equal(Vector3.one, go.transform.localScale);
      Assert.Equal(1f, group.alpha);
      Assert.False(final.activeSelf);
      Assert.Equal(Vector3.zero, go.transform.position);
    }

    [Fact]
    public void AColorableImageIgnoresPaintUntilInitializedAndForcesItsAlpha()
    {
      var go = new GameObject("Icon");
      var image = go.AddComponent<Image>();
      image.color = Color.white;
      var colorable = go.AddComponent<ColorableImage>();
      colorable.forceAlpha = true;
      colorable.alpha = 0.5f;

      // Before Initialize, Paint leaves the image white.
      colorable.Paint(new Color(1, 0, 0, 1));
      Assert.Equal(Color.white, image.color);

      colorable.Initialize();
      colorable.Paint(new Color(1, 0, 0, 1));
      // forceAlpha replaces the painted alpha of 1 with 0.5. InitialColor keeps the white present
      // at Initialize.
      Assert.Equal(new Color(1, 0, 0, 0.5f), image.color);
      Assert.Equal(image.color, colorable.CurrentColor);
      Assert.Equal(Color.white, colorable.InitialColor);
    }
    [Fact]
    public void TheHudShowsThePlayersSuppliesMaterialsAndGemsAgainstCapacityAndFollowsAChange()
    {
      Game.Boot();
      // 20 frames let the HUD fill in.
      Program.Run("frames 20");
      var hud = GameObject.Find("UI/ResourcesUIController").transform;
      System.Func<int, string> amount = i => hud.GetChild(i).Find("Amount").GetComponent<TextMeshProUGUI>().text;
      // Children 0, 1 and 2 hold supplies, materials and gems.
      Assert.Equal(new[] { "500", "300", "50" }, new[] { amount(0), amount(1), amount(2) });
      Assert.Equal("gems", hud.GetChild(2).Find("Icon").GetComponent<Image>().sprite.name);
      // The warehouse stores 1000 materials.
      var bar = hud.GetChild(1).Find("Bar").GetComponent<Slider>();
      // 300 of the 1000 the warehouse stores gives 0.3.
      Assert.Equal(0.3f, bar.value, 3);

      // A negative amount through AddResourceAmount takes materials to 200, so the bar reads 200 /
      // 1000 = 0.2.
      InjectionSystem.Zenject.Resolve<zaltanix.corebase.user.UserController>().AddResourceAmount("materials", -100);
      Program.Run("frames 20");
      Assert.Equal("200", amount(1));
      Assert.Equal(0.2f, bar.value, 3);
    }
  }
}
