/*
 * Hands the character-related controllers assigned to this component in the scene to the container
 * as they are, so each view or controller that injects one of these types gets the same scene
 * object.
 */
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Controllers.Squads;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in a scene that shows characters, the controllers their views inject: the characters'
    /// pools, squads, pathfinder, projectiles, weapons and skills.
    /// </summary>
    public class DICharactersControllersInstaller : MonoInstaller
    {
        public CharactersController charactersController;
        public SquadController squadController;
        public PathfinderController pathfinderController;
        public ProjectilesController projectilesController;
        public WeaponController weaponController;
        public SkillController skillController;

        public override void InstallBindings()
        {
            Container.Bind<CharactersController>().FromInstance(charactersController);
            // SquadController's required injections, CharactersController and
            // PathfinderController, are both bound in this installer.
            Container.Bind<SquadController>().FromInstance(squadController);
            Container.Bind<PathfinderController>().FromInstance(pathfinderController);
            Container.Bind<ProjectilesController>().FromInstance(projectilesController);
            Container.Bind<WeaponController>().FromInstance(weaponController);
            // SkillController also injects BaseCampController and RoomController, which
            // DIBaseCampInstaller binds, so a scene using skills needs both installers.
            Container.Bind<SkillController>().FromInstance(skillController);
        }
    }
}
