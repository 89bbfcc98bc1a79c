/*
 * Checks shared libraries: the booted JSON system and its converters, name-parsed string enums,
 * stats with modifiers and value streams, the string cipher, local notification scheduling,
 * inline, threaded and coroutine micro-tasks, the object pool, the id generator, the colour
 * library, the drag rotator and extension methods. Tests that resolve services call Game.Boot
 * first, because Container reads ProjectContext.Instance on every use. The stats, enum, cipher and
 * id tests need no container. Coroutine tasks advance with engine steps, so their results are read
 * only after stepping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Host;
using Zaltanix.Kernel.Tasking;
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;
using Zenject;
using zaltanix.corebase;
using zaltanix.json;
using zaltanix.kernel;
using zaltanix.localpushnotification;
using zaltanix.security;
using HaxeArray = haxe.root.Array;

namespace ZaltanixTests
{
  public class CoreLibsTests
  {
    static DiContainer Container { get { return ProjectContext.Instance.Container; } }

    // ---------------------------------------------------------------- JSON

    public class Saved
    {
      /// <summary>
      /// Each field exercises one converter: the Haxe array, obscured values, a nullable obscured
      /// int, the vectors, the reactive properties and a DateTime.
      /// </summary>
      public HaxeArray list;
      public ObscuredInt coins;
      public ObscuredInt? bonus;
      public ObscuredBool vip;
      public ObscuredString nick;
      public Vector2 spot;
      public Vector3 place;
      /// <summary>
      /// The reactive properties are created with the object, so the populate tests can check that
      /// these instances are kept rather than replaced.
      /// </summary>
      public ReactiveProperty<int> elo = new ReactiveProperty<int>();
      public ReactiveProperty<string> title = new ReactiveProperty<string>();
      public DateTime seen;
    }

    public class Entry { public string name; public int level; }

    [Fact]
    public void EveryConverterRoundTripsThroughTheBootedJsonSystem()
    {
      Game.Boot();
      var json = Container.Resolve<IJsonSystem>();
      var list = new HaxeArray();
      list.push(3L); list.push("a"); list.push(1.5);
      var saved = new Saved
      {
        list = list, coins = 42, bonus = 7, vip = true, nick = "Zed", spot = new Vector2(1, 2), place = new Vector3(1, 2, 3),
        seen = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc),
      };
      saved.elo.Value = 1200;
      saved.title.Value = "Boss";

      var text = json.SerializeObject(saved);
      // Obscured values are written as strings ("42", "True"), vectors as objects of float parts,
      // and reactive properties as bare values. The DateTime becomes Unix seconds: 2020-01-02
      // 03:04:05 UTC is 1577836800 (start of 2020) plus 86400 + 10800 + 240 + 5, which gives
      // 1577934245.
      Assert.Contains("\"list\":[3,\"a\",1.5]", text);
      Assert.Contains("\"coins\":\"42\",\"bonus\":\"7\",\"vip\":\"True\",\"nick\":\"Zed\"", text);
      Assert.Contains("\"spot\":{\"x\":1.0,\"y\":2.0}", text);
      Assert.Contains("\"place\":{\"x\":1.0,\"y\":2.0,\"z\":3.0}", text);
      Assert.Contains("\"elo\":1200,\"title\":\"Boss\",\"seen\":1577934245", text);

      // Loading into a live object keeps its reactive properties, and their subscribers hear the value.
      var loaded = new Saved();
      var elo = loaded.elo;
      var heard = new List<int>();
      elo.Subscribe(v => heard.Add(v));
      json.PopulateObject(text, loaded);
      Assert.Same(elo, loaded.elo);
      // A UniRx ReactiveProperty sends its current value, 0, on subscription, so 1200 is the one
      // value the populate pushed.
      Assert.Equal(new[] { 0, 1200 }, heard);
      Assert.Equal("Boss", loaded.title.Value);
      // The array keeps the element types it was written with: a long 3, a string and a double.
      Assert.Equal(new object[] { 3L, "a", 1.5 }, Enumerable.Range(0, loaded.list.length).Select(i => loaded.list[i]));
      Assert.Equal(42, (int)loaded.coins);
      Assert.Equal(7, (int)loaded.bonus.Value);
      Assert.True(loaded.vip);
      Assert.Equal("Zed", (string)loaded.nick);
      Assert.Equal(new Vector2(1, 2), loaded.spot);
      Assert.Equal(new Vector3(1, 2, 3), loaded.place);
      Assert.Equal(saved.seen, loaded.seen);

      var fresh = (Saved)json.DeserializeObject(typeof(Saved), "{\"elo\":7,\"title\":null,\"coins\":5}");
      Assert.Equal(7, fresh.elo.Value);
      // A JSON null for the reactive string keeps a property and sets its value to null.
      Assert.NotNull(fresh.title);
      Assert.Null(fresh.title.Value);
      Assert.Equal(5, (int)fresh.coins);
      Assert.Null(json.DeserializeObject<Saved>("{\"bonus\":null}").bonus);
    }

    [Fact]
    public void PopulateDictionaryKeepsExistingObjectsAndAddsNewKeys()
    {
      Game.Boot();
      var json = Container.Resolve<IJsonSystem>();
      var kept = new Entry { name = "camp", level = 1 };
      var data = new Dictionary<string, Entry> { { "a", kept } };
      var incoming = json.DeserializeObject<Dictionary<string, Entry>>("{\"a\":{\"level\":4},\"b\":{\"name\":\"mine\",\"level\":2}}");

      // Key a already exists, so its object stays. It takes the incoming level 4 and keeps the
      // name camp, which the incoming entry lacked. Key b is new and is stored as the incoming
      // instance itself.
      json.PopulateDictionary(data, incoming);

      Assert.Same(kept, data["a"]);
      Assert.Equal("camp", kept.name);
      Assert.Equal(4, kept.level);
      Assert.Same(incoming["b"], data["b"]);

      // An existing value with obscured, reactive and vector members takes the incoming ones.
      var saved = new Saved();
      var savedData = new Dictionary<string, Saved> { { "s", saved } };
      json.PopulateDictionary(savedData, json.DeserializeObject<Dictionary<string, Saved>>("{\"s\":{\"coins\":\"5\",\"elo\":9,\"place\":{\"x\":1.0,\"y\":2.0,\"z\":3.0}}}"));
      Assert.Same(saved, savedData["s"]);
      Assert.Equal(new object[] { 5, 9, new Vector3(1, 2, 3) }, new object[] { (int)saved.coins, saved.elo.Value, saved.place });
    }

    [Fact]
    public void MalformedJsonFailsAsTheConvertersSay()
    {
      Game.Boot();
      var json = Container.Resolve<IJsonSystem>();
      // A text cut off inside a string fails in the JSON reader. The cases below fail inside the
      // converters, each with its own exception type.
      Assert.ThrowsAny<JsonException>(() => json.DeserializeObject<Saved>("{\"coins\":\"4"));
      // A JSON null cannot become an obscured int or a reactive int; it can become an obscured string.
      Assert.Throws<NullReferenceException>(() => json.DeserializeObject<Saved>("{\"coins\":null}"));
      // A text that is not a boolean fails with FormatException, which is not a JsonException, so
      // catching only JSON errors would not catch it.
      Assert.Throws<FormatException>(() => json.DeserializeObject<Saved>("{\"vip\":\"yes\"}"));
      Assert.Throws<JsonSerializationException>(() => json.DeserializeObject<Saved>("{\"elo\":null}"));
      Assert.Null((string)json.DeserializeObject<Saved>("{\"nick\":null}").nick);
    }

    // ---------------------------------------------------------------- string enums

    [Fact]
    public void StringEnumsParseByNameInAnyCaseAndCompareByValue()
    {
      // Parsing trims the text, ignores case and returns the same static instance.
      Assert.Same(ItemCategory.WEAPON, EnumBaseType.Parse<ItemCategory>(" weapon "));
      Assert.Same(ItemType.CHEST, EnumBaseType.Parse<ItemType>("Chest"));
      Assert.Equal(new[] { ItemCategory.HEAD, ItemCategory.FEET }, EnumBaseType.Parse<ItemCategory>(new[] { "head", "FEET" }));
      // An unknown name throws EnumBaseParseException. In the array form, a single unknown name is
      // enough to throw.
      Assert.Throws<EnumBaseParseException>(() => EnumBaseType.Parse<ItemCategory>("SWORD"));
      Assert.Throws<EnumBaseParseException>(() => EnumBaseType.Parse<ItemType>(new[] { "ITEM", "nope" }));

      Assert.Equal("RED", new ItemCategory("Red").Name);
      Assert.True(ItemCategory.HEAD == EnumBaseType.Parse<ItemCategory>("head"));
      Assert.True(ItemCategory.HEAD != ItemCategory.FEET);
      Assert.False(ItemCategory.HEAD == null);
      Assert.True((ItemCategory)null == null);
      var sorted = new List<ItemCategory> { ItemCategory.NONE, ItemCategory.ALL, ItemCategory.WEAPON };
      sorted.Sort();
      // Sort goes through CompareTo, and the expected order ALL, WEAPON, NONE differs from the
      // order of insertion. NONE also compares below null.
      Assert.Equal(new[] { ItemCategory.ALL, ItemCategory.WEAPON, ItemCategory.NONE }, sorted);
      Assert.True(ItemCategory.NONE.CompareTo(null) < 0);
    }

    // ---------------------------------------------------------------- stats

    static readonly StatType Health = new StatType("health"), Speed = new StatType("speed");

    [Fact]
    public void StatsAddReplaceGetModifyAndClear()
    {
      var health = new Stat(Health, 100);
      var stats = new StatsCollection(health, new Stat(Speed, 5));
      Assert.Same(health, stats.GetStat(Health));
      Assert.True(stats.HasStat(Speed));
      // Two stats of one type in the constructor throw ArgumentException.
      Assert.Throws<ArgumentException>(() => new StatsCollection(health, new Stat(Health, 1)));

      var values = new List<float>();
      var drops = new List<float>();
      // The change stream gives 100 on subscription, then 125 when armour is added, 100 when it is
      // removed, 70 for the -30 modifier and 100 when the stat's modifiers are cleared. Only 100
      // and 70 reach the decrease stream. The stat is itself observable, so Where sees 125 as the
      // only value above 100.
      health.SubscribeOnValueChange().Subscribe(v => values.Add(v));
      health.OnValueDecreased().Subscribe(v => drops.Add(v));
      var above = new List<float>();
      health.Where(v => v > 100).Subscribe(v => above.Add(v));

      var armour = new StatModifier(Health, 25);
      // The NONE modifier does not reach health, which is 125, not 134.
      stats.AddModifierList(new[] { armour, new StatModifier(StatType.NONE, 9) });
      Assert.Equal(125, health.GetCurrentValue());
      Assert.Equal(100, health.GetBaseValue());
      stats.RemoveModifierList(armour);
      Assert.Equal(100, health.GetCurrentValue());
      stats.AddModifier(new StatModifier(Health, -30));
      stats.ClearModifiersOfStat(Health);
      Assert.Equal(new float[] { 100, 125, 100, 70, 100 }, values);
      Assert.Equal(new float[] { 100, 70 }, drops);
      Assert.Equal(new float[] { 125 }, above);

      var faster = new Stat(Speed, 8);
      // Adding a stat of a type already held replaces it, so the count stays 2.
      stats.AddStats(faster);
      Assert.Same(faster, stats.GetStat(Speed));
      Assert.Equal(2, stats.Count());
      stats.Clear();
      Assert.Empty(stats);
    }

    [Fact]
    public void AMissingStatIsTheNullStat()
    {
      var stats = new StatsCollection();
      var missing = stats.GetStat(Health);
      // A missing type yields the shared Stat.NullStat, with type NONE and value 0. Clearing or
      // adding modifiers for that type does not throw, and its change stream completes without
      // sending a value.
      Assert.Same(Stat.NullStat, missing);
      Assert.False(stats.HasStat(Health));
      Assert.Equal(StatType.NONE, missing.Type);
      Assert.Equal(0, missing.GetCurrentValue());
      stats.ClearModifiersOfStat(Health);
      stats.AddModifier(new StatModifier(Health, 3));
      var completed = false;
      missing.SubscribeOnValueChange().Subscribe(v => Assert.True(false), () => completed = true);
      Assert.True(completed);
    }

    // ---------------------------------------------------------------- cipher

    [Fact]
    public void CipherRoundTripsWithTheKeyAndFailsWithAnother()
    {
      // The text has a non-ASCII letter and 700 extra characters, so it spans several blocks.
      var plain = "{\"user\":\"zoë\",\"gems\":120}" + new string('x', 700);
      var once = StringCipher.Encrypt(plain, SecurityInternalSettings.KEY);
      var twice = StringCipher.Encrypt(plain, SecurityInternalSettings.KEY);
      // Each encryption of the same text differs, yet both decrypt back to it.
      Assert.NotEqual(once, twice);
      Assert.Equal(plain, StringCipher.Decrypt(once, SecurityInternalSettings.KEY));
      Assert.Equal(plain, StringCipher.Decrypt(twice, SecurityInternalSettings.KEY));
      // salt 32 + iv 32 + whole 32-byte blocks
      Assert.Equal(0, (Convert.FromBase64String(once).Length - 64) % 32);

      string wrong = null;
      // A wrong key may throw CryptographicException or return some other text; either way the
      // plain text must not come back.
      try { wrong = StringCipher.Decrypt(once, "another key"); }
      catch (CryptographicException) { }
      Assert.NotEqual(plain, wrong);
    }

    // ---------------------------------------------------------------- local notifications

    public class ReturnReminder : LocalPushNotificationGenerator
    {
      public override PendingNotification[] GenerateNotifications()
      {
        // Returns one notification whose sixth argument, 7, shows up as dictionaryId in its text
        // form.
        return new[] { new PendingNotification("Zaltanix", "Your camp", "Come back", "RETURN", 3600, 7, true) };
      }
    }

    [Fact]
    public void AnInjectedGeneratorsNotificationsAreScheduledOnPause()
    {
      Game.Boot();
      var api = Container.Resolve<LocalPushNotificationApi>();
      var generator = new GameObject("Reminder").AddComponent<ReturnReminder>();
      // The generator is on a new GameObject, so it is injected by hand before the pause.
      Container.Inject(generator);

      Program.Run("pause");
      // Pause fills api.scheduled from the generator, and resume empties it again.
      var scheduled = Assert.Single(api.scheduled);
      Assert.Equal("Your camp", scheduled.subTitle);
      Assert.Contains("\"dictionaryId\":\"7\"", scheduled.ToString());
      Program.Run("resume");
      Assert.Empty(api.scheduled);
    }

    [Fact]
    public void NotificationsMoveOutOfTheNight()
    {
      // Worked cases: 03:15 becomes 08:15 and 00:59 becomes 08:59 on the same day, while 23:30
      // becomes 08:30 the next day. 22:59 and 08:00 stay as they are. A moved time takes hour 8
      // and keeps its minutes.
      Func<DateTime, DateTime> at = d => new PendingNotification("t", "s", "k", "x", d, 0, false).date;
      Assert.Equal(new DateTime(2024, 5, 1, 8, 15, 0), at(new DateTime(2024, 5, 1, 3, 15, 0)));
      Assert.Equal(new DateTime(2024, 5, 1, 8, 59, 0), at(new DateTime(2024, 5, 1, 0, 59, 0)));
      Assert.Equal(new DateTime(2024, 5, 2, 8, 30, 0), at(new DateTime(2024, 5, 1, 23, 30, 0)));
      Assert.Equal(new DateTime(2024, 5, 1, 22, 59, 0), at(new DateTime(2024, 5, 1, 22, 59, 0)));
      Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 0), at(new DateTime(2024, 5, 1, 8, 0, 0)));
      // The constructor that takes a number instead of a date also lands between 08:00 and 22:59.
      var soon = new PendingNotification("t", "s", "k", "x", 60, 0, false).date;
      Assert.InRange(soon.Hour, 8, 22);
    }

    // ---------------------------------------------------------------- micro-tasks

    [Fact]
    public void InlineThreadedAndCoroutineTasksRunAndChain()
    {
      var kernel = Game.Boot();
      var steps = new List<string>();
      // An inline task runs during Run, on the calling thread, followed by each Then in the order
      // chained.
      Promise inline = MicroTaskFactory.CreateMicroTask(() => steps.Add("run"));
      inline.Then(() => steps.Add("then")).Then(() => steps.Add("again")).Run();
      Assert.Equal(new[] { "run", "then", "again" }, steps);

      var done = new ManualResetEvent(false);
      var thread = 0;
      MicroTaskFactory.CreateAsyncMicroTask(() => thread = Thread.CurrentThread.ManagedThreadId).Then(() => done.Set()).Run();
      // The threaded task runs on another thread and its Then runs after it. The wait caps the
      // test at five seconds.
      Assert.True(done.WaitOne(5000));
      Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, thread);

      steps.Clear();
      var task = MicroTaskFactory.CreateCoroutineMicroTask(kernel, fail => Frames(steps, 3));
      task.Then(() => steps.Add("then"));
      // Run takes the coroutine to its first yield at once, so one frame is recorded. Engine steps
      // carry it further, and Then runs only after the third frame.
      task.Run();
      Assert.Equal(new[] { "frame" }, steps);
      Assert.True(Engine.StepUntil(() => steps.Contains("then"), 10));
      Assert.Equal(new[] { "frame", "frame", "frame", "then" }, steps);
    }

    static IEnumerator Frames(List<string> steps, int n)
    {
      for (int i = 0; i < n; i++) { steps.Add("frame"); yield return null; }
    }

    /// <summary>
    /// Yields one frame, then reports failure through the callback with the value "broken".
    /// </summary>
    static IEnumerator Failing(Action<object> fail)
    {
      yield return null;
      fail("broken");
    }

    [Fact]
    public void AFailedTaskGoesToItsHandlerOrThrowsTaskFailed()
    {
      var kernel = Game.Boot();
      var thens = 0;
      // Without an error handler, Run throws an Exception with the message "task failed", and the
      // chained Then is skipped.
      var e = Assert.Throws<Exception>(() => MicroTaskFactory.CreateMicroTask(() => { throw new InvalidOperationException(); }).Then(() => thens++).Run());
      Assert.Equal("task failed", e.Message);

      object caught = null;
      // With a handler, the handler receives the thrown exception itself and Run does not throw.
      MicroTaskFactory.CreateMicroTask(() => { throw new InvalidOperationException(); }, err => caught = err).Then(() => thens++).Run();
      Assert.IsType<InvalidOperationException>(caught);

      caught = null;
      MicroTaskFactory.CreateCoroutineMicroTask(kernel, Failing, err => caught = err).Then(() => thens++).Run();
      Engine.Steps(3);
      // A coroutine's failure value reaches the handler after stepping. No Then in this test ever
      // ran.
      Assert.Equal("broken", caught);
      Assert.Equal(0, thens);
    }

    // ---------------------------------------------------------------- pools and utilities

    public class TargetPool : Pool<RotateTargetByTouch> { }

    [Fact]
    public void PoolProvidesGrowsFreesAndFreesAll()
    {
      Game.Boot();
      // The pool's prefab, element list, parent, parking position and initial count are all set
      // before Inject and Initialize.
      var prefab = UnityEngine.Assets.Prefab("Turntable").AddComponent<RotateTargetByTouch>();
      var pool = new GameObject("Pool").AddComponent<TargetPool>();
      pool.prefab = prefab;
      pool.pooledElements = new List<Pool<RotateTargetByTouch>.PoolElement>();
      pool.pooledParent = pool.transform;
      pool.pooledPosition = new Vector3(0, -100, 0);
      pool.initialElements = 2;
      Container.Inject(pool);
      pool.Initialize();
      // Initialize creates the two initial elements inactive.
      Assert.Equal(2, pool.pooledElements.Count);
      Assert.All(pool.pooledElements, e => Assert.False(e.sceneObject.gameObject.activeSelf));

      var a = pool.Provide();
      var b = pool.Provide();
      var c = pool.Provide();
      // The third Provide finds no free element and grows the list to 3. The three objects are
      // distinct, and each is used and active.
      Assert.Equal(3, pool.pooledElements.Count);
      Assert.Equal(3, new[] { a, b, c }.Distinct().Count());
      Assert.All(pool.pooledElements, e => Assert.True(e.isUsed && e.sceneObject.gameObject.activeSelf));

      a.transform.position = Vector3.zero;
      // Free deactivates the object and moves it to pooledPosition. An object the pool never gave
      // out returns false, and the next Provide reuses the freed one.
      Assert.True(pool.Free(a));
      Assert.False(a.gameObject.activeSelf);
      Assert.Equal(pool.pooledPosition, a.transform.position);
      Assert.False(pool.Free(prefab));
      Assert.Same(a, pool.Provide());

      pool.FreeAll();
      Assert.All(pool.pooledElements, e => Assert.False(e.isUsed));
      // FreeAll marks every element unused without removing any. Unregister removes b, leaving 2.
      Assert.True(pool.Unregister(b));
      Assert.Equal(2, pool.pooledElements.Count);
    }

    [Fact]
    public void NewIdsNeverRepeat()
    {
      // 2000 ids made in a row must all differ. After the first two characters, an id is a
      // timestamp from the last five seconds, a dash, and a number of at least 100000.
      var ids = Enumerable.Range(0, 2000).Select(i => RandomIdGenerator.GenerateNewId()).ToList();
      Assert.Equal(ids.Count, ids.Distinct().Count());
      var parts = ids[0].Substring(2).Split('-');
      Assert.InRange(int.Parse(parts[0]), DateTime.UtcNow.ToTimestamp() - 5, DateTime.UtcNow.ToTimestamp());
      Assert.InRange(int.Parse(parts[1]), 100000, int.MaxValue - 1);
    }

    [Fact]
    public void TheInstalledColourLibraryGivesTheColourOfAKeyOrItsDefault()
    {
      Game.Boot();
      var colors = Container.Resolve<IColorLibrary>();
      // With no entries, gold gives white. With two gold entries the first, yellow, wins, and
      // lookup is case-sensitive, so GOLD still gives white.
      Assert.Equal(Color.white, colors.GetAssociatedColor("gold"));
      var library = (ColorLibrary)colors;
      library.colors = new[]
      {
        new ColorLibrary.ColorLibraryNode { key = "gold", color = Color.yellow },
        new ColorLibrary.ColorLibraryNode { key = "gold", color = Color.red },
      };
      Assert.Equal(Color.yellow, colors.GetAssociatedColor("gold"));
      Assert.Equal(Color.white, colors.GetAssociatedColor("GOLD"));
    }

    [Fact]
    public void DraggingRightTurnsTheTargetLeftAroundItsUpAxis()
    {
      var target = new GameObject("Model");
      var rotator = new GameObject("Turntable").AddComponent<RotateTargetByTouch>();
      rotator.target = target;
      // Only the horizontal deltas turn the target: 30 + 60 = 90 to the right turns it -90 degrees
      // about y, read back as 270. The vertical deltas leave x at 0.
      rotator.OnDrag(new PointerEventData(null) { delta = new Vector2(30, 50) });
      rotator.OnDrag(new PointerEventData(null) { delta = new Vector2(60, -10) });
      Assert.Equal(270f, target.transform.eulerAngles.y, 3);
      Assert.Equal(0f, target.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void ExtensionMethodsConvertAsTheirCallersNeed()
    {
      Assert.Equal(86400, new DateTime(1970, 1, 2).ToTimestamp());
      Assert.Equal(SceneModel.LOAD_TYPE.ASYNC, "async".ToEnum(SceneModel.LOAD_TYPE.SYNC));
      // ToEnum ignores case and falls back to the given default for an unknown name or a null
      // string.
      Assert.Equal(SceneModel.LOAD_TYPE.SYNC, "later".ToEnum(SceneModel.LOAD_TYPE.SYNC));
      Assert.Equal(SceneModel.LOAD_TYPE.SYNC, ((string)null).ToEnum(SceneModel.LOAD_TYPE.SYNC));
      Assert.Equal("PVP-ATTACK", "PVP_ATTACK".ToDashSeparated());
      // Thousands are grouped with dots. With N0, a number below 1000 keeps its minus sign and
      // gets no dot.
      Assert.Equal("1.234.567", 1234567.ToDotSeparated());
      Assert.Equal("-950", (-950).ToDotSeparated("N0"));
      var disposed = new List<int>();
      // Disposing the list disposes each item, in list order.
      new[] { 1, 2 }.Select(i => (IDisposable)new Disposer(() => disposed.Add(i))).ToList().Dispose();
      Assert.Equal(new[] { 1, 2 }, disposed);
    }

    /// <summary>
    /// A disposable that only runs the given action, so the test can record when Dispose is called.
    /// </summary>
    class Disposer : IDisposable
    {
      readonly Action action;
      public Disposer(Action a) { action = a; }
      public void Dispose() { action(); }
    }
  }
}
