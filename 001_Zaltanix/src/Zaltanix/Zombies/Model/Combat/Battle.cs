using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Game;

namespace Zaltanix.Zombies.Model.Combat
{
    /// <summary>
    /// The battle the arena starts, bound in the ProjectContext for the battle scene: who is
    /// attacked, whether it is the tutorial, and the resources each of the opponent's warehouses
    /// holds (keyed by building id), which the player takes by plundering it.
    /// </summary>
    public class Battle
    {
        public enum GAME_MODE { PVP, PVE }

        public string opponentId;
        public GAME_MODE gameMode;
        public GameDynamicModel localPlayer;
        public GameDynamicModel opponent;
        public bool isTutorial;
        public Progress tutorialProgress;
        public Dictionary<string, int> plunderables = new Dictionary<string, int>();
    }
}
