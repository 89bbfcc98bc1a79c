/*
 * Shows a character's fragment progress toward its next evolution: held and required counts, a
 * slider fill, an upgrade cost, a color on each child IColorable and an idle or upgrade-ready
 * animation. Show and ShowTemplate first initialize the child IInitializable components, then both
 * call RefreshProgress without animation. The animated path counts up from the last stored value,
 * then re-reads the local player's real quantity and redraws without animation. An animated call
 * therefore needs a previous call to have stored the starting count.
 */
using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Behaviours;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.core.model.character;
using IInitializable = Zaltanix.Zombies.Utils.Behaviours.IInitializable;

namespace Zaltanix.Zombies.Views.Characters
{
    public class CharacterProgressView : View<Character>
    {
        public TextMeshProUGUI currentLabel;
        public TextMeshProUGUI requiredLabel;
        public Slider progressBar;
        public TextMeshProUGUI upgradeCostLabel;
        public Animation animator;

        [Header("Colors")]
        public Color normalColor;
        public Color upgradeReadyColor;

        [Inject]
        private OneShotFXSystem _oneShotFxSystem;

        [Inject(Id = "localplayer")]
        private GameDynamicModel _gameDynamicModel;

        /// <summary>
        /// Last count passed to RefreshProgress; the animated tween starts from here, so it is
        /// overwritten at the end of every call.
        /// </summary>
        private int _currentFragments;
        private int _requiredFragments;
        private IInitializable[] _initializables;

        protected override void Show(Character model)
        {
            _initializables = GetComponentsInChildren<IInitializable>();

            foreach (var initializable in _initializables)
                initializable.Initialize();
            var currentFragments = _gameDynamicModel.GetItemQuantity(Model.LevelUpItem);

            // Cost comes from EvolutionAmount at the current level, the requirement from
            // EvolutionQuantity at the next one, so level 2 needs index 3 to exist.
            upgradeCostLabel.text = model.Template.EvolutionAmount[Model.Level].ToDotSeparated();
            RefreshProgress(currentFragments, model.Template.EvolutionQuantity[Model.Level+1], false);
        }

        public void ShowTemplate(CharacterStaticModel template)
        {
            _initializables = GetComponentsInChildren<IInitializable>();

            foreach (var initializable in _initializables)
                initializable.Initialize();
            // Template preview with zero held fragments against the first evolution requirement.
            RefreshProgress(0, template.EvolutionQuantity[0], false);
            upgradeCostLabel.text = template.EvolutionQuantity[0].ToDotSeparated();
        }

        /// <summary>
        /// Refresh progress, with the option of play some animation or not.
        /// </summary>
        /// <param name="current">Current fragment quantity</param>
        /// <param name="max">New max required fragment quantity</param>
        /// <param name="animated">Play animation?</param>
        /// <param name="onFinishedCallback">Action called on finish animation</param>
        public void RefreshProgress(int current, int max, bool animated = true, Action onFinishedCallback = null)
        {
            if (animated == false)
            {
                currentLabel.text = current.ToDotSeparated();
                requiredLabel.text = max.ToDotSeparated();
                // Fill is the float ratio, e.g. 30 of 120 gives 0.25.
                progressBar.value = (float) current / (float) max;

                var colorables = GetComponentsInChildren<IColorable>();

                // Reaching or passing the requirement paints every colorable with
                // upgradeReadyColor and plays the upgrade-available clip below.
                foreach (var colorable in colorables)
                    if (current >= max)
                        colorable.Paint(upgradeReadyColor);
                    else
                        colorable.Paint(normalColor);

                if (current >= max)
                    animator.Play("CharacterProgressView@UpgradeAvailable");
                else
                    animator.Play("CharacterProgressView@Idle");
            }
            else
            {
                // The required label changes at once; the current label and bar follow the tween.
                requiredLabel.text = max.ToDotSeparated();
                
                animator.Play("CharacterProgressView@Upgrading");

                _oneShotFxSystem.Play("FX_LevelUpBar", transform.position);
                
                Debug.Log("Tweening from " + _currentFragments + " to " + current);
                var sequence = DOTween.Sequence();
                // Local copy is tweened over 2 seconds to current; each step redraws the label and
                // bar against the new max.
                var intermediateCurrentFragments = _currentFragments;
                sequence.Append(DOTween.To(() => intermediateCurrentFragments,
                    (value) =>
                    {
                        intermediateCurrentFragments = value;
                        currentLabel.text = intermediateCurrentFragments.ToDotSeparated();
                        progressBar.value = (float) intermediateCurrentFragments / (float) max;
                    }, current, 2));
                // After the 2-second count and this 3-second pause, the real quantity is re-read
                // and redrawn statically with Model.FragmentsRequired, restoring colors and the
                // idle or ready clip.
                sequence.AppendInterval(3);
                sequence.AppendCallback(() =>
                {
                    // Get real, new value.
                    var currentFragments = _gameDynamicModel.GetItemQuantity(Model.LevelUpItem);
                    RefreshProgress(currentFragments, Model.FragmentsRequired, false);
                });
                sequence.Play();

                // Separate sequence fires the callback after 1 second, while the 5-second progress
                // sequence is still running.
                var animSeq = DOTween.Sequence();
                animSeq.AppendInterval(1);
                animSeq.AppendCallback(() =>
                {
                    if (onFinishedCallback != null)
                        onFinishedCallback();
                });
                animSeq.Play();
            }
            // Stored right away on the animated path too, before the tween reaches this value.
            _currentFragments = current;
            _requiredFragments = max;
        }
    }
}
