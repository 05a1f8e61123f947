using System;
using UnityEngine;

/// <summary>
/// 회복기,피흡기,방무기 , 최대HP비례 피해,공증기,체력비례공증기   CS 시트
/// </summary>
public class IndexedValue
{
    /// <summary>회복기,피흡기,방무기 , 최대HP비례 피해,공증기,체력비례공증기   데이터</summary>
    public SkillDataField Target ;	
	/// <summary>테이블 인덱스</summary>
	public int  Index;                   
}
