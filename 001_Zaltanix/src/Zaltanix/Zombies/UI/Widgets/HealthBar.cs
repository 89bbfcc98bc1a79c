/*
 * Draws a character's health as two stacked sliders, where the secondary bar trails the primary
 * one to show how much was just lost or gained. AssociateWith subscribes to the character's
 * current health. Each new value becomes a fraction of the health capacity and goes through
 * SetProgress, which either snaps both bars or plays a DOTween sequence. CleanWidget disposes that
 * subscription and resets both bars to full.
 */
using System;
using DG.Tweening;
using Zaltanix.Zombies.Model.Characters;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class HealthBar : Widget
    {
        public Slider primaryBar;
        public Slider secondaryBar;
        public Image secondaryForeground;
        public Color positiveColor;
        public Color negativeColor;

        private Character _character = null;

        private IDisposable _subscription;
        private Sequence _sequence;
        // Unity methods

        protected override void InitializeWidget()
        {
            SetProgress(1, false);
        }

        protected override void CleanWidget()
        {
            if (_character == null)
            {
                return;
            }

            UnsubscribeToProperties();
            // Resets both bars to full without animation after dropping the subscription.
            SetProgress(1, false);
        }

        public void AssociateWith(Character character)
        {
            _character = character;

            SubscribeToProperties();
        }

        // Logic

        public void SetProgress(float alpha, bool animated = true)
        {
            // A change still animating is stopped, so it cannot overwrite this one.
            if (_sequence != null) _sequence.Kill();
            // Without animation both bars jump to the same value, and no sequence is left running.
            if (!animated)
            {
                primaryBar.value = alpha;
                secondaryBar.value = alpha;

                return;
            }

            // The direction is judged against the primary bar, which a killed sequence may have
            // left partway.
            if (alpha < primaryBar.value)
            {
                SetNegativeProgress(alpha);
            }
            else
            {
                SetPositiveProgress(alpha);
            }
        }

        private void SetPositiveProgress(float alpha)
        {
            // Gain: the secondary bar, in the positive color, moves to the new value in 0.1 s;
            // after a 0.5 s pause the primary bar fills up to it over 0.5 s.
            secondaryForeground.color = positiveColor;

            // Kept in _sequence so that the next SetProgress call can kill it.
            Sequence sequence = _sequence = DOTween.Sequence();

            sequence.Append(DOTween.To(() => secondaryBar.value, (i) => { secondaryBar.value = i; }, alpha, 0.1f).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.5f);
            sequence.Append(DOTween.To(() => primaryBar.value, (i) => { primaryBar.value = i; }, alpha, 0.5f).SetEase(Ease.OutCubic));

            sequence.Play();
        }

        private void SetNegativeProgress(float alpha)
        {
            // Loss: the primary bar drops in 0.1 s, leaving the secondary bar in the negative
            // color to show the lost part; after 0.5 s the secondary bar shrinks to match over 0.5
            // s.
            secondaryForeground.color = negativeColor;

            Sequence sequence = _sequence = DOTween.Sequence();

            sequence.Append(DOTween.To(() => primaryBar.value, (i) => { primaryBar.value = i; }, alpha, 0.1f).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.5f);
            sequence.Append(DOTween.To(() => secondaryBar.value, (i) => { secondaryBar.value = i; }, alpha, 0.5f).SetEase(Ease.OutCubic));

            sequence.Play();
        }

        private void SetProgressAnimated(float alpha)
        {
            primaryBar.value = alpha;

            Single currentValue = secondaryBar.value;

            DOTween.To(() => currentValue, x => {
                currentValue = x;
                secondaryBar.value = currentValue;
            }, alpha, 0.5f).SetEase(Ease.OutCubic);
        }

        // Observable

        private void SubscribeToProperties()
        {
            _subscription = _character.Data.current_health
                .Subscribe(OnHealthChanges);
        }

        private void UnsubscribeToProperties()
        {
            if (_subscription == null)
            {
                return;
            }

            _subscription.Dispose();
        }

        private void OnHealthChanges(Single health)
        {
            // Example: 30 health with a capacity of 120 gives 0.25.
            float progress = health / _character.HealthPointCapacity;
            SetProgress(progress);
        }
    }
}
