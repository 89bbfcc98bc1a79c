/*
 * Shared backdrop menu that follows the topmost popup. Refresh shows it just beneath that popup's
 * canvas and routes background clicks to the popup, or hides it when the top popup does not want
 * it. The click handler is assigned one frame after being set and is cleared when the hide
 * animation starts, so clicks in between do nothing.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
	public class PopupBackground : BasicMenu
	{
		private Coroutine _waitAndSetCallbackCoroutine;
		private OnBackgroundClick _backgroundClick;

		public delegate void OnBackgroundClick();

		public void OnPopupBackgroundOutAnimationStart()
		{
			_backgroundClick = null;
		}

		public void Refresh()
		{
			PopupMenu newTopPopup = _menuController.PeekTopPopup();
			if (newTopPopup != null && newTopPopup.showPopupBackground)
			{
				Show();
				// One below the popup's order so the backdrop draws just under it; e.g. a popup at
				// 10 puts the backdrop at 9.
				SetSortingOrder(newTopPopup.canvas.sortingOrder - 1);
				SetCallback(newTopPopup.OnPopupBackgroundClick);
			}
			else
			{
				Hide();
			}
		}

		private void SetSortingOrder(int sortingOrder)
		{
			this.canvas.sortingOrder = sortingOrder;
		}

		private void SetCallback(OnBackgroundClick callback)
		{
			if (_waitAndSetCallbackCoroutine != null)
			{
				StopCoroutine(_waitAndSetCallbackCoroutine);
				_waitAndSetCallbackCoroutine = null;
			}
			_backgroundClick = null;
			// Coroutines cannot start on an inactive object, so while inactive no handler is set
			// and clicks stay ignored.
			if (this.gameObject.activeInHierarchy)
			{
				_waitAndSetCallbackCoroutine = StartCoroutine(WaitAndSetCallback(callback));
			}
		}

		private IEnumerator WaitAndSetCallback(OnBackgroundClick callback)
		{
			yield return null;
			_backgroundClick = callback;
		}

		public void OnButtonClick()
		{
			if (_backgroundClick != null)
			{
				_backgroundClick();
			}
		}
	}
}
