using UnityEngine;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Rooms;
using zaltanix.corebase.user;
using zaltanix.ui;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Tutorial
{
    /// <summary>
    /// Sits on the tutorial FSM's GameObject and hands its actions what the scene's container
    /// holds: the player's rooms, characters and user, the menus, the base camp and the characters'
    /// views.
    /// </summary>
    public class TutorialController : MonoBehaviour
    {
        [Inject] public IWarehouse<RoomModel> roomWarehouse;
        [Inject(Id = "localplayer")] public UserModel userModel;
        [Inject] public MenuProvider menuProvider;
        [Inject] public BaseCampController baseCampController;
        [Inject(Id = "localplayer")] public GameDynamicModel gameDynamicModel;
        [Inject] public IWarehouse<Character> characterWarehouse;
        // Bound only in a scene that shows characters.
        [Inject(Optional = true)] public CharactersController charactersController;
    }
}
