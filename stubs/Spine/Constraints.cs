// Stand-in for Spine's IK, transform and path constraints and their data: the mixes only (the placeholder skeleton has no constraints).
public class IkConstraint
{
	public IkConstraintData data;
	public float mix;
	public int bendDirection;
	public bool stretch;
}

public class IkConstraintData
{
	public float mix;
	public int bendDirection;
	public bool stretch;
}

public class TransformConstraint
{
	public TransformConstraintData data;
	public float rotateMix, translateMix, scaleMix, shearMix;
}

public class TransformConstraintData
{
	public float rotateMix, translateMix, scaleMix, shearMix;
}

public class PathConstraint
{
	public PathConstraintData data;
	public float position, spacing, rotateMix, translateMix;
}

public class PathConstraintData
{
	public float position, spacing, rotateMix, translateMix;
}
