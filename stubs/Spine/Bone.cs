// Stand-in for Spine's Bone and BoneData (AttachmentHandle in the game): a bone's world position is its skeleton-space position (the placeholder has no bone chain).
public class Bone
{
	public AttachmentHandle data;
	public SkeletonHandle skeleton;
	public float x, y, rotation, scaleX, scaleY, shearX, shearY;

	public float WorldX { get { return x; } }

	public float WorldY { get { return y; } }

	public float Rotation { get { return rotation; } }
}

public class AttachmentHandle
{
	public string name;
	public float x, y, rotation, shearX, shearY;
	public float scaleX = 1f, scaleY = 1f;
}
