public class RewardRow : IBattleEventListener
{
	///<summary>인덱스</summary>
	public int Index;
	///<summary>이름</summary>
	public string Name;
	///<summary>아바타 시리얼 번호</summary>
	public int Tier;
	///<summary>캐릭터 프리팹</summary>
	public int Rank;
	///<summary>획득시 연출</summary>
	public string Text;
	public string Icon => Text;
	///<summary><para>결합 후 무엇으로 재생성되는지</para><para>주솜=1/소율솜=2</para></summary>
	public int CompanionIndex;
	
	/// <summary>
	/// 데이터 파싱
	/// </summary>
	/// <param name="reader">해당 CSV 데이터</param>
	public void OnEvent(TableReader.IRecordReader reader)
	{
		string category = string.Empty;
		// Columns are read in sheet order: index, name, two ints, text, companion index. A
		// reordered sheet needs matching changes here.
		int columIndex = 0;

		reader.Read(columIndex++, out Index);	// 인덱스
		reader.Read(columIndex++, out Name);	// 이름
		reader.Read(columIndex++, out Tier);	// 아바타 시리얼 번호
		reader.Read(columIndex++, out Rank);	// 캐릭터 프리팹
		reader.Read(columIndex++, out Text);	// 획득시 연출
		reader.Read(columIndex++, out CompanionIndex);	// 결합 후 무엇으로 재생성되는지
	}
}
