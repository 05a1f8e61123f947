// Stand-in for Spine's Slot and SlotData. The game names the slot Spine.Slot, SlotLibrary.Slot and SpineRuntime.Slot; skeletons hand out the last, which is all three.
namespace Spine
{
	public class Slot
	{
		public SlotData data;
		public Bone bone;
		public float r = 1f, g = 1f, b = 1f, a = 1f, r2, g2, b2;
		public Attachment2 Attachment;
		public ItemList<float> attachmentVertices = new ItemList<float>();
	}
}

namespace SlotLibrary
{
	public class Slot : Spine.Slot
	{
	}
}

namespace SpineRuntime
{
	public class Slot : SlotLibrary.Slot
	{
	}
}

public class SlotData
{
	public string name;
	public string attachmentName;
	public float r = 1f, g = 1f, b = 1f, a = 1f, r2, g2, b2;
}
