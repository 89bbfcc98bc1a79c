/*
 * Fills the warehouse with the local player's characters. For each id in the player's state, the
 * saved data's templateId picks the catalog template, and the character factory joins the template
 * and the data into the Character that is registered.
 */
using zaltanix.core.game;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Characters;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The characters the local player owns, built from the player's state on each login.
    /// </summary>
    public class CharacterWarehouse : LoginWarehouse<Character>
    {
        [Inject]
        private ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> _factory;
        [Inject]
        private GameStaticModel _staticModel;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;

        protected override void Fill()
        {
            foreach (string id in _dynamicModel.Characters)
            {
                CharacterDynamicModel data = _dynamicModel.GetCharacter(id);
                // Registered under the player's own id, not the template id, so two characters of
                // one template stay apart.
                Register(id, _factory.Create(_staticModel.GetCharacter(data.templateId), data));
            }
        }

        protected override bool ResolveReferences(Character model)
        {
            // A character whose template the catalog did not supply counts as unresolved.
            return model.Template != null;
        }
    }
}
