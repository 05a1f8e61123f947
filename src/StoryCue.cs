/// <summary>
/// Holds one story cue row that OnEvent reads from 15 consecutive columns. The anchor and style are
/// parsed from text into enums, while position and size are read directly as Vector2 values.
/// Effect, BackgroundName, AnimationName and Flip return Style, Caption, Resource and IsVisible.
/// </summary>
public class StoryCue : IBattleEventListener
{
	public int Index;

	public int Rows;

	public int Columns;

	public GameMode Anchor;

	public int Scale;

	public string Caption;

	public string Hint;

	public string Tooltip;

	public int CompanionIndex;

	public string Resource;

	public UnityEngine.Vector2 Position;

	public UnityEngine.Vector2 Size;

	public bool IsVisible;

	public int Layer;

	public ScreenEffect Style;

	public ScreenEffect Effect => Style;

	public string BackgroundName => Caption;

	public string AnimationName => Resource;

	public bool Flip => IsVisible;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		string text = string.Empty;
		int column = 0;
		reader.Read(column++, out Index);
		reader.Read(column++, out Rows);
		reader.Read(column++, out Columns);
		reader.Read(column++, out text);
		Anchor = UiHelper.ParseEnumOrDefault<GameMode>(text);
		reader.Read(column++, out Scale);
		reader.Read(column++, out Caption);
		reader.Read(column++, out Hint);
		reader.Read(column++, out Tooltip);
		reader.Read(column++, out CompanionIndex);
		reader.Read(column++, out Resource);
		reader.Read(column++, out Position);
		reader.Read(column++, out Size);
		reader.Read(column++, out text);
		// The result of TryParse is ignored, and for text it cannot parse it sets IsVisible, and
		// so Flip, to false.
		bool.TryParse(text, out IsVisible);
		reader.Read(column++, out Layer);
		reader.Read(column++, out text);
		Style = UiHelper.ParseEnumOrDefault<ScreenEffect>(text);
	}
}
