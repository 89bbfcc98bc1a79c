using System;
using zaltanix.buildings;
using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Zombies.Systems
{
    /// <summary>
    /// Builds and finishes the player's rooms through the buildings controller (a room and its
    /// building share the id). What an operation spends or gives back is then carried to the
    /// player's balances. isWidgetAction tells that the room's widget asked, which refreshes the
    /// room view itself.
    /// </summary>
    public class RoomSystem
    {
        [Inject]
        private BuildingsController _buildingsController;

        [Inject]
        private UserController _userController;

        [Inject(Id = "localplayer")]
        private UserModel _userModel;

        public bool Build(string roomId, int level, bool isWidgetAction)
        {
            return Settle(_buildingsController.Build(roomId, level, null));
        }

        public bool BuildInstantly(string roomId, int level, bool isWidgetAction)
        {
            return Settle(_buildingsController.BuildInstantly(roomId, level, null));
        }

        public bool FinishBuildInstantly(string roomId, bool isWidgetAction)
        {
            return Settle(_buildingsController.FinishBuildInstantly(roomId, null));
        }

        public int CalculateBuildRemainingTime(string roomId, int level)
        {
            return _buildingsController.CalculateBuildRemainingTime(roomId, level);
        }

        /// <summary>
        /// Seconds as h:mm:ss, or m:ss under an hour.
        /// </summary>
        public string FormatBuildingTime(int seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, seconds));
            return time.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds)
                : string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
        }

        private bool Settle(bool done)
        {
            if (done)
            {
                foreach (var pair in _userModel.resources)
                {
                    int change = _buildingsController.resources.Get(pair.Key) - pair.Value.Value;
                    if (change != 0)
                    {
                        _userController.AddResourceAmount(pair.Key, change);
                    }
                }
            }
            return done;
        }
    }
}
