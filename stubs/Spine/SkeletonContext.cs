// Stand-in for Spine's Skin (SkeletonContext in the game): a named skin that holds no attachments.
using System.Collections.Generic;

public class SkeletonContext
{
	public string Name { get; private set; }

	public SkeletonContext(string name)
	{
		Name = name;
	}

	public void AddNamedItems(int slotIndex, List<string> names)
	{
	}

	public void AddNamedObjects(int slotIndex, List<Attachment2> attachments)
	{
	}
}
