// Stand-in for Spine's attachments, AtlasPage, Event and MeshGenerator under the game's names: empty placeholders; nothing is drawn.
// Spine's Attachment.
public class Attachment2
{
}

public class VertexAttachment : Attachment2
{
	public int[] bones;
}

// Spine's MeshAttachment.
public class AAAAAAAAAAAAAAcgm
{
}

// Spine's RegionAttachment.
public class RegionHandle
{
}

// Spine's BoundingBoxAttachment.
public class BoneHandle
{
}

// Spine's ClippingAttachment.
public class ClipHandle
{
}

// Spine's PathAttachment.
public class PathAttachment
{
}

// Spine's PointAttachment.
public class SkinHandle
{
}

// Spine's AtlasPage.
public class BoneTarget
{
}

// Spine's Event; the placeholder animations fire none.
public class SkeletonEvent
{
}

namespace MeshBuilder
{
	// Spine's MeshGenerator.
	public class MeshGenerator
	{
	}
}
