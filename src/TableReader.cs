using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a table text: a line "[Name]" opens a section, each other line is one comma-separated
/// record of that section. Records of the current section are enumerated; blank cells read as ""
/// and 0.
/// </summary>
public class TableReader : IDisposable, IEnumerable<TableReader.IRecordReader>
{
	public interface IRecordReader
	{
		void Read<T>(int column, out T value);
		void Get<T>(int column, out T value) => Read(column, out value);
		void GetField<T>(int column, out T value) => Read(column, out value);
		void GetData<T>(int column, out T value) => Read(column, out value);
		void GetValue<T>(int column, out T value) => Read(column, out value);
	}

	private class Record : IRecordReader
	{
		private readonly string[] cells;

		public Record(string[] cells)
		{
			this.cells = cells;
		}

		public void Read<T>(int column, out T value)
		{
			string cell = column >= 0 && column < cells.Length ? cells[column] : string.Empty;
			if (typeof(T) == typeof(string))
			{
				value = (T)(object)cell;
			}
			else if (cell.Trim().Length == 0)
			{
				value = default(T);
			}
			else if (typeof(T) == typeof(Vector2))
			{
				// "x;y" in one cell.
				string[] parts = cell.Split(';');
				value = (T)(object)new Vector2(ParseFloat(parts[0]), parts.Length > 1 ? ParseFloat(parts[1]) : 0f);
			}
			else
			{
				value = (T)Convert.ChangeType(cell.Trim(), typeof(T), CultureInfo.InvariantCulture);
			}
		}

		private static float ParseFloat(string text)
		{
			float result;
			float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
			return result;
		}
	}

	private Dictionary<string, TableSection> sections = new Dictionary<string, TableSection>();

	private TableSection current;

	public bool UseMD5;

	public string FileName = string.Empty;

	public TableSection this[string name]
	{
		get
		{
			TableSection section;
			return sections.TryGetValue(name, out section) ? section : new TableSection(name);
		}
	}

	/// <summary>
	/// Reads the TextAsset at a Resources path.
	/// </summary>
	public bool InitReader(string resPath)
	{
		TextAsset asset = Resources.Load<TextAsset>(resPath);
		if (asset == null)
		{
			return false;
		}
		FileName = resPath;
		return Parse(new TextDataReader(asset));
	}

	public bool InitReaderFromText(string text)
	{
		if (text == null)
		{
			return false;
		}
		FileName = string.Empty;
		return Parse(new TextDataReader(Encoding.UTF8.GetBytes(text)));
	}

	/// <summary>
	/// Reads a file on disk.
	/// </summary>
	public bool Load(string fileName)
	{
		if (!File.Exists(fileName))
		{
			return false;
		}
		FileName = fileName;
		return Parse(TextDataReader.FromFile(fileName));
	}

	private bool Parse(TextDataReader reader)
	{
		sections.Clear();
		current = null;
		TableSection section = null;
		FieldList<string> fields;
		while ((fields = reader.ReadCsvFields()) != null)
		{
			string first = fields[0].Trim().TrimStart((char)0xFEFF);
			if (fields.Count == 1 && first.StartsWith("[") && first.EndsWith("]"))
			{
				section = new TableSection(first.Substring(1, first.Length - 2));
				sections[section._sectionName] = section;
			}
			else if (section != null)
			{
				section.records.Add(new Record(fields.ToArray()));
			}
		}
		return true;
	}

	/// <summary>
	/// Makes the section named "[Name]" the one enumerated; false when the text has no such section.
	/// </summary>
	public bool ReadTableBegin(string header)
	{
		sections.TryGetValue(header.Trim('[', ']'), out current);
		return current != null;
	}

	public bool MoveToSection(string header) => ReadTableBegin(header);
	public bool FindSection(string header) => ReadTableBegin(header);
	public bool SeekSection(string header) => ReadTableBegin(header);
	public bool HasSection(string header) => ReadTableBegin(header);
	public bool ReadSection(string header) => ReadTableBegin(header);
	public bool Seek(string header) => ReadTableBegin(header);
	public bool Open(string header) => ReadTableBegin(header);
	public bool IsTable(string header) => ReadTableBegin(header);
	public bool Equals(string header) => ReadTableBegin(header);

	public IEnumerator<IRecordReader> GetEnumerator()
	{
		return (current != null ? current.records : new List<IRecordReader>()).GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Dispose()
	{
		sections.Clear();
		current = null;
	}
}
