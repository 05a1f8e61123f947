using System.Collections.Generic;
/// <summary>
/// 아이템 옵션 테이블 
/// </summary>
public class EventTable : IBattleEventListener
{
	public int Index;					// 인덱스
	public string Code;					// 스트링 키
	public int Group;					// 장비 아이템ㅣ 인덱스
	// 장비 종류
	public DifficultyKind Ref;			
	public int Kind;						// 옵션 갯수한
	public int Tier;				// 능력 사정 거리 타입
	public int SlotCount;					// 기중치 상한 계산 타입
	public int Power;					// 기능치 하한 계산 타입
	public int Range;					// 레벨 보정 사용
	public int Speed;				// 레벨 보정 하한 수치
	public int Mode;				// 0 레벨 보정 사용
	public int Limit;					// 옵션 아이템 갯수
	public List<ItemMatcher> Units;				// 아이템
	public int Cooldown;						// 무기 능력 허용 여부
	public int Bonus;				// 무기 본능 허용 여부
	public int Armor;					// 기본 효과 시전거리
	public int Shield;		// 기본 효과 대상
	public int Count;						// 기본 효과 수치 3단계
	public List<CountPair> Entries;			// 수치 밸런스 현재치 / 한계치
	public int Rate;						// 연관 효과 수치 1
	public int Weight;					// 연관 효과 수치 2
	public int Bias;						// 연관 효과 수치 3
	public int Delay;				// 무기 강화 허용 여부
	public int Radius;				// 전투력 기여치
	public int Phase;					// 느낌표 옵션
	public int Chance;				// 느낌표 수치
	public ContentCategory Category;				// 추천 능력인지
	public int Version;			// 보유 상한 수
	public int Grade; // 등급

	public EventTable()
	{

	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		Units = new List<ItemMatcher>();
		Entries = new List<CountPair>();

		string tempString = string.Empty;
		// autoIndex is the column number, so the Read calls must follow the column order of the
		// file. A full row is 36 columns.
		int autoIndex = 0;

		reader.Read(autoIndex++, out Index);					// 인덱스
		reader.Read(autoIndex++, out Code);						// 스트링 키
		reader.Read(autoIndex++, out Group);						// 장비 아이템 인덱스
		reader.Read(autoIndex++, out tempString);									// 장비 종류
		Ref = UiHelper.ParseEnumOrDefault<DifficultyKind>(tempString);
		reader.Read(autoIndex++, out Kind);					// 옵션 갯수
		reader.Read(autoIndex++, out Tier);				// 능력 사정 거리 타입
		reader.Read(autoIndex++, out SlotCount);					// 기능치 상한 계산 타입
		reader.Read(autoIndex++, out Power);					// 기능치 하한 계산 타입
		reader.Read(autoIndex++, out Range);						// 레벨 보정 사용
		reader.Read(autoIndex++, out Speed);					// 레벨 보정 하한 수치
		reader.Read(autoIndex++, out Mode);					// 0레벨 보정 사용
		reader.Read(autoIndex++, out Limit); 				// 옵션 아이템 갯수

		// Exactly one item group of three columns is always read. It is kept only when Limit is 1
		// or more, and a larger Limit still yields at most one unit.
		for(int i = 0; i < 1; ++i)
		{
			ItemMatcher unit = new ItemMatcher();

			reader.Read(autoIndex++, out tempString);					// 아이템
			unit.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(tempString);
			reader.Read(autoIndex++, out unit.Id);		// 수치
			reader.Read(autoIndex++, out unit.SecondaryId);    // 수치 타입

			if (i < Limit)
			{
				Units.Add(unit);
			}
		}

		reader.Read(autoIndex++, out Cooldown);					// 무기 능력 허용 여부
		reader.Read(autoIndex++, out Bonus);					// 무기 본능 허용 여부
		reader.Read(autoIndex++, out Armor);					// 기본 효과 시전 거리
		reader.Read(autoIndex++, out Shield);					// 기본 효과 대상
		reader.Read(autoIndex++, out Count);					// 기본 효과 수치 갯수

		// Three pairs of two columns are always read so the columns that follow stay in place. The
		// first Count pairs are kept, so Count 2 keeps pairs 0 and 1, and Count 0 or less keeps
		// none.
		for (int i = 0; i < 3; ++i)
		{
			CountPair pair = new CountPair();

			reader.Read(autoIndex++, out pair.Current);				// 수치 밸런스 현재치
			reader.Read(autoIndex++, out pair.Total);		// 수치 밸런스 한계치

			if (i < Count)
			{
				Entries.Add(pair);
			}
		}
		reader.Read(autoIndex++, out Rate);					// 연관 효과 수치 1
		reader.Read(autoIndex++, out Weight);					// 연관 효과 수치 2
		reader.Read(autoIndex++, out Bias);				// 연관 효과 수치 3
		reader.Read(autoIndex++, out Delay);			// 무기 강화 허용 여부
		reader.Read(autoIndex++, out Radius);			// 전투력 기여치
		reader.Read(autoIndex++, out Phase);				// 느낌표 옵션
		reader.Read(autoIndex++, out Chance);			// 느낌표 수치
		reader.Read(autoIndex++, out tempString);				// 추천 능력 여부
		Category = UiHelper.ParseEnumOrDefault<ContentCategory>(tempString);
		reader.Read(autoIndex++, out Version);			// 보유 상한 수
		reader.Read(autoIndex++, out Grade);        // 등급
	}
}
