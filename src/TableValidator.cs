public abstract class TableValidator
{
    /// <summary>
    /// Returning false stops validation of the whole file.
    /// </summary>
    public abstract bool ValidateEntry(TableReader.IRecordReader record);

    /// <summary>
    /// Returns false if the file fails to load or at the first record ValidateEntry rejects. Only
    /// the section named Table is checked, and a table with no records passes. The reader is
    /// disposed on every return path.
    /// </summary>
    public bool ValidateFile(string fileName)
    {
        using (TableReader reader = new TableReader())
        {
            if (!reader.Load(fileName))
            {
                return false;
            }
            TableSection section = reader["Table"];
            foreach (TableReader.IRecordReader record in section)
            {
                if (!ValidateEntry(record))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
