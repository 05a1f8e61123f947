/*
 * Declares the tab and fold-state enums nested in the town dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TownDlg : UIForm
	{
		internal enum TabType
		{
			None,
			Role,
			Upgrade
		}
		internal enum FoldState
		{
			Unfold,
			Fold
		}
	}
