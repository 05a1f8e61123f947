public class AttractionToolData2
{
    public int index;
    public int count;
}
