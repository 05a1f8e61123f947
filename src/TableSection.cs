using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One "[Name]" section of a table text and its records.
/// </summary>
public class TableSection : IEnumerable<TableReader.IRecordReader>
{
	public string _sectionName;

	public List<TableReader.IRecordReader> records = new List<TableReader.IRecordReader>();

	public TableSection(string name)
	{
		_sectionName = name;
	}

	public IEnumerator<TableReader.IRecordReader> GetEnumerator()
	{
		return records.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
