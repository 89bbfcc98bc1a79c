/*
 * Shows the user's amount of one resource as a label, an icon and a fill bar, where the bar is the
 * amount divided by the maximum capacity that BuildingsController calculates. Show sets the label
 * and bar directly, subscribes to local changes of the resource id, then calls RefreshValue.
 * RefreshValue tweens the label and bar with DOTween over tweenDuration, starting from the last
 * amount it showed. _currentValue keeps that amount from one update to the next. Clean
 * unsubscribes, so changes stop reaching the view after it is cleaned.
 */
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Resources;
using Zaltanix.Zombies.Utils.Data;

using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using Zenject;

namespace Zaltanix.Zombies.Views.Resources {

    public class ResourceView : View<Resource> {

        public TMPro.TextMeshProUGUI amountLabel;

        public Image iconImage;

        public Slider progressBar;

        public ParticleSystem particles;

        public Image productionIcon;
        public TMPro.TextMeshProUGUI productionLabel;

        [Header("Parameters")]
        public float tweenDuration;

		[Inject]
		private zaltanix.corebase.user.UserController _userController;

		[Inject]
		private IconManager _iconManager;

        [Inject]
        private zaltanix.buildings.BuildingsController _buildingsController;

        private IDisposable _subscription;
        private int _currentValue;

        protected override void Show(Resource model) {
            int currentValue = _userController.GetResourceAmount(model.Id);
            int maxCapacity = _buildingsController.CalculateMaxCapacity(model.Id);

            amountLabel.text = currentValue.ToString();
            iconImage.sprite = _iconManager.Get(model.Id);

            // The float casts prevent integer division, so 30 of a 120 capacity gives 0.25.
            progressBar.value = (float)currentValue / (float)maxCapacity;
            Subscribe();
            // The tween starts from _currentValue, which is 0 on a new instance, so the first
            // display counts up from zero.
            RefreshValue(currentValue);
        }

        public override void Clean() {
            base.Clean();

            Unsubscribe();
        }

        private void Subscribe() {
            // Registers RefreshValue for this resource id. The user controller calls it with each
            // new amount.
            _subscription = _userController.SubscribeLocal(Model.Id, RefreshValue);
        }

        private void Unsubscribe() {
            _userController.UnSubscribeLocal(_subscription);
        }

        private void RefreshValue(int value) {
            // Capacity is recalculated on every update, so the bar ratio follows the current
            // capacity and not the value seen in Show.
            int maxCapacity = _buildingsController.CalculateMaxCapacity(Model.Id);
            float fromProgress = (float)_currentValue / (float)maxCapacity;
            float toProgress = (float)value / (float)maxCapacity;

            particles.Play(true);
            RefreshLabel(_currentValue, value, amountLabel);
            RefreshProgressBar(fromProgress, toProgress, progressBar);

            // Stored only after both tweens have started from the old value, so the next update
            // animates from this amount.
            _currentValue = value;
        }

        private void RefreshLabel(int from, int to, TMPro.TextMeshProUGUI label) {
            // The local variable is captured by the getter and setter, which lets DOTween drive an
            // int. The label is rewritten on every tween step.
            int current = from;
            DOTween.To(() => current, (x) => {
                current = x;
                label.text = current.ToDotSeparated("N0");
            }, to, tweenDuration);
        }

        private void RefreshProgressBar(float from, float to, Slider slider) {
            float current = from;
            DOTween.To(() => current, (x) => {
                current = x;
                slider.value = current;
            }, to, tweenDuration);
        }

    }
}
