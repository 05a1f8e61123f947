public class RuneData
{
	public int group;
	public int index;
	public int slot;
	public int enchantStep;
	public int count;
}
