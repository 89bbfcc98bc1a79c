/*
 * Shows a room's construction overlay: a countdown label, a fill bar and a pooled building model
 * sized to the room. Show shows the countdown canvas and starts ticking only for rooms of the
 * player's faction, and it always borrows an asset from the pool. Update polls the room system
 * once per cycle until no time remains. Clean stops ticking and returns the asset to the pool.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Data;

namespace Zaltanix.Zombies.Views.Rooms
{
    public class RoomBuildingInfoView : View<RoomModel>
    {
        public TextMeshProUGUI RemainingTimeLabel;
        public Image TimeFilledImage;
        public Transform BuildingAssetPivot;
        public Vector3 PivotLocalPosition;
        public Canvas ContentCanvas;
        [Range(0f, 1f)]
        public float updateCycle;
        [Inject] RoomSystem _roomsSystem;
        [Inject(Id = "RoomBuildingAssetPool")] PoolByType _roomBuildingAssetPool;
        [Inject(Id = "player")] Faction _playerFaction;
        bool _isTicking = false;
        float _timeElapsed = 0f, _totalBuildingTime = 0f;
        GameObject _buildingAsset;

        protected override void Show(RoomModel model)
        {
            if (_playerFaction == model.Faction)
            {
                ContentCanvas.enabled = true;
                // Duration of the level under construction (Level + 1); Update uses it as the fill
                // ratio's denominator.
                _totalBuildingTime = model.Building.GetBuildDuration(model.Level + 1);
                _timeElapsed = 0f;
                TimeFilledImage.fillAmount = 0f;
                RemainingTimeLabel.text = _roomsSystem.FormatBuildingTime(_roomsSystem.CalculateBuildRemainingTime(Model.Id, Model.Level + 1));
                _isTicking = true;
            }
            else
            {
                ContentCanvas.enabled = false;
            }
            string type;
            // Orchards share one asset key; other rooms use their footprint, so a 3-wide, 2-high
            // room gets "3x2".
            if (model.Template.type.Equals("orchard"))
                type = "orchard";
            else
                type = $"{model.Width}x{model.Height}";
            _buildingAsset = _roomBuildingAssetPool.Provide(type);
            _buildingAsset.transform.SetParent(BuildingAssetPivot);
            _buildingAsset.transform.localPosition = Vector3.zero;
            // Lowers the pivot by 3.5 units per row beyond the first, e.g. Height 3 gives y = -7.
            PivotLocalPosition.y = (model.Height - 1) * -3.5f;
            BuildingAssetPivot.localPosition = PivotLocalPosition;
        }

        public override void Clean()
        {
            _isTicking = false;
            _totalBuildingTime = 0f;
            _roomBuildingAssetPool.Free(_buildingAsset);
            _buildingAsset = null;
            base.Clean();
        }

        void Update()
        {
            if (_isTicking)
            {
                // The label and fill refresh only once the elapsed time reaches updateCycle, then
                // the timer restarts.
                if (_timeElapsed >= updateCycle)
                {
                    int remaining = _roomsSystem.CalculateBuildRemainingTime(Model.Id, Model.Level + 1);
                    RemainingTimeLabel.text = _roomsSystem.FormatBuildingTime(remaining);
                    // The integer remaining time is divided as a float, so 30 left of 120 gives a
                    // fill of 0.75.
                    TimeFilledImage.fillAmount = 1f - (remaining / _totalBuildingTime);
                    _timeElapsed = 0f;
                    if (remaining <= 0)
                        _isTicking = false;
                }
                else
                    _timeElapsed += Time.deltaTime;
            }
        }
    }
}
