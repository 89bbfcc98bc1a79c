// Stand-in for Zenject (dependency injection container): the [Inject] attribute, the container with its
// fluent bindings (To, FromInstance, FromResolve, WithId, AsSingle/AsCached/AsTransient, NonLazy,
// WhenInjectedInto), resolution through parent containers, constructor/member injection, factories.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
  /// <summary>Marks a field, property, method, constructor or parameter to be filled by the container.</summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method |
    AttributeTargets.Constructor | AttributeTargets.Parameter)]
  public class InjectAttribute : Attribute
  {
    public object Id { get; set; }
    public bool Optional { get; set; }
  }

  public class ZenjectException : Exception
  {
    public ZenjectException(string message) : base(message) { }
    public ZenjectException(string message, Exception inner) : base(message, inner) { }
  }

  public interface IInitializable { void Initialize(); }
  public interface ITickable { void Tick(); }

  internal enum Scope { Transient, Cached, Single }
  internal enum Source { New, Instance, Resolve, Factory }

  /// <summary>One registration: the contracts it answers, where the value comes from, and its lifetime.</summary>
  internal class Binding
  {
    public DiContainer owner;
    public List<Type> contracts = new List<Type>();
    public object id;
    public Type concrete;        // type to build or to resolve; for factory bindings, the factory type
    public Type product;         // factory bindings: what Create builds (To<> changes it)
    public Source source = Source.New;
    public object instance;
    public object resolveId;
    public Scope scope = Scope.Transient;
    public Type whenInjectedInto;
    public bool nonLazy;
    public bool hasCached;
    public object cached;

    public string Describe()
    {
      return string.Join("/", contracts.Select(c => c.Name).ToArray()) + (id != null ? " (id '" + id + "')" : "");
    }
  }

  /// <summary>An extra argument passed to Instantiate or a factory; matched to parameters by type.</summary>
  internal class ExtraArg
  {
    public Type type;
    public object value;
    public bool used;
  }

  /// <summary>Fluent configuration of one binding, returned by Bind, Rebind and BindFactory.</summary>
  public class BindingBuilder
  {
    internal readonly Binding b;
    internal BindingBuilder(Binding binding) { b = binding; }

    public BindingBuilder To<TConcrete>() { return To(typeof(TConcrete)); }
    public BindingBuilder To(Type concrete)
    {
      if (b.source == Source.Factory)
      {
        if (!b.product.IsAssignableFrom(concrete))
          throw new ZenjectException("Factory " + b.concrete.Name + " cannot build " + concrete.Name);
        b.product = concrete;
        return this;
      }
      foreach (var c in b.contracts)
        if (!c.IsAssignableFrom(concrete))
          throw new ZenjectException("Cannot bind " + c.Name + " to " + concrete.Name + ": it does not derive from it");
      b.concrete = concrete;
      return this;
    }

    public BindingBuilder ToSelf()
    {
      if (b.source != Source.Factory) b.concrete = b.contracts[0];
      return this;
    }

    public BindingBuilder FromInstance(object instance)
    {
      if (instance != null)
        foreach (var c in b.contracts)
          if (!c.IsInstanceOfType(instance))
            throw new ZenjectException("Cannot bind " + c.Name + " to an instance of " + instance.GetType().Name);
      b.source = Source.Instance;
      b.instance = instance;
      return this;
    }

    public BindingBuilder FromResolve() { return FromResolve(null); }
    public BindingBuilder FromResolve(object id)
    {
      b.source = Source.Resolve;
      b.resolveId = id;
      return this;
    }

    public BindingBuilder WithId(object id) { b.id = id; return this; }
    public BindingBuilder AsSingle() { b.scope = Scope.Single; return this; }
    public BindingBuilder AsCached() { b.scope = Scope.Cached; return this; }
    public BindingBuilder AsTransient() { b.scope = Scope.Transient; return this; }
    public BindingBuilder NonLazy() { b.nonLazy = true; return this; }
    public BindingBuilder WhenInjectedInto<T>() { return WhenInjectedInto(typeof(T)); }
    public BindingBuilder WhenInjectedInto(Type target) { b.whenInjectedInto = target; return this; }
  }

  /// <summary>
  /// The container. Bindings are looked up in this container first, then in its parent. A binding
  /// made with WhenInjectedInto is preferred over a plain one when its condition holds.
  /// </summary>
  public class DiContainer
  {
    readonly DiContainer _parent;
    readonly List<Binding> _bindings = new List<Binding>();
    readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
    readonly HashSet<object> _building = new HashSet<object>();

    public DiContainer() : this(null) { }
    public DiContainer(DiContainer parent)
    {
      _parent = parent;
      Bind<DiContainer>().FromInstance(this);
    }

    public DiContainer ParentContainer { get { return _parent; } }

    // ---- binding ----

    public BindingBuilder Bind<T>() { return Bind(typeof(T)); }
    public BindingBuilder Bind(params Type[] contracts)
    {
      if (contracts == null || contracts.Length == 0) throw new ZenjectException("Bind needs at least one type");
      var b = new Binding { owner = this, concrete = contracts[0] };
      b.contracts.AddRange(contracts);
      _bindings.Add(b);
      return new BindingBuilder(b);
    }

    /// <summary>Removes this container's bindings of T (with that id), then binds T again.</summary>
    public BindingBuilder Rebind<T>() { return Rebind<T>(null); }
    public BindingBuilder Rebind<T>(object id)
    {
      Unbind(typeof(T), id);
      return Bind<T>().WithId(id);
    }

    public void Unbind(Type contract, object id)
    {
      foreach (var b in _bindings.Where(x => x.contracts.Contains(contract) && Equals(x.id, id)).ToList())
      {
        b.contracts.Remove(contract);
        if (b.contracts.Count == 0) _bindings.Remove(b);
      }
    }

    /// <summary>Binds T and every interface it implements, to T by default.</summary>
    public BindingBuilder BindAllInterfacesAndSelf<T>()
    {
      var types = typeof(T).GetInterfaces().Concat(new[] { typeof(T) }).ToArray();
      var builder = Bind(types);
      builder.b.concrete = typeof(T);
      return builder;
    }

    /// <summary>Binds the factory TFactory (one per binding); its Create builds TValue, or what To names.</summary>
    public BindingBuilder BindFactory<TValue, TFactory>() where TFactory : Factory<TValue> { return BindFactoryOf(typeof(TValue), typeof(TFactory)); }
    public BindingBuilder BindFactory<P1, TValue, TFactory>() where TFactory : Factory<P1, TValue> { return BindFactoryOf(typeof(TValue), typeof(TFactory)); }
    public BindingBuilder BindFactory<P1, P2, TValue, TFactory>() where TFactory : Factory<P1, P2, TValue> { return BindFactoryOf(typeof(TValue), typeof(TFactory)); }
    public BindingBuilder BindFactory<P1, P2, P3, TValue, TFactory>() where TFactory : Factory<P1, P2, P3, TValue> { return BindFactoryOf(typeof(TValue), typeof(TFactory)); }

    BindingBuilder BindFactoryOf(Type value, Type factory)
    {
      var builder = Bind(factory);
      builder.b.source = Source.Factory;
      builder.b.product = value;
      builder.b.scope = Scope.Cached;
      return builder;
    }

    // ---- resolving ----

    public T Resolve<T>() { return (T)Resolve(typeof(T)); }
    public object Resolve(Type type) { return ResolveId(type, null); }
    public T ResolveId<T>(object id) { return (T)ResolveId(typeof(T), id); }
    public object ResolveId(Type type, object id) { return ResolveFor(type, id, null, false, null); }

    public T TryResolve<T>() where T : class { return (T)TryResolve(typeof(T)); }
    public object TryResolve(Type type) { return ResolveFor(type, null, null, true, null); }
    public T TryResolveId<T>(object id) where T : class { return (T)ResolveFor(typeof(T), id, null, true, null); }

    /// <summary>Every value bound to T here and in the parents (nearest first).</summary>
    public List<T> ResolveAll<T>()
    {
      var list = new List<T>();
      for (var c = this; c != null; c = c._parent)
        foreach (var b in c._bindings.Where(x => x.contracts.Contains(typeof(T)) && x.whenInjectedInto == null).ToList())
          list.Add((T)c.Provide(b, typeof(T), null));
      return list;
    }

    public bool HasBinding<T>() { return HasBinding(typeof(T), null); }
    public bool HasBinding(Type type, object id) { return FindBinding(type, id, null, out _) != null; }

    Binding FindBinding(Type type, object id, Type into, out DiContainer where)
    {
      for (var c = this; c != null; c = c._parent)
      {
        var matches = c._bindings.Where(b => b.contracts.Contains(type) && Equals(b.id, id) &&
          (b.whenInjectedInto == null || (into != null && b.whenInjectedInto.IsAssignableFrom(into)))).ToList();
        if (matches.Any(b => b.whenInjectedInto != null)) matches.RemoveAll(b => b.whenInjectedInto == null);
        if (matches.Count > 1)
          throw new ZenjectException("Found " + matches.Count + " bindings for " + Name(type, id) +
            (into != null ? " while injecting " + into.Name : "") + "; expected one");
        if (matches.Count == 1) { where = c; return matches[0]; }
      }
      where = null;
      return null;
    }

    internal object ResolveFor(Type type, object id, Type into, bool optional, List<ExtraArg> extra)
    {
      if (extra != null)
        foreach (var a in extra)
          if (!a.used && id == null && type.IsAssignableFrom(a.type)) { a.used = true; return a.value; }
      DiContainer where;
      var b = FindBinding(type, id, into, out where);
      if (b == null)
      {
        if (optional) return type.IsValueType ? Activator.CreateInstance(type) : null;
        throw new ZenjectException("Unable to resolve " + Name(type, id) +
          (into != null ? " while injecting " + into.Name : "") + ": nothing is bound to it");
      }
      return where.Provide(b, type, into);
    }

    static string Name(Type type, object id) { return "type '" + type.FullName + "'" + (id != null ? " with id '" + id + "'" : ""); }

    /// <summary>Gives the value of a binding of this container, honouring its scope.</summary>
    internal object Provide(Binding b, Type requested, Type into)
    {
      if (b.source == Source.Instance) return b.instance;
      if (b.source == Source.Resolve)
      {
        if (!_building.Add(b)) throw new ZenjectException("Circular FromResolve for " + b.Describe());
        try { return ResolveFor(b.concrete, b.resolveId, into, false, null); }
        finally { _building.Remove(b); }
      }
      if (b.scope == Scope.Cached && b.hasCached) return b.cached;
      object single;
      if (b.scope == Scope.Single && b.source == Source.New && _singles.TryGetValue(b.concrete, out single)) return single;

      object key = b.scope == Scope.Single ? (object)b.concrete : b;
      if (!_building.Add(key)) throw new ZenjectException("Circular dependency while building " + b.concrete.Name);
      try
      {
        Action<object> store = o =>
        {
          if (b.scope == Scope.Single && b.source == Source.New) _singles[b.concrete] = o;
          else if (b.scope != Scope.Transient) { b.cached = o; b.hasCached = true; }
        };
        if (b.source == Source.Factory)
          return Construct(b.concrete, null, o => { ((FactoryBase)o).productType = b.product; store(o); });
        return Construct(b.concrete, null, store);
      }
      finally { _building.Remove(key); }
    }

    // ---- building and injecting ----

    /// <summary>Builds T through its constructor, extra arguments matched by type, then injects its members.</summary>
    public T Instantiate<T>(params object[] extraArgs) { return (T)Instantiate(typeof(T), extraArgs); }
    /// <summary>
    /// Extra arguments that no parameter or [Inject] member takes are dropped without notice;
    /// Zenject throws for unnecessary parameters.
    /// </summary>
    public object Instantiate(Type type, params object[] extraArgs) { return Construct(type, ToExtra(extraArgs), null); }

    internal object Construct(Type type, List<ExtraArg> extra, Action<object> created)
    {
      if (type.IsAbstract || type.IsInterface)
        throw new ZenjectException("Cannot instantiate " + type.FullName + ": it is abstract or an interface (bind it To a concrete type)");
      object obj;
      // A component type gets a new GameObject of its own; Zenject's Instantiate rejects component
      // types and asks for InstantiateComponent or InstantiatePrefab instead.
      if (typeof(UnityEngine.Component).IsAssignableFrom(type))
        obj = new UnityEngine.GameObject(type.Name).AddComponent(type);
      else
      {
        var ctor = PickConstructor(type, extra);
        if (ctor == null)
          obj = Activator.CreateInstance(type, true); // structs without constructors
        else
        {
          var ps = ctor.GetParameters();
          var values = new object[ps.Length];
          for (int i = 0; i < ps.Length; i++) values[i] = ResolveParam(ps[i], type, extra);
          try { obj = ctor.Invoke(values); }
          catch (TargetInvocationException e) { throw new ZenjectException("Constructor of " + type.FullName + " threw: " + e.InnerException.Message, e.InnerException); }
        }
      }
      if (created != null) created(obj);
      InjectMembers(obj, extra);
      return obj;
    }

    ConstructorInfo PickConstructor(Type type, List<ExtraArg> extra)
    {
      var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      var marked = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false));
      if (marked != null) return marked;
      if (ctors.Length <= 1) return ctors.FirstOrDefault();
      // Several constructors: the one with most parameters that can all be supplied; public first.
      foreach (var c in ctors.OrderByDescending(c => c.GetParameters().Length).ThenBy(c => c.IsPublic ? 0 : 1))
        if (c.GetParameters().All(p => CanSupply(p, type, extra))) return c;
      return ctors.OrderBy(c => c.GetParameters().Length).First();
    }

    bool CanSupply(ParameterInfo p, Type into, List<ExtraArg> extra)
    {
      var attr = (InjectAttribute)p.GetCustomAttributes(typeof(InjectAttribute), false).FirstOrDefault();
      object id = attr != null ? attr.Id : null;
      if (p.IsOptional || (attr != null && attr.Optional)) return true;
      if (extra != null && id == null && extra.Any(a => p.ParameterType.IsAssignableFrom(a.type))) return true;
      DiContainer where;
      return FindBinding(p.ParameterType, id, into, out where) != null;
    }

    object ResolveParam(ParameterInfo p, Type into, List<ExtraArg> extra)
    {
      var attr = (InjectAttribute)p.GetCustomAttributes(typeof(InjectAttribute), false).FirstOrDefault();
      object id = attr != null ? attr.Id : null;
      bool optional = p.IsOptional || (attr != null && attr.Optional);
      if (p.IsOptional)
      {
        DiContainer where;
        bool fromExtra = extra != null && id == null && extra.Any(a => !a.used && p.ParameterType.IsAssignableFrom(a.type));
        if (!fromExtra && FindBinding(p.ParameterType, id, into, out where) == null)
          return p.HasDefaultValue ? p.DefaultValue : null;
      }
      return ResolveFor(p.ParameterType, id, into, optional, extra);
    }

    static List<ExtraArg> ToExtra(object[] args)
    {
      if (args == null) return null;
      return args.Where(a => a != null).Select(a => new ExtraArg { type = a.GetType(), value = a }).ToList();
    }

    /// <summary>Fills the [Inject] fields and properties of obj (base class first), then calls its [Inject] methods.</summary>
    public void Inject(object obj) { InjectMembers(obj, null); }
    public void Inject(object obj, IEnumerable<object> extraArgs) { InjectMembers(obj, ToExtra(extraArgs == null ? null : extraArgs.ToArray())); }

    internal void InjectMembers(object obj, List<ExtraArg> extra)
    {
      if (obj == null) throw new ZenjectException("Inject was given null");
      var into = obj.GetType();
      var chain = new List<Type>();
      for (var t = into; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
      const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

      foreach (var t in chain)
      {
        foreach (var f in t.GetFields(flags))
        {
          var attr = (InjectAttribute)f.GetCustomAttributes(typeof(InjectAttribute), true).FirstOrDefault();
          if (attr != null) f.SetValue(obj, ResolveFor(f.FieldType, attr.Id, into, attr.Optional, extra));
        }
        foreach (var p in t.GetProperties(flags))
        {
          var attr = (InjectAttribute)p.GetCustomAttributes(typeof(InjectAttribute), true).FirstOrDefault();
          if (attr == null) continue;
          var setter = p.GetSetMethod(true);
          if (setter == null) throw new ZenjectException("[Inject] property " + t.Name + "." + p.Name + " has no setter");
          setter.Invoke(obj, new[] { ResolveFor(p.PropertyType, attr.Id, into, attr.Optional, extra) });
        }
      }

      var called = new HashSet<string>();
      foreach (var t in chain)
        foreach (var m in t.GetMethods(flags))
        {
          if (!m.IsDefined(typeof(InjectAttribute), false)) continue;
          var root = m.GetBaseDefinition();
          if (!called.Add(root.DeclaringType.AssemblyQualifiedName + ":" + root.MetadataToken)) continue; // an [Inject] override runs once
          var values = m.GetParameters().Select(p => ResolveParam(p, into, extra)).ToArray();
          try { m.Invoke(obj, values); }
          catch (TargetInvocationException e) { throw new ZenjectException(t.Name + "." + m.Name + " threw: " + e.InnerException.Message, e.InnerException); }
        }
    }

    /// <summary>Clones the prefab (a GameObject or a component on one) and injects every MonoBehaviour in the clone.</summary>
    public UnityEngine.GameObject InstantiatePrefab(UnityEngine.Object prefab) { return InstantiatePrefab(prefab, null); }
    public UnityEngine.GameObject InstantiatePrefab(UnityEngine.Object prefab, UnityEngine.Transform parent)
    {
      var go = prefab as UnityEngine.GameObject;
      if (go == null && prefab is UnityEngine.Component) go = ((UnityEngine.Component)prefab).gameObject;
      if (go == null) throw new ZenjectException("InstantiatePrefab needs a GameObject or a component prefab");
      // The clone is made inactive so that its Awake runs after injection, as in Zenject.
      bool wasActive = go.activeSelf;
      if (wasActive) go.SetActive(false);
      UnityEngine.GameObject clone;
      try { clone = (UnityEngine.GameObject)(parent != null ? UnityEngine.Object.Instantiate(go, parent) : UnityEngine.Object.Instantiate(go)); }
      finally { if (wasActive) go.SetActive(true); }
      foreach (var mb in clone.GetComponentsInChildren<UnityEngine.MonoBehaviour>(true)) Inject(mb);
      if (wasActive) clone.SetActive(true);
      return clone;
    }

    // ---- used by the contexts ----

    /// <summary>Builds this container's NonLazy bindings (conditions ignored).</summary>
    internal void BuildNonLazy()
    {
      foreach (var b in _bindings.Where(x => x.nonLazy).ToList()) Provide(b, b.contracts[0], null);
    }

    /// <summary>The distinct values of this container's own bindings to T (conditions ignored).</summary>
    internal List<T> ResolveLocal<T>()
    {
      var list = new List<T>();
      foreach (var b in _bindings.Where(x => x.contracts.Contains(typeof(T))).ToList())
      {
        var o = Provide(b, typeof(T), null);
        if (o is T && !list.Any(x => ReferenceEquals(x, o))) list.Add((T)o);
      }
      return list;
    }
  }

  // ---- factories ----

  /// <summary>Common part of the factories: the container that injected it and the type it builds.</summary>
  public abstract class FactoryBase
  {
    [Inject] DiContainer _container;
    internal Type productType;

    internal object Build(Type valueType, params object[] typedArgs)
    {
      if (_container == null)
        throw new ZenjectException("Factory " + GetType().Name + " was not made by a container (bind it with BindFactory)");
      var extra = new List<ExtraArg>();
      for (int i = 0; i < typedArgs.Length; i += 2)
        extra.Add(new ExtraArg { type = (Type)typedArgs[i], value = typedArgs[i + 1] });
      return _container.Construct(productType ?? valueType, extra, null);
    }
  }

  public interface IFactory<TValue> { TValue Create(); }
  public interface IFactory<P1, TValue> { TValue Create(P1 p1); }
  public interface IFactory<P1, P2, TValue> { TValue Create(P1 p1, P2 p2); }
  public interface IFactory<P1, P2, P3, TValue> { TValue Create(P1 p1, P2 p2, P3 p3); }

  /// <summary>Create builds a new TValue (or the type given with BindFactory().To) through the container.</summary>
  public class Factory<TValue> : FactoryBase, IFactory<TValue>
  {
    public virtual TValue Create() { return (TValue)Build(typeof(TValue)); }
  }

  public class Factory<P1, TValue> : FactoryBase, IFactory<P1, TValue>
  {
    public virtual TValue Create(P1 p1) { return (TValue)Build(typeof(TValue), typeof(P1), p1); }
  }

  public class Factory<P1, P2, TValue> : FactoryBase, IFactory<P1, P2, TValue>
  {
    public virtual TValue Create(P1 p1, P2 p2) { return (TValue)Build(typeof(TValue), typeof(P1), p1, typeof(P2), p2); }
  }

  public class Factory<P1, P2, P3, TValue> : FactoryBase, IFactory<P1, P2, P3, TValue>
  {
    public virtual TValue Create(P1 p1, P2 p2, P3 p3) { return (TValue)Build(typeof(TValue), typeof(P1), p1, typeof(P2), p2, typeof(P3), p3); }
  }
}
