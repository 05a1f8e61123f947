/*
 * Opens PopupDlg through UIFormManager on a minimal NGUI hierarchy built by Engine.BuildView, and
 * fills an InfinityGrid with FormTestsRow rows. The popup tests send OnClick to buttons found by
 * path under the anchor, as a tap would. The grid tests read shown rows by their local height,
 * because the grid moves and reuses the same row objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Dialogs open through UIFormManager from their plain prefab views, find their elements and run their button handlers on taps;
// grids fill their rows from data and recycle them while scrolling.
public class FormTests
{
	/// <summary>
	/// Forms are looked up under this anchor path; Element finds popup parts below it.
	/// </summary>
	const string Anchor = "UI Root/Camera_NGUI/Anchor";

	static PopupDlg OpenPopup()
	{
		Engine.Reset();
		// Each line is one object path, so UI Root, its camera and the anchor exist before any
		// form opens.
		Engine.BuildView("UI Root\nUI Root/Camera_NGUI\n" + Anchor);
		PopupDlg popup = UIFormManager.Instance.OpenForm<PopupDlg>("PopupDlg");
		Engine.Frame();
		return popup;
	}

	static GameObject Element(string name)
	{
		return GameObject.Find(Anchor).transform.Find("PopupDlg/" + name).gameObject;
	}

	[Fact]
	public void PopupShowsItsMessageAndConfirmRunsTheCallbackAfterClosing()
	{
		PopupDlg popup = OpenPopup();
		bool confirmedWhileVisible = true;
		// The callback stores Visible at the moment it runs. Starting at true means the later
		// false proves both that the callback ran and that the popup was already hidden.
		popup.ShowConfirm(true, "Update required", () => confirmedWhileVisible = popup.Visible);
		Engine.Frame();

		Assert.Equal("Update required", Element("Popup_Label_PopupText").GetComponent<UILabel>().text);
		Assert.True(Element("Popup_Object_ConfirmType").activeInHierarchy);

		Element("Popup_Object_ConfirmType/Popup_Button_CTConfirm").SendMessage("OnClick");
		Engine.Frame();

		Assert.False(confirmedWhileVisible);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void CloseButtonClosesWithoutTheCallbackAndReopeningReusesTheForm()
	{
		PopupDlg popup = OpenPopup();
		bool confirmed = false;
		popup.ShowConfirm(true, "Quit?", () => confirmed = true);

		Element("Popup_Button_Close").SendMessage("OnClick");
		Engine.Frame();
		Assert.False(confirmed);
		Assert.False(popup.Visible);

		// Opening the same name again returns the same form, shown again, with its confirm part
		// back to inactive.
		Assert.Same(popup, UIFormManager.Instance.OpenForm<PopupDlg>("PopupDlg"));
		Assert.True(popup.Visible);
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.False(Element("Popup_Object_ConfirmType").activeSelf);
	}

	static ScrollGrid.InfinityGrid FillGrid(params object[] entries)
	{
		Engine.Reset();
		// The panel's clip region decides how many rows the grid keeps active; the scroll test
		// expects 7 of them for ten entries.
		GameObject panel = Engine.BuildView("Panel: UIPanel, UIScrollViewEx\n  clipping = SoftClip\n  baseClipRegion = 0,0,300,250\n-Panel/Grid: InfinityGrid\n-Panel/Grid/Row: FormTestsRow\nPanel/Grid/Row/Name: UILabel")[0];
		ScrollGrid.InfinityGrid grid = panel.GetComponentInChildren<ScrollGrid.InfinityGrid>(true);
		// One column of 300 by 100 cells stacked downwards, so entry n sits at y = -100 n: Fire at
		// 0, Water at -100, Wind at -200.
		grid.LayoutSettings = new ScrollGrid.SerializeInfo { arrangement = Axis.Vertical, cellWidth = 300f, cellHeight = 100f, maxPerLine = 1 };
		grid.gameObject.SetActive(true);
		// The inactive Row child is handed to the grid as the object its rows are built from.
		grid.SetData(new List<object>(entries), grid.transform.Find("Row").gameObject);
		Engine.Frame();
		return grid;
	}

	// The texts of the shown rows, top to bottom.
	static List<string> ShownRows(ScrollGrid.InfinityGrid grid)
	{
		var shown = new List<Transform>();
		foreach (Transform row in grid.transform)
		{
			if (row.gameObject.activeSelf) shown.Add(row);
		}
		// Sorts by descending y, since rows further down have more negative local y.
		shown.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		// Reports each row as text@y, such as Water@-100, so one string checks both content and
		// position.
		return shown.ConvertAll(row => row.Find("Name").GetComponent<UILabel>().text + "@" + row.localPosition.y);
	}

	[Fact]
	public void GridFillsOneRowPerEntryDownFromTheTop()
	{
		ScrollGrid.InfinityGrid grid = FillGrid("Fire", "Water", "Wind");

		Assert.Equal(new[] { "Fire@0", "Water@-100", "Wind@-200" }, ShownRows(grid));
	}

	[Fact]
	public void ScrollingDownRecyclesTheTopRowsForTheNextEntries()
	{
		ScrollGrid.InfinityGrid grid = FillGrid("A", "B", "C", "D", "E", "F", "G", "H", "I", "J");
		Assert.Equal(7, ShownRows(grid).Count);

		// Jumping to index 8 of 10 shows the last seven entries, D to J at -300 to -900, still
		// with seven active rows.
		grid.JumpToIndex(8);
		Engine.Frame();

		Assert.Equal(new[] { "D@-300", "E@-400", "F@-500", "G@-600", "H@-700", "I@-800", "J@-900" }, ShownRows(grid));
	}
}

// A grid row that shows the entry it is given.
public class FormTestsRow : InfinityGridItem
{
	public override void SetGridData(params object[] obj)
	{
		// The grid hands the entry over as the second argument, so obj[1] is the string given to
		// SetData.
		GetComponentInChildren<UILabel>().text = (string)obj[1];
	}
}
