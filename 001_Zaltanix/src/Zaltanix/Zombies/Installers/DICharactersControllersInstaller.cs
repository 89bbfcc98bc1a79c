using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Systems;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in a scene that shows characters, the controllers their views inject: the characters'
    /// pools, squads, pathfinder, projectiles, weapons and skills; and the battle and base camp
    /// controllers, and the rooms' controllers with the factions system, when the scene's own
    /// installers do not bind them (left null here).
    /// </summary>
    public class DICharactersControllersInstaller : MonoInstaller
    {
        public CharactersController charactersController;
        public SquadController squadController;
        public PathfinderController pathfinderController;
        public ProjectilesController projectilesController;
        public WeaponController weaponController;
        public SkillController skillController;
        public BattleController battleController;
        public BaseCampController baseCampController;
        public RoomController roomController;
        public SectorController sectorController;
        public DoorObstaclesController doorObstaclesController;
        public RoomImprovementsController roomImprovementsController;

        public override void InstallBindings()
        {
            Container.Bind<CharactersController>().FromInstance(charactersController);
            Container.Bind<SquadController>().FromInstance(squadController);
            Container.Bind<PathfinderController>().FromInstance(pathfinderController);
            Container.Bind<ProjectilesController>().FromInstance(projectilesController);
            Container.Bind<WeaponController>().FromInstance(weaponController);
            Container.Bind<SkillController>().FromInstance(skillController);
            if (battleController != null)
                Container.Bind<BattleController>().FromInstance(battleController);
            if (baseCampController != null)
                Container.Bind<BaseCampController>().FromInstance(baseCampController);
            if (roomController != null)
            {
                Container.Bind<RoomController>().FromInstance(roomController);
                Container.Bind<SectorController>().FromInstance(sectorController);
                Container.Bind<DoorObstaclesController>().FromInstance(doorObstaclesController);
                Container.Bind<RoomImprovementsController>().FromInstance(roomImprovementsController);
                Container.Bind<FactionsSystem>().AsSingle();
            }
        }
    }
}
