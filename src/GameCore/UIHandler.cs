/*
 * Tracks UI state in memory and reports each change through Debug.Log: a page stack whose top is
 * the current page, a set of shown controls, and at most one dialog whose confirm callback runs
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
	public enum DialogStyle { DS_ConfirmOnly }

	public delegate void StringCallBack(string text);

	/// <summary>
	/// The UI state: the page stack, the controls on show, hints and the open dialog, shown through Debug.Log.
	/// </summary>
	public class UIHandler
	{
		public static int LIFE_TIMES = 2;

		public List<string> pageStack = new List<string>();
		public HashSet<string> controls = new HashSet<string>();
		public string dialogText;
		StringCallBack dialogConfirm;

		public string CurrentPageName
		{
			get { return pageStack.Count > 0 ? pageStack[pageStack.Count - 1] : string.Empty; }
		}

		public void ShowPage(string name)
		{
			// Removing first moves an open page to the top instead of stacking it twice: showing
			// A, B, A leaves [B, A].
			pageStack.Remove(name);
			pageStack.Add(name);
			Debug.Log("[UI] page " + name);
		}

		public bool PageStackContains(string name)
		{
			return pageStack.Contains(name);
		}

		public void RefreshCurrentPage(string name)
		{
			if (CurrentPageName == name) Debug.Log("[UI] refresh " + name);
		}

		public void ShowControl(string name, int textId = 0)
		{
			controls.Add(name);
			Debug.Log("[UI] show " + name + " " + textId);
		}

		public void HideControl(string name)
		{
			if (controls.Remove(name)) Debug.Log("[UI] hide " + name);
		}

		public void ShowPopView(string text)
		{
			Debug.Log("[UI] pop " + text);
		}

		public void ShowDialog(DialogStyle style, string title, string text, StringCallBack confirm = null)
		{
			dialogText = text;
			// A new dialog replaces any open one, dropping its callback unrun.
			dialogConfirm = confirm;
			Debug.Log("[UI] dialog " + style + " " + title + ": " + text);
		}

		/// <summary>
		/// The player presses confirm: the dialog closes and its callback runs.
		/// </summary>
		public void ConfirmDialog()
		{
			// The callback is taken and the dialog cleared before the call, so a callback that
			// opens a new dialog keeps it, and confirming again with no dialog does nothing.
			StringCallBack confirm = dialogConfirm;
			dialogText = null;
			dialogConfirm = null;
			if (confirm != null) confirm(string.Empty);
		}
	}
}
