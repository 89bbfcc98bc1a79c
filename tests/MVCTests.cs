/*
 * Exercises the MVC framework's controllers against a Note model and a NoteView that records the
 * Id it shows. Pooled builds a controller prefab whose ObjectPool hands out NoteView instances,
 * instantiates it through UI.Container and returns the live component. The pooled tests call
 * Initialize before any Show. Each test then checks how Show, Find, FreeView and FreeAll move
 * views between in use and free, for a typed pooled controller, a generic one, one routing models
 * to pools by a type string, and one with a single fixed view.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;

namespace ZaltanixTests
{
  public class Note : IModel
  {
    public string Id { get; set; }
  }

  public class NoteView : View<Note>
  {
    /// <summary>
    /// Set by Show to the model's Id, so tests can see which model a view last displayed.
    /// </summary>
    public string shown;
    // Reads Model: UpdateView sets it before Show.
    protected override void Show(Note model) { shown = Model.Id; }
  }

  /// <summary>
  /// Adds nothing of its own: Show, Find, FreeView, FreeAll and pool all come from
  /// PooledController&lt;Note, NoteView&gt;.
  /// </summary>
  public class NoteController : PooledController<Note, NoteView> { }

  public class NoteMonoController : MonoController<Note, NoteView> { }

  public class MVCTests
  {
    /// <summary>A controller and its pool of note views, created through the scene's container as a prefab would be.</summary>
    static T Pooled<T>(string name, int initialElements = 0) where T : Component
    {
      // The pool's prefab carries NoteView, so every pooled element can be used as a NoteView.
      var viewPrefab = Assets.Prefab("NoteView");
      viewPrefab.AddComponent<NoteView>();
      var prefab = Assets.Prefab(name);
      var pool = prefab.AddComponent<ObjectPool>();
      pool.prefab = viewPrefab;
      // Sets how many views exist after Initialize: with 2, the first test finds two pooled
      // elements before any Show.
      pool.initialElements = initialElements;
      prefab.AddComponent<T>();
      // The component is read from the instance, not from the prefab, so callers get the live
      // controller.
      return UI.Container.InstantiatePrefab(prefab).GetComponent<T>();
    }

    [Fact]
    public void APooledControllerShowsAModelInAPooledViewUnderAParentAndFreesIt()
    {
      Game.Boot();
      var controller = Pooled<NoteController>("Notes", 2);
      controller.Initialize();
      Assert.Equal(2, controller.pool.pooledElements.Count);
      var parent = new GameObject("Board").transform;
      var a = new Note { Id = "a" };

      // Given a parent, Show moves the view under it and resets its local position to zero.
      var view = controller.Show(a, parent);
      Assert.Same(a, view.Model);
      Assert.Equal("a", view.shown);
      Assert.Same(parent, view.transform.parent);
      Assert.Equal(Vector3.zero, view.transform.localPosition);
      var b = controller.Show(new Note { Id = "b" });
      Assert.Same(b, controller.Find(n => n.Id == "b"));

      // Freeing by model works once. It deactivates the view and clears its Model, so a second
      // call finds nothing and returns false.
      Assert.True(controller.FreeView(a));
      Assert.False(view.gameObject.activeSelf);
      Assert.Null(view.Model);
      Assert.Null(controller.Find(n => n.Id == "a"));
      Assert.False(controller.FreeView(a));

      // A freed view is handed out again before the pool grows.
      Assert.Same(view, controller.Show(new Note { Id = "c" }));
      // Of the two initial elements, one holds b and the freed one now holds c, so d makes the
      // pool grow to three.
      var third = controller.Show(new Note { Id = "d" });
      Assert.Equal(3, controller.pool.pooledElements.Count);
      controller.FreeAll();
      Assert.True(controller.pool.pooledElements.All(e => !e.isUsed && !e.sceneObject.activeSelf));

      View<Note> destroyed = null;
      // The handler has run by the time the engine steps once after Object.Destroy, and it
      // receives the destroyed view.
      third.OnDestroy += v => destroyed = v;
      Object.Destroy(third.gameObject);
      Engine.Step();
      Assert.Same(third, destroyed);
    }

    [Fact]
    public void AGenericPooledControllerShowsFindsAndFreesViewsOfAnyModel()
    {
      Game.Boot();
      var controller = Pooled<GenericPooledController>("Generic");
      controller.Initialize();
      var a = new Note { Id = "a" };
      var view = controller.Show(a);
      controller.Show(new Note { Id = "b" });

      Assert.Same(view.GameObject, controller.Find(go => go.GetComponent<NoteView>().Model == a));
      Assert.Equal("b", controller.Find<Note, NoteView>(n => n.Id == "b").shown);
      // Models are matched by reference, not by Id.
      Assert.False(controller.FreeView(new Note { Id = "a" }));
      // A null model is answered with true, and a's view is still in use for the next call.
      Assert.True(controller.FreeView((IModel)null));
      Assert.True(controller.FreeView(a));
      Assert.False(view.GameObject.activeSelf);
      Assert.Null(controller.Find<Note, NoteView>(n => n.Id == "a"));

      controller.FreeAll();
      Assert.Null(controller.Find(go => true));
    }

    [Fact]
    public void APooledByTypeControllerShowsEachModelWithThePoolOfItsType()
    {
      Game.Boot();
      var controller = new GameObject("ByType").AddComponent<PooledByTypeController>();
      foreach (var type in new[] { "own", "other" })
        controller.pools.Add(new PooledByTypeNode { type = type, Pool = Pooled<GenericPooledController>(type) });
      Engine.Step();

      // Each Show goes only to the pool whose type matches. An unknown type returns null instead
      // of a view.
      var other = controller.Show("other", new Note { Id = "x" });
      Assert.Same(controller.FindPool("other").Find(go => true), other.GameObject);
      Assert.Null(controller.FindPool("own").Find(go => true));
      Assert.Null(controller.Show("nope", new Note()));

      var own = controller.Show("own", new Note { Id = "y" });
      // Freeing a view touches only its own pool, so the other pool's view stays active until
      // FreeAll.
      Assert.True(controller.FreeView(other));
      Assert.False(controller.FreeView(other));
      Assert.True(own.GameObject.activeSelf);
      controller.FreeAll();
      Assert.False(own.GameObject.activeSelf);
    }

    [Fact]
    public void AMonoControllerReusesItsOneViewAndFreesOnlyIt()
    {
      Game.Boot();
      var controller = new GameObject("Mono").AddComponent<NoteMonoController>();
      controller.View = new GameObject("Single").AddComponent<NoteView>();
      var a = new Note { Id = "a" };

      // Show hands back the same View for every model, and Find returns it for the model it holds.
      // FreeView() deactivates it, while a view the controller doesn't own is refused.
      Assert.Same(controller.View, controller.Show(a));
      Assert.Same(controller.View, controller.Find(n => n == a));
      Assert.False(controller.FreeView(new GameObject("Other").AddComponent<NoteView>()));
      Assert.True(controller.FreeView());
      Assert.False(controller.View.gameObject.activeSelf);
      Assert.Equal("b", controller.Show(new Note { Id = "b" }).shown);
      Assert.True(controller.View.gameObject.activeSelf);
    }
  }
}
