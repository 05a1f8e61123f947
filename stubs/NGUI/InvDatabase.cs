// Stand-in for NGUI's example inventory InvDatabase: the enabled item databases and their items.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list { get { return ActivationHelper.FindEnabled<InvDatabase>(); } }

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem item in db.items)
				if (item.id == id) return item;
		return null;
	}
}
