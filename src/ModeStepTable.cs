using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 테이블 클래스, 
/// 이 테이블은 데이터 테이블입니다.
/// </summary>
public class ModeStepTable : Singleton<ModeStepTable>, IClearable
{

	// CSV 테이블을 보관할 dictionary
	Dictionary<int, ModeStep> steps = new Dictionary<int, ModeStep>();

	/// <summary>
	/// 검색을 위해 데이터를 담아두는 리스트
	/// </summary>
	List<ModeStep> searchResults = new List<ModeStep>();

	/// <summary>
	/// 생성자
	/// 싱글톤으로 만들어졌기 때문에 생성자에서는 아무일도 하지 않습니다
	/// </summary>
	ModeStepTable()
	{
	}







	/// <summary>
	/// CSV 파서
	/// </summary>
	public static bool LoadTable( TableReader               reader
										 , IClearable                 table
										 , AssetLoader.TableFactory   createItem )
	{
		if ( reader.MoveToSection( "[Table]" ) )
		{
			foreach ( TableReader.IRecordReader atuData in reader )
			{
				IBattleEventListener item = createItem();
				item.OnEvent( atuData );
				table.Subscribe( item );
			}
		}

		return true;
	}



	/// <summary>
	/// 테이블 데이터를 모두 삭제합니다.
	/// </summary>
	public void Clear()
	{
		steps.Clear();
	}



	public void Subscribe( IBattleEventListener listener )
	{
		// Listeners that are not ModeStep are ignored.
		ModeStep step = listener as ModeStep;
		if ( step != null )
		{
			Add( step.Id, step );
		}
	}


	/// <summary>
	/// 아이템을 추가합니다.
	/// </summary>
	public void Add( int id, ModeStep step )
	{
		// A duplicate id throws, so a table file with repeated ids fails to load.
		steps.Add( id, step );
	}


	/// <summary>
	/// 
	/// 요구하는 인덱스 넘버에 해당하는 Row를 리턴합니다, 
	/// </summary>
	public ModeStep GetById( int id )
	{
		try
		{
			return steps[id];
		}
		catch
		{
			string strLog = string.Format( "{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, id );
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError( ErrorProcessManager.ErrorCategory.TableIndex, strLog, 2 );
			// Callers must check for null.
			return null;
		}
	}



	/// <summary>
	/// 
	/// 요구하는 Type, StepTypeNum에 해당하는 Row를 리턴합니다, 
	/// </summary>
	public ModeStep Get(ContentCategory category, int width) => FindByStep(category, width);
	public ModeStep FindByStep( ContentCategory category, int width )
	{
		ModeStep step = null;


		foreach ( var value in steps.Values )
		{
			step = value;

			// If several rows share category and width, which one is returned depends on
			// dictionary order.
			if ( step.Boss == category && step.Width == width )
				return step;
		}


		string typename = string.Format( "{0} 테이블에 없는 타입 {1}, StepTypeNum {2}입니다", this.GetType().Name, category.GetType().Name, width );
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError( ErrorProcessManager.ErrorCategory.TableIndex, typename, 2 );
		return null;
	}



	/// <summary>
	/// 요구하는 Type, StepTypeNum에 해당하는 Row들을 리턴합니다
	/// </summary>
	public List<ModeStep> GetSortedByStep( ContentCategory category, int seconds )
	{
		// searchResults is reused by every call, so the returned list is emptied and refilled by
		// the next call; callers must copy it to keep it.
		searchResults.Clear();

		ModeStep step = null;

		foreach ( var value in steps.Values )
		{
			step = value;

			if ( step.Boss == category
					&& step.Seconds == seconds )
			{
				searchResults.Add( step );
			}
		}

		// Dictionary order is not guaranteed, so rows are sorted by Id to give a stable order.
		searchResults.Sort( ( ModeStep x, ModeStep y ) =>
		{
			return x.Id.CompareTo( y.Id );
		} );

		return searchResults;
	}




	/// <summary>
	/// This is the live dictionary, not a copy.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, ModeStep> GetEntries() { return steps; }


}
