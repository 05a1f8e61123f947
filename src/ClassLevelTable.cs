using System.Collections.Generic;

/// <summary>
/// 게임 정보 기본 클래스
/// </summary>
public class ClassLevelTable : IBattleEventListener
{
	public int Index; // 인덱스
	public string Label; // 스트링 키
	public bool IsActive; // 자동 강화 허용 여부
	public int Cost; // 강화암호
	public int Duration; // 강화서
	public int Slots; // 강화 비용
	public int Rank; // 기본 강화 성공 확률
	public int EntryCount; // 최대 강화 단계
	public int EnemyCount => EntryCount;
	public List<ClassLevelEntry> Entries; // 슬롯 정보 - 0~4
	public List<ClassLevelEntry> Enemies => Entries;
	public int Count => Entries.Count;

	public ClassLevelTable()
	{

	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		// Replaced on every read, so reading a row twice does not append to old slots.
		Entries = new List<ClassLevelEntry>();

		string strData = string.Empty;

		int autoIndex = 0;

		reader.Read(autoIndex++, out Index);				// 인덱스
		reader.Read(autoIndex++, out Label);					// 스트링 키
		reader.Read(autoIndex++, out strData);								// 자동 강화 허용 여부
		// bool.Parse accepts only "true" or "false", ignoring case and surrounding spaces. Any
		// other text, including an empty cell, throws a FormatException and aborts the row.
		IsActive = bool.Parse(strData);
		reader.Read(autoIndex++, out Cost);					// 강화암호
		reader.Read(autoIndex++, out Duration);					// 강화서
		reader.Read(autoIndex++, out Slots);				// 강화 비용
		reader.Read(autoIndex++, out Rank);				// 기본 강화 성공 확률
		reader.Read(autoIndex++, out EntryCount);			// 최대 강화 단계

		// All five slots are always read so that every column keeps a fixed position. Each slot
		// takes 16 columns after the 8 header columns, so a row spans 8 + 5 × 16 = 88 columns.
		// Only the first EntryCount slots are kept: 0 or less gives an empty list, and 5 or more
		// keeps all five.
		for (int i = 0; i < 5; ++i)
		{
			ClassLevelEntry entry = new ClassLevelEntry();

			reader.Read(autoIndex++, out entry.index);		// 인덱스

			reader.Read(autoIndex++, out strData);							// 가능 부위
			entry.Template = UiHelper.ParseEnumOrDefault<ItemRarity>(strData);

			reader.Read(autoIndex++, out entry.level);		// 간편 강화 비용
			reader.Read(autoIndex++, out entry.Bonus);		// 간편 강화 비용1
			reader.Read(autoIndex++, out entry.BaseStat);		// 간편 강화 비용2

			reader.Read(autoIndex++, out entry.Attack);		// 강화 타입
			reader.Read(autoIndex++, out entry.Defense);	// 강화 파라미터 1
			reader.Read(autoIndex++, out entry.Speed);		// 강화 파라미터 2

			reader.Read(autoIndex++, out entry.Luck);		// 강화로 표시 단계
			reader.Read(autoIndex++, out entry.Critical);		// 강화로 수치
			reader.Read(autoIndex++, out entry.Evasion);		// 강화로 수치

			reader.Read(autoIndex++, out entry.Range);		// 데이터로 표시 단계
			reader.Read(autoIndex++, out entry.MinLevel);		// 강화 테이블 1
			reader.Read(autoIndex++, out entry.MaxLevel);		// 강화 테이블 2

			reader.Read(autoIndex++, out entry.equipStep);   // 장비 단계

			reader.Read(autoIndex++, out entry.Rarity);   // 장비 단계

			if (i < EntryCount)
			{
				Entries.Add(entry);
			}

		}
	}
}
