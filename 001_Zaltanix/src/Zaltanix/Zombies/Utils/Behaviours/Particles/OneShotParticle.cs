namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    /// <summary>
    /// A particle effect taken from a pool by hand (as the battle effects are) and played once.
    /// </summary>
    public class OneShotParticle : OneShotFx
    {
    }
}
