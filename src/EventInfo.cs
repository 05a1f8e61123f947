public class EventInfo : IBattleEventListener
{
	///<summary>인덱스</summary>
	public int Index;
	///<summary>이름</summary>
	public string Name;
	///<summary>분류</summary>
	public LanguageCode Category;
	///<summary>레어도</summary>
	public int Tier;
	///<summary>직업 분류</summary>
	public int Rank;
	///<summary>스킬1</summary>
	public string Title;
	///<summary>스킬2</summary>
	public string Label;
	///<summary>합체 가능 여부</summary>
	public bool IsEnabled;
	///<summary>아바타 시리얼 번호</summary>
	public int Weight;
	///<summary>캐릭터 프리팹</summary>
	public string Description;
	///<summary>주인공 아바타</summary>
	public string Note;
	///<summary>아바타 부스킨</summary>
	public string Code;
	///<summary>전투력 초기값 (레벨 1)</summary>
	public int Cost;
	///<summary>강화단계별 전투력 증가값</summary>
	public int Duration;
	public int Speed;
	public int Priority;
	public PopupKind Size;
	public int Health;
	public int Mana;
	public PopupKind Bounds;
	public int MinValue;
	public int MaxValue;
	public PopupKind Offset;
	public int Seed;
	public int Version;
	
	/// <summary>
	/// 데이터 파싱
	/// </summary>
	/// <param name="reader">해당 CSV 데이터</param>
	public void OnEvent(TableReader.IRecordReader reader)
	{
		// category is a reusable text buffer. Enum and bool columns are read into it as text and
		// then converted into their fields.
		string category = string.Empty;
		// Columns are read strictly in sheet order. Adding or removing one read shifts every later
		// field onto the wrong column.
		int columIndex = 0;

		reader.Read(columIndex++, out Index);	// 인덱스
		reader.Read(columIndex++, out Name);	// 이름
		reader.Read(columIndex++, out category);	// 분류
		Category = UiHelper.ParseEnumOrDefault<LanguageCode>(category);
		reader.Read(columIndex++, out Tier);	// 레어도
		reader.Read(columIndex++, out Rank);	// 직업 분류
		reader.Read(columIndex++, out Title);	// 스킬1
		reader.Read(columIndex++, out Label);	// 스킬2
		reader.Read(columIndex++, out category);	// 합체 가능 여부
		// bool.Parse accepts only "True" or "False", in any case and with surrounding spaces.
		// Anything else, including an empty cell, throws FormatException.
		IsEnabled = bool.Parse(category);
		reader.Read(columIndex++, out Weight);	// 아바타 시리얼 번호
		reader.Read(columIndex++, out Description);	// 캐릭터 프리팹
		reader.Read(columIndex++, out Note);	// 주인공 아바타
		reader.Read(columIndex++, out Code);	// 아바타 부스킨
		reader.Read(columIndex++, out Cost);	// 전투력 초기값 (레벨 1)
		reader.Read(columIndex++, out Duration);	// 강화단계별 전투력 증가값
		reader.Read(columIndex++, out Speed);
		reader.Read(columIndex++, out Priority);
		reader.Read(columIndex++, out category);
		Size = UiHelper.ParseEnumOrDefault<PopupKind>(category);
		reader.Read(columIndex++, out Health);
		reader.Read(columIndex++, out Mana);
		reader.Read(columIndex++, out category);
		Bounds = UiHelper.ParseEnumOrDefault<PopupKind>(category);
		reader.Read(columIndex++, out MinValue);
		reader.Read(columIndex++, out MaxValue);
		reader.Read(columIndex++, out category);
		Offset = UiHelper.ParseEnumOrDefault<PopupKind>(category);
		reader.Read(columIndex++, out Seed);
		reader.Read(columIndex++, out Version);
	}
}
