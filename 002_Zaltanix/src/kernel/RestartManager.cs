/*
 * Restarts the game through a task list when a sync error arrives or after a long pause. A
 * separate task list runs after a period without touches. Update measures touches against
 * Time.time, while OnApplicationPause compares server times across a pause, and both take their
 * limits from KernelSettings.
 */
using UnityEngine;
using Zenject;
using System;
using Zaltanix.Kernel;
using zaltanix.coreserver.controllers;
using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.corebase.user;
using DoozyUI;
using zaltanix.taskmanager;

namespace zaltanix.kernel
{
  public class RestartManager : MonoBehaviour
  {
    public TaskManager restartTasks;
    public TaskManager inactivityTasks;

		public bool isMinimizedCheckDisabled
		{
			get; set;
		}
		/// <summary>
		/// Starts true, so the inactivity check stays off until something enables it. Enabling it
		/// resets the last touch time, so the wait counts from that moment.
		/// </summary>
		private bool _isInactivityCheckDisabled = true;

		public bool isInactivityCheckDisabled
		{
			get { return _isInactivityCheckDisabled; }
			set {
				_isInactivityCheckDisabled = value;

				if (!_isInactivityCheckDisabled)
				{
					_lastTouchTime = Time.time;
				}
			}
		}

		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;

		[Inject]
		private KernelSettings _kernelSettings;

        [Inject]
        private ServerTimeController _serverTime;

    [Inject(Id ="localplayer")]
		private UserModel _user;

		 
        private float _lastTouchTime;
		private DateTime _pauseTime = new DateTime();

		[Inject]
        private void OnInject() {
            this._messageBus.SubscribeToGlobalBus<SyncErrorEvent> (this.OnSyncError);
        }

		void OnDestroy() {
            this._messageBus.UnSubscribeFromGlobalBus<SyncErrorEvent>(this.OnSyncError);
        }

        protected virtual void OnSyncError(Zaltanix.Messaging.IMessageBusEvent busEvent) {
            UnityEngine.Debug.LogError("Sync Error event received");
            this.Restart();
        }

		public void Restart()
		{
            isMinimizedCheckDisabled = false;
            isInactivityCheckDisabled = true;
            restartTasks.StartTasks ();
		}

		void Update()
		{
			if (_user == null || _kernelSettings == null)
			{
				return;
			}

			if (!isInactivityCheckDisabled)
			{
				if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonUp (0))
				{
					_lastTouchTime = Time.time;
				} else
				{
					// With maxInactivityDuration at 60 and a last touch at 10 s, this fires on the
					// first frame at or past 70 s with the button up and no tutorial running.
					// Writing the backing field stops it from firing again and skips the setter's
					// reset.
					if(!Input.GetMouseButton (0) && !_user.isTutorialRunning && (Time.time - _lastTouchTime >= _kernelSettings.maxInactivityDuration))
					{
						_isInactivityCheckDisabled = true;
						inactivityTasks.StartTasks ();
					}
				}
			}
		}

        void OnApplicationPause(bool paused) {            

            if (_serverTime==null) {
                return;
            }

			DateTime newTime = _serverTime.GetServerTime();
            
			if (!paused) {
				if (!isMinimizedCheckDisabled)
				{
					// A zero-tick _pauseTime means no pause has been recorded yet. Paused at
					// server second 100 and resumed at 190, 90 s meets a 60 s limit and triggers a
					// restart.
					if(_pauseTime.Ticks != new DateTime().Ticks && newTime.Subtract(_pauseTime).TotalSeconds >= _kernelSettings.maxMinimizedDuration)
					{
						this.Restart();
						return;
					}
				}

				_lastTouchTime = Time.time;
			} else {
				_pauseTime = newTime;
			}
        }
    }
}
