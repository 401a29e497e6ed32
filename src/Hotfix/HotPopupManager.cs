/*
 * Tagged to stand in for PopupManager's AutoShowNotify, triggering the activity periphery
 * handler's AutoShow only while PopupManager.isPopup is false.
 */
using UnityEngine;
using UnityEngine.Events;
using Dalnoro.App.Activity;
using Dalnoro.App.Popup;

namespace Dalnoro.Hotfix {
	[wxb.AutoInitAndRelease, wxb.ReplaceType(typeof(PopupManager))]
	class HotPopupManager {
		[wxb.ReplaceFunction]
		public static void AutoShowNotify() {
			// When isPopup is true, nothing is shown.
			if (!PopupManager.isPopup) {
				HotfixActivityManager.activityPeripheryHandler.AutoShow();
			}
		}
	}
}
