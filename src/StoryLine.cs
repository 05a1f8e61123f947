/// <summary>
/// One line of the StoryLineFile language table: an id and its text, read as NoteRecord reads them.
/// </summary>
public class StoryLine : NoteRecord
{
}
