using System.Collections.Generic;

/// <summary>
/// The fields of one CSV record (TextDataReader.ReadCsvFields).
/// </summary>
public class FieldList<T> : List<T>
{
}
