/*
 * Menu that registers itself with MenuController as a popup when its show animation starts and
 * unregisters when its hide animation starts, refreshing the shared PopupBackground if it uses
 * one. Background clicks and the native back button both hide it unless input filtering is on.
 */
using zaltanix.input;
using Zenject;

namespace zaltanix.ui
{
	public class PopupMenu : BasicMenu
	{
		[Inject] private PopupBackground _popupBackground;
		[Inject] protected FilteredInputModule _filteredInputModule;

		/// <summary>
		/// Whether <see cref="PopupBackground"/> has to be shown when this popup is the top popup
		/// </summary>
		public bool showPopupBackground = true;

		public void OnPopupInAnimationStart()
		{
			_menuController.AddPopup(this);

			if (showPopupBackground)
			{
				_popupBackground.Refresh();
			}
		}

		public void OnPopupOutAnimationStart()
		{
			_menuController.RemovePopup(this);

			if (showPopupBackground)
			{
				_popupBackground.Refresh();
			}
		}

		public virtual void OnPopupBackgroundClick()
		{
			if (_filteredInputModule.isFilterEnabled) return;
			Hide();
		}

		public override void OnNativeBackButtonClick()
		{
			OnPopupBackgroundClick();
		}
	}
}
