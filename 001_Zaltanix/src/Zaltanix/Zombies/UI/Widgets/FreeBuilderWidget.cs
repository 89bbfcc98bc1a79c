/*
 * Shows a countdown offer for a free builder and sends the claim to the server when the user taps
 * it. The offer becomes claimable a fixed delay after the user finished the tutorial. Once
 * initialized, the widget is driven by the message bus: each server-time second event runs
 * Refresh. Refresh moves the widget between visible, partially hidden and hidden states through
 * animator booleans, restyles it as waiting or claimable, and updates the progress bar and the
 * remaining-time text. Taps go through OnClick, which can bring the widget back into view, claim
 * the offer, or tuck the widget away.
 */
using System;
using Zaltanix.Assets.Zaltanix.Zombies.Calls.Sales;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Model.User;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.UI.Menus;
using zaltanix.coreserver.controllers;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.ui;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class FreeBuilderWidget : Widget
    {
        [Header("References")]
        [SerializeField]
        private TextMeshProUGUI _timeLeftLabel;

        [SerializeField]
        private Slider _progressBar;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private Button _backgroundImage;

        [SerializeField]
        private LocalizedLabel _titleLabel;

        [Header("Parameters")]
        [SerializeField]
        private int _offerDelay;

        [SerializeField]
        private bool _autoHide;

        /// <summary>
        /// Seconds of Time.time that the widget stays fully visible after Show before Refresh tucks
        /// it into the partial state, when _autoHide is set.
        /// </summary>
        [SerializeField]
        private float _hideTime;

        [SerializeField]
        private String _waitingKey;

        [SerializeField]
        private String _claimableKey;

        [Header("Waiting Colors")]
        [SerializeField]
        private ColorBlock _waitingColors;

        [Header("Claimable Colors")]
        [SerializeField]
        private ColorBlock _claimableColors;

        [Inject(Id = "localplayer")]
        private UserModel _userModel;

        [Inject]
        private IMessageBus _messageBus;

        [Inject]
        private BattleController _battleController;

        [Inject]
        private MenuProvider _menuProvider;

        [Inject]
        private CallClaimFreeBuilder.Factory _callClaimFactory;

        [Inject]
        private ServerTimeController _serverTimeController;

        [Inject]
        private TutorialSystem _tutorialSystem;

        private bool _isVisible;

        /// <summary>
        /// Set only by HidePartial: the widget is tucked away but comes back by itself once the
        /// offer turns claimable, unlike after a full Hide.
        /// </summary>
        private bool _partial;

        private float _shownTime;

        // Unity Methods

        protected override void InitializeWidget()
        {
            _timeLeftLabel.text = "...";
            _progressBar.value = 0;

            _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
            // Starts hidden, and the first second tick decides whether to show it.
            Hide();
        }

        protected void RefreshData(Int32 time)
        {
            Int32 offerTime = _userModel.tutorialFinishTime + _offerDelay;
            Int32 timeLeft = offerTime - time;
            
            // Fraction of the wait already passed. Example: with a delay of 600, a finish time of
            // 1000 and a time of 1300, the offer time is 1600, 300 is left and progress is 1 -
            // 300/600 = 0.5.
            Single progress = 1 - (Single)timeLeft / _offerDelay;

            _progressBar.value = progress;
            _timeLeftLabel.text = timeLeft.ToReadableTime();
        }

        private void Refresh(Int32 time)
        {
            // Visible: hide fully if the offer went away; otherwise restyle for the current stage
            // and tuck the widget away once it has been shown longer than _hideTime.
            if (_isVisible)
            {
                if (!CheckAvilability())
                {
                    Hide();
                    return;
                }

                if (CheckClaimable())
                {
                    AsClaimable();
                }
                else
                {
                    AsWaiting();
                }

                if (_autoHide && _shownTime + _hideTime < Time.time)
                {
                    HidePartial();
                }
            }
            else if (_partial)
            {
                // Partially hidden: the widget reappears only when the offer becomes claimable, so
                // a tucked-away countdown stays tucked away while waiting.
                if (CheckClaimable())
                {
                    Show();
                }
            }
            else if (CheckAvilability())
            {
                Show();
            }

            // The bar and the time text are updated on every tick, whatever the visibility state.
            RefreshData(time);
        }

        protected override void CleanWidget()
        {
            _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
        }

        protected Boolean CheckAvilability()
        {
            if (_userModel.freeBuilderClaimed)
            {
                return false;
            }

            return _tutorialSystem.IsTutorialGuidedFinished;
        }

        protected Boolean CheckClaimable()
        {
            Int32 offerTime = _userModel.tutorialFinishTime + _offerDelay;

            // Compared against the server timestamp from the time controller, not the time carried
            // by the tick.
            return CheckAvilability() && _serverTimeController.GetServerTimestamp() >= offerTime;
        }

        private void OnSecondElapsed(IMessageBusEvent eventData)
        {
            ServerTimeController.SecondElapsedEvent evt = eventData as ServerTimeController.SecondElapsedEvent;

            Refresh(evt.Time);
        }

        // Rendering

        private void AsWaiting()
        {
            _titleLabel.key = _waitingKey;
            _titleLabel.Localize();

            _timeLeftLabel.gameObject.SetActive(true);
            _backgroundImage.colors = _waitingColors;
        }

        private void AsClaimable()
        {
            _titleLabel.key = _claimableKey;
            _titleLabel.Localize();

            _timeLeftLabel.gameObject.SetActive(false);
            _backgroundImage.colors = _claimableColors;
        }

        // Show & Hide

        public void Show()
        {
            _isVisible = true;
            _animator.SetBool("IsVisible", _isVisible);
            _shownTime = Time.time;
        }

        public void Hide()
        {
            _isVisible = false;
            _partial = false;
            _animator.SetBool("IsVisible", _isVisible);
            _animator.SetBool("Partial", _partial);
        }

        public void HidePartial()
        {
            _isVisible = false;
            _partial = true;
            _animator.SetBool("IsVisible", _isVisible);
            _animator.SetBool("Partial", _partial);
        }

        public void OnClick()
        {
            // A tap on a partially or fully hidden widget only brings it back into view.
            if (!_isVisible)
            {
                Show();
                return;
            }

            if (CheckClaimable())
            {
                // A loading popup covers the request, and both reply handlers hide it again.
                LoadingPopup loadingPopup = _menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup");

                loadingPopup.Show(false);

                CallClaimFreeBuilder call = _callClaimFactory.Create();

                // The claim request carries the current server time.
                call.Time = _serverTimeController.GetServerTimestamp();

                call.Call((reply) =>
                {
                    loadingPopup.Hide(false);
                    // Claimed: the offer does not come back on the next tick.
                    _userModel.freeBuilderClaimed = true;
                    Hide();
                }, reply =>
                {
                    // On failure the widget is hidden fully but the claimed flag is untouched, so
                    // the next tick shows it again while the offer is still available.
                    loadingPopup.Hide(false);
                    Hide();
                    OnSyncError();
                });
            }
            else if (_autoHide)
            {
                // Tapping while the offer is still waiting tucks the widget away instead of
                // claiming.
                HidePartial();
            }
        }

        protected void OnSyncError()
        {

        }
    }
}
