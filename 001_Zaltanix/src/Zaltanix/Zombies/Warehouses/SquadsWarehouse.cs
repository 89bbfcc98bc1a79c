using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Squads;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The local player's squads, built from the player's state by the scene that deploys them,
    /// each holding the player's characters in their slots (a slot of a character the player no
    /// longer has stays empty).
    /// </summary>
    public class SquadsWarehouse : DataWarehouse<Squad>
    {
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;
        [Inject]
        private IWarehouse<Character> _characters;

        [Inject]
        private void Build()
        {
            foreach (var pair in _dynamicModel.squads)
            {
                var squad = new Squad(pair.Value);
                for (int i = 0; i < pair.Value.characterIds.Length; i++)
                {
                    Character character = _characters.Find(pair.Value.characterIds[i]);
                    if (character != null)
                    {
                        squad.AssignCharacter(character, i);
                    }
                }
                Register(pair.Key, squad);
            }
        }

        protected override bool ResolveReferences(Squad model)
        {
            return model.Data.characterIds != null;
        }
    }
}
