/*
 * Builds every chapter of the catalog when the container injects this warehouse. For each level of
 * a chapter, in order, RivalCampSystem builds a camp from that level's base camp, buildings,
 * rooms, improvements and characters. The chapter is then registered under its id with those
 * levels.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.PvE;
using Zaltanix.Zombies.Systems;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The chapters of levels the player fights through, from the catalog: each level's camp is
    /// built on the enemy's side.
    /// </summary>
    public class ChaptersWarehouse : DataWarehouse<Chapter>
    {
        [Inject]
        private GameStaticModel _staticModel;
        [Inject]
        private RivalCampSystem _camps;

        [Inject]
        private void Build()
        {
            // One faction object serves every level of every chapter, so all the camps built here
            // share it.
            var enemy = new Faction { Id = "enemy" };
            foreach (ChapterStaticModel chapter in _staticModel.chapters.Values)
            {
                var levels = new List<Level>();
                foreach (LevelStaticModel level in chapter.levels)
                {
                    levels.Add(new Level(level.id, _camps.Build(level.id, level.base_camp, level.buildings, level.rooms, level.roomImprovements, level.characters, enemy)));
                }
                Register(chapter.id, new Chapter(chapter.id, levels));
            }
        }

        protected override bool ResolveReferences(Chapter model)
        {
            // Resolved once a level list is present, which Build sets for each chapter it
            // registers, as an empty list when a chapter has no levels.
            return model.Levels != null;
        }
    }
}
