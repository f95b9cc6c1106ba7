/*
 * Central event hub the add-in raises toward its subscribers, pairing each public event with an
 * internal Fire method that invokes it. Each Fire method checks for subscribers first. When there
 * are none, the logon and logoff checks return true, the ribbon bool queries return false, and
 * label queries return an empty string. With several subscribers to a value-returning event,
 * standard multicast semantics return only the last handler's result.
 */
using System;
using GARRETRA.Shared.MSOffice;

namespace GARRETRA.FM.Common {

	public class AddinEvents {

		#region Delegate declarations
		public delegate bool AfterLogOnEventHandler();
		public delegate bool BeforeLogOnEventHandler();
		public delegate bool BeforeLogoffEventHandler();
		public delegate void AddinEventHandler();
		public delegate void SetRefreshButtonEventHandler(bool enabled);
		public delegate void SaveChangesEventHandler(bool Template);
		public delegate void SetInsertMenuEventHandler(bool enabled);
		public delegate void SaveDynamicDataEventHandler(string tempFileName);
		public delegate void RemoveDynamicDataEventHandler(string tempFileName);

		public delegate bool OnRibbonActionEventHandler(string menuId);
		public delegate string OnRibbonLabelActionEventHandler(string menuId);
		#endregion

		public AddinEvents() {
		}

		/// <summary>
		/// Addin.Create subscribes the controller's Load here when menus were not ready at startup.
		/// </summary>
		public event AddinEventHandler afterCreateMenus;

		internal void FireAfterCreateMenus() {
			if (afterCreateMenus != null)
				afterCreateMenus();
		}

		public event AfterLogOnEventHandler afterLogOn;

		/// <summary>
		/// Defaults to true when nobody subscribes, so a missing handler never blocks the flow
		/// after logon.
		/// </summary>
		internal bool FireAfterLogOn() {
			if (afterLogOn != null) {
				return afterLogOn();
			}//if
			return true;
		}

		public event AddinEventHandler afterLogOff;

		internal void FireAfterLogOff() {
			if (afterLogOff != null)
				afterLogOff();
		}

		public event BeforeLogoffEventHandler beforeLogOff;

		/// <summary>
		/// Starts at true so logoff proceeds when no handler is attached; a handler can return
		/// false.
		/// </summary>
		internal bool FireBeforeLogOff() {
			bool ret = true;
			if (beforeLogOff != null) {
				ret = beforeLogOff();
			}
			return ret;
		}

		public event OnRibbonActionEventHandler OnButtonClick;
		/// <summary>
		/// Returns false when no handler is attached; otherwise the last handler's result for that
		/// menu id.
		/// </summary>
		internal bool FireOnButtonClick(string menuId) {
			bool ret = false;
			if (OnButtonClick != null) {
				ret = OnButtonClick(menuId);
			}
			return ret;
		}

		public event OnRibbonActionEventHandler OnGetEnabled;
		/// <summary>
		/// Same pattern: false with no subscriber.
		/// </summary>
		internal bool FireOnGetEnabled(string menuId) {
			bool ret = false;
			if (OnGetEnabled != null) {
				ret = OnGetEnabled(menuId);
			}
			return ret;
		}

		public event OnRibbonActionEventHandler OnGetVisible;
		internal bool FireOnGetVisible(string menuId) {
			bool ret = false;
			if (OnGetVisible != null) {
				ret = OnGetVisible(menuId);
			}
			return ret;

		}

		public event OnRibbonLabelActionEventHandler OnGetLabel;
		/// <summary>
		/// Returns an empty string when no handler supplies a label.
		/// </summary>
		internal string FireOnGetLabel(string menuId) {
			string ret = "";
			if (OnGetLabel != null) {
				ret = OnGetLabel(menuId);
			}
			return ret;
		}

		public event OnRibbonLabelActionEventHandler OnGetScreenTip;
		internal string FireOnGetScreenTip(string menuId) {
			string ret = "";
			if (OnGetScreenTip != null) {
				ret = OnGetScreenTip(menuId);
			}
			return ret;
		}

		public event OnRibbonActionEventHandler OnGetImage;
		/// <summary>
		/// Like the other ribbon queries, false when unsubscribed.
		/// </summary>
		internal bool FireOnGetImage(string menuId) {
			bool ret = false;
			if (OnGetImage != null) {
				ret = OnGetImage(menuId);
			}
			return ret;
		}

		public event AddinEventHandler refresh;

		internal void FireRefresh() {
			if (refresh != null)
				refresh();
		}

		public event AddinEventHandler refreshAll;

		internal void FireRefreshAll() {
			if (refreshAll != null)
				refreshAll();
		}

		public event RemoveDynamicDataEventHandler removeDynamicData;

		internal void FireRemoveDynamicData(string tempFileName) {
			if (removeDynamicData != null)
				removeDynamicData(tempFileName);
		}

		public event SaveDynamicDataEventHandler saveDynamicData;

		internal void FireSaveDynamicData(string tempFileName) {
			if (saveDynamicData != null)
				saveDynamicData(tempFileName);
		}

		public event SetRefreshButtonEventHandler setRefreshToolButton;

		internal void FireSetRefreshButton(bool enabled) {
			if (setRefreshToolButton != null)
				setRefreshToolButton(enabled);
		}

		public event SaveChangesEventHandler saveChangesBeforeClose;

		/// <summary>
		/// The flag is passed through unchanged to every subscriber.
		/// </summary>
		internal void FireSaveChanges(bool Template) {
			if (saveChangesBeforeClose != null)
				saveChangesBeforeClose(Template);
		}

		public event SetInsertMenuEventHandler setInsertMenu;
		internal void FireSetInsertMenu(bool enabled) {
			if (setInsertMenu != null)
				setInsertMenu(enabled);
		}
	}
}
