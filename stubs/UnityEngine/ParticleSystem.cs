// Stand-in for UnityEngine.ParticleSystem: holds its start colour and colour over lifetime and whether it
// plays (no particles are made). Its modules are views onto the system, as in Unity: setting a value
// through a copy of a module changes the system.
namespace UnityEngine
{
  public partial class ParticleSystem : Component
  {
    MinMaxGradient startColor = new MinMaxGradient(Color.white);
    MinMaxGradient lifetimeColor = new MinMaxGradient(new Gradient());

    public bool isPlaying { get; private set; }
    public void Play(bool withChildren = true) { isPlaying = true; }
    public void Stop(bool withChildren = true) { isPlaying = false; }

    public MainModule main { get { return new MainModule(this); } }
    public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

    public partial struct MainModule
    {
      readonly ParticleSystem system;
      internal MainModule(ParticleSystem system) { this.system = system; }
      public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
    }

    public partial struct ColorOverLifetimeModule
    {
      readonly ParticleSystem system;
      internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
      public MinMaxGradient color { get { return system.lifetimeColor; } set { system.lifetimeColor = value; } }
    }

    public partial struct MinMaxGradient
    {
      public Color color;
      public Gradient gradient;
      public MinMaxGradient(Color color) { this.color = color; gradient = null; }
      public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
      public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
      public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
    }
  }
}
