public class StoryData
{
	public int Index;
	public int GroupIndex;
}
