using UnityEngine;
using UnityEngine.UI;

public partial class TownDlg : UIForm
	{
		/// <summary>
		/// Tabs of the town screen; None means no tab is selected.
		/// </summary>
		private enum TabType
		{
			None,
			Role,
			Upgrade
		}
		private enum FoldState
		{
			Unfold,
			Fold
		}
	}
