/*
 * Runs a menu that animates moving "materials" from a plunder pool into the player's stored total.
 * ShowMenu has to run first: it resets the session, reads the capacity and the current stored
 * amount from the injected controllers, and sets both labels and the bar to their starting values.
 * Each Plunder call caps the request, counts the pool label down right away, and launches a
 * flying-materials particle. After a one-second interval it plays a sound and counts the stored
 * label and bar up. The running totals change at once, before the tweens finish, so back-to-back
 * calls build on the updated values.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Behaviours.Particles;
using Zaltanix.Zombies.Views.Rooms;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.Audio;

namespace Zaltanix.Zombies.UI.Menus.Plunder
{
    public class PlunderMenu : Menu
    {
        [SerializeField] private Slider _plunderedProgressBar;
        [SerializeField] private TextMeshProUGUI _plunderedAmountLabel;
        [SerializeField] private TextMeshProUGUI _availableAmountLabel;

        [Inject] private BuildingsController _buildingsController;
        [Inject] private UserController _userController;
        [Inject] private OneShotFXSystem _oneShotFxSystem;
        [Inject] private AudioSystem _audioSystem;

        /// <summary>
        /// Amount moved into storage since the menu was shown.
        /// </summary>
        private int _currentPlundered;
        /// <summary>
        /// Amount still left in the pool this session.
        /// </summary>
        private int _currentAvailable;
        private int _maxCapacity;
        /// <summary>
        /// Stored materials read when the menu was shown.
        /// </summary>
        private int _initialAmount;

        public int AvailableToPlunderAmount { get; set; }

        public RoomView LastPlunderedRoom { get; set; }

        public void Plunder(int amount, float animationDuration = 1f)
        {
            if (amount > _currentAvailable)
            {
                amount = _currentAvailable;
            }

            // Example: with 800 stored, 100 already plundered and a capacity of 1000, only 100
            // fits. A request of 300 against 250 available is cut to 250 above, then to 100 here.
            int initialCurrentAmount = _initialAmount + _currentPlundered;

            int maxAvailable = _maxCapacity - initialCurrentAmount;
            if (amount > maxAvailable)
            {
                amount = maxAvailable;
            }

            var sequence = DOTween.Sequence();

            // Not part of the sequence, so the pool label starts counting down right away.
            RefreshProgress(_currentAvailable, _currentAvailable - amount, _availableAmountLabel, animationDuration);

            var particle = _oneShotFxSystem.Provide("FX_FlyingMaterials") as TravelParticle;
            if (particle != null)
            {
                Vector3 originPoint;
                if (LastPlunderedRoom != null)
                {
                    // The room's viewport coordinates, offset by this menu's position.
                    originPoint = Camera.main.WorldToViewportPoint(LastPlunderedRoom.transform.position);
                    originPoint += transform.position;
                }
                else
                {
                    originPoint = Vector3.zero;
                }

                particle.originPoint = originPoint;
                particle.targetPoint = _plunderedAmountLabel.transform.position;
                particle.duration = 60f / 60f;
                particle.stopDelay = 60f / 60;
                particle.Play();
            }

            sequence.AppendInterval(60f / 60f);
            sequence.AppendCallback(() => { _audioSystem.Play("UI-CountMaterials", AudioSystem.ECategory.Sounds); });
            // Moves the stored label and bar from the previous total to the new total after the
            // interval and sound.
            sequence.Append(RefreshProgress(_initialAmount + _currentPlundered, _initialAmount + _currentPlundered + amount, _maxCapacity, _plunderedAmountLabel, _plunderedProgressBar, animationDuration));
            sequence.Play();

            _currentPlundered += amount;
            _currentAvailable -= amount;
        }

        /// <summary>
        /// The setter assigns to the captured copy of current, so each tween counts on its own
        /// value. The bar gets current as a fraction of maxAmount, e.g. 500 of 1000 gives 0.5.
        /// </summary>
        private Tween RefreshProgress(int current, int amount, int maxAmount, TextMeshProUGUI amountLabel, Slider slider, float animationDuration = 1f)
        {
            return DOTween.To(() => current, x =>
            {
                current = x;
                amountLabel.text = current.ToDotSeparated();
                if (slider != null)
                {
                    var progress = (float)current / maxAmount;
                    slider.value = progress;
                }
            }, amount, animationDuration);
        }

        /// <summary>
        /// The same count animation for a label that has no bar.
        /// </summary>
        private Tween RefreshProgress(int current, int amount, TextMeshProUGUI label, float animationDuration = 1f)
        {
            return DOTween.To(() => current, x =>
            {
                current = x;
                label.text = current.ToDotSeparated();
            }, amount, animationDuration);
        }

        protected override void ShowMenu()
        {
            LastPlunderedRoom = null;
            _currentPlundered = 0;
            _currentAvailable = AvailableToPlunderAmount;

            _maxCapacity = _buildingsController.CalculateMaxCapacity("materials");
            _initialAmount = _userController.GetResourceAmount("materials");

            // A zero duration makes both displays jump straight to their start values.
            RefreshProgress(0, _initialAmount, _maxCapacity, _plunderedAmountLabel, _plunderedProgressBar, 0);
            RefreshProgress(0, _currentAvailable, _availableAmountLabel, 0);
        }

        protected override void InitializeMenu()
        {
        }

        protected override void HideMenu()
        {
        }

        protected override void CleanMenu()
        {
        }
    }
}
