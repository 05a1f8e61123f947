/// <summary>
/// Pairs a BuildingStat kind with an integer value. All six BuildingStat properties return Kind, so
/// they always agree.
/// </summary>
public class LevelEffect
{
	public BuildingStat			Kind;
	public int									value;
	public BuildingStat Stat => Kind;
	public BuildingStat condition => Kind;
	public BuildingStat level_ProductBM => Kind;
	public BuildingStat type => Kind;
	public BuildingStat valueType => Kind;
	public BuildingStat value_type => Kind;
}
