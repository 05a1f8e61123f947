/*
 * Reads UTF-8 text from a byte buffer with a moving position, as plain lines, key=value pairs or
 * CSV records whose quoted fields may span lines. ReadKeyValues and ReadCsvFields both build on
 * ReadLine. The CSV result is one static list shared by all instances and cleared on each call, so
 * its contents last only until the next call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class TextDataReader
{
	private byte[] buffer;

	private int position;

	public TextDataReader(byte[] bytes)
	{
		this.buffer = bytes;
	}

	
	public TextDataReader(TextAsset asset)
	{
		this.buffer = asset.bytes;
	}

	
	public static TextDataReader FromFile(string path)
	{
		FileStream fileStream = File.OpenRead(path);
		if (fileStream != null)
		{
			fileStream.Seek(0L, SeekOrigin.End);
			byte[] data = new byte[fileStream.Position];
			fileStream.Seek(0L, SeekOrigin.Begin);
			fileStream.Read(data, 0, data.Length);
			fileStream.Close();
			return new TextDataReader(data);
		}
		return null;
	}

	private static FieldList<string> fields = new FieldList<string>();

	public bool canRead
	{
		get
		{
			return this.buffer != null && this.position < this.buffer.Length;
		}
	}

	private static string GetString(byte[] bytes, int offset, int count)
	{
		return Encoding.UTF8.GetString(bytes, offset, count);
	}

	
	public string ReadLine()
	{
		return this.ReadLine(true);
	}

	
	public string ReadLine(bool skipControlChars)
	{
		int length = this.buffer.Length;
		if (skipControlChars)
		{
			// Skipping every byte below 32 drops blank lines, the LF left from a CRLF pair and
			// leading tabs.
			while (this.position < length && (int)this.buffer[this.position] < 32)
			{
				this.position++;
			}
		}
		int end = this.position;
		if (end < length)
		{
			bool lineBreakFound = false;
			while (end < length)
			{
				int ch = (int)this.buffer[end++];
				if (ch == 10 || ch == 13)
				{
					lineBreakFound = true;
					break;
				}
			}
			// Without a break, end moves one past the buffer so the -1 below still keeps the last
			// byte; with a break, the -1 drops the break byte.
			if (!lineBreakFound)
			{
				end++;
			}
			string result = GetString(this.buffer, this.position, end - this.position - 1);
			this.position = end;
			return result;
		}
		this.position = length;
		return null;
	}

	
	public Dictionary<string, string> ReadKeyValues()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		char[] separator = new char[] { '=' };
		while (this.canRead)
		{
			string text = this.ReadLine();
			if (text == null)
			{
				break;
			}
			if (!text.StartsWith("//"))
			{
				// Lines that do not split into two parts are skipped, and a repeated key
				// overwrites the earlier value.
				string[] parts = text.Split(separator, 2, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 2)
				{
					string key = parts[0].Trim();
					string value = parts[1].Trim().Replace("\\n", "\n");
					dictionary[key] = value;
				}
			}
		}
		return dictionary;
	}

	
	public FieldList<string> ReadCsvFields()
	{
		fields.Clear();
		string line = string.Empty;
		bool inQuotes = false;
		int start = 0;
		while (this.canRead)
		{
			if (inQuotes)
			{
				// After a line ending in CR, ReadLine(false) would return an empty line for the
				// following LF, so that LF is stepped over first.
				if (this.position > 0 && this.position < this.buffer.Length && this.buffer[this.position] == 10 && this.buffer[this.position - 1] == 13)
				{
					this.position++;
				}
				string nextLine = this.ReadLine(false);
				if (nextLine == null)
				{
					return null;
				}
				nextLine = nextLine.Replace("\\n", "\n");
				line = line + "\n" + nextLine;
			}
			else
			{
				line = this.ReadLine(true);
				if (line == null)
				{
					return null;
				}
				line = line.Replace("\\n", "\n");
				start = 0;
			}
			int i = start;
			int length = line.Length;
			while (i < length)
			{
				char c = line[i];
				// Example: 1,"x,y",2 gives 1, x,y and 2, because the comma inside the quotes is
				// ignored and the comma after the closing quote is skipped.
				if (c == ',')
				{
					if (!inQuotes)
					{
						fields.Add(line.Substring(start, i - start));
						start = i + 1;
					}
				}
				else if (c == '"')
				{
					if (inQuotes)
					{
						// A quote at the end of the line closes the field and returns at once.
						if (i + 1 >= length)
						{
							fields.Add(line.Substring(start, i - start).Replace("\"\"", "\""));
							return fields;
						}
						if (line[i + 1] != '"')
						{
							fields.Add(line.Substring(start, i - start).Replace("\"\"", "\""));
							inQuotes = false;
							if (line[i + 1] == ',')
							{
								i++;
								start = i + 1;
							}
						}
						else
						{
							// A doubled quote inside quotes is an escaped quote, so both
							// characters are stepped over.
							i++;
						}
					}
					else
					{
						start = i + 1;
						inQuotes = true;
					}
				}
				i++;
			}
			if (start < line.Length)
			{
				// Still inside quotes, the loop appends the next line after a newline and scans
				// again from start.
				if (inQuotes)
				{
					continue;
				}
				else
				{
					fields.Add(line.Substring(start, line.Length - start));
				}
			}
			else
			{
				// An empty remainder adds an empty field, so "a," gives a and an empty string.
				fields.Add(string.Empty);
			}
			return fields;
		}
		return null;
	}
}
