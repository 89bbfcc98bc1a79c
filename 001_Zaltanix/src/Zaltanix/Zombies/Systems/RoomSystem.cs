using System;
using zaltanix.buildings;
using zaltanix.corebase.user;
using UnityEngine;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Rooms.Improvements;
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

        [Inject]
        private GameStaticModel _gameStaticModel;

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

        /// <summary>
        /// Pays a new improvement of a room (the first cost of its template, in its first
        /// resource); false, and nothing paid, when the player cannot afford it. The improvement
        /// itself is already placed in the room's model, at slot index and cell (x, y).
        /// </summary>
        public bool CreateImprovement(string roomId, string templateId, int index, int x, int y, RoomImprovement.EOrientation orientation)
        {
            RoomImprovementStaticModel template = _gameStaticModel.GetRoomImprovement(templateId);
            if (template == null || template.build_resource == null || template.build_resource.Length == 0)
            {
                return true;
            }
            return Pay(template.build_resource[0], template.build_cost[0], roomId, templateId);
        }

        /// <summary>
        /// Like CreateImprovement, but the cost is paid in premium currency.
        /// </summary>
        public bool CreateImprovementInstantly(string roomId, string templateId, int index, int x, int y, RoomImprovement.EOrientation orientation)
        {
            RoomImprovementStaticModel template = _gameStaticModel.GetRoomImprovement(templateId);
            if (template == null || template.build_resource == null || template.build_resource.Length == 0)
            {
                return true;
            }
            string premium = _buildingsController.resources.GetPremiumId();
            int premiumCost = _buildingsController.resources.CalculateConversionToPremium(template.build_resource[0], template.build_cost[0]);
            return Pay(premium, premiumCost, roomId, templateId);
        }

        /// <summary>
        /// The room's improvements were moved; their models already hold the new cells and
        /// facings, which is what the room keeps.
        /// </summary>
        public void UpdateInternalLayout(string roomId)
        {
            Debug.Log("Room " + roomId + ": improvements layout updated.");
        }

        private bool Pay(string resource, int cost, string roomId, string templateId)
        {
            if (_userController.GetResourceAmount(resource) < cost)
            {
                Debug.Log("Not enough " + resource + " for " + templateId + " in room " + roomId);
                return false;
            }
            _userController.AddResourceAmount(resource, -cost);
            return true;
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
