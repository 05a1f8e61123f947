/*
 * Fills caller-supplied tables from a path, raw text, a Resources asset or an asset bundle, using
 * TableReader and _readMainTable. Binary tables instead come from a count-prefixed byte stream.
 * Try methods return false on failure, while the others return silently.
 */
using System.IO;
using PELRINEX.Libs;
using UnityEngine;

public static class AssetLoader
{
    public delegate IBattleEventListener TableFactory();    // new table data Ctor 

    public delegate IBinaryDeserializable RowFactory(); // new binary row Ctor

    // to read table in class
    public delegate bool RowParser(TableReader dr, IClearable table, TableFactory ctor);

    public static bool TryLoadTable(string resPath, IClearable pTable, TableFactory ctor, bool useMD5 = false)
    {
        var dr = new TableReader { UseMD5 = useMD5 };

        if (!dr.InitReader(resPath)) return false;
        return _readMainTable(dr, pTable, ctor);
    }
    
    public static bool TryLoadTableText(string text, IClearable pTable, TableFactory ctor, bool useMD5 = false)
    {
        var dr = new TableReader { UseMD5 = useMD5 };

        if (!dr.InitReaderFromText(text)) return false;
        return _readMainTable(dr, pTable, ctor);
    }

    /// <summary>
    /// Builds one row per record with the factory, hands the record to its OnEvent, then subscribes
    /// it to the table.
    /// </summary>
    private static bool _readMainTable(TableReader dr, IClearable table, TableFactory ctor)
    {
        if (!dr.ReadTableBegin("[Table]")) return false;

        // Clearing only after the header check means that when the header is missing, the previous
        // rows stay in place.
        table.Clear();

        foreach (TableReader.IRecordReader n in dr)
        {
            IBattleEventListener data = ctor();
            data.OnEvent(n);
            table.Subscribe(data);
        }

        return true;
    }

    public static bool TryLoadTableWithParser(string resPath, IClearable pTable, TableFactory ctor, RowParser parser, bool useMD5 = false)
    {
        var dr = new TableReader { UseMD5 = useMD5 };

        if (!dr.InitReader(resPath)) return false;

        // This clears before the parser runs, so the table is emptied even if the parser then
        // returns false.
        pTable.Clear();
        return parser(dr, pTable, ctor);
    }

    public static void LoadTableFromResources(string resPath, IClearable pTable, TableFactory ctor)
    {
        var asset = Resources.Load(resPath) as TextAsset;
        if (asset == null)
        {
            // A missing asset ends the load without error and leaves the table uncleared.
            return;
        }

        var r = new TableReader();
        if (r.InitReaderFromText(asset.text))
        {
            _readMainTable(r, pTable, ctor);
        }
    }

    public static void LoadBinaryTable(string resPath, IEntryStore store, RowFactory ctor)
    {
        TextAsset asset = UiHelper.LoadAsset<TextAsset>(resPath);
        using (Stream stream = new MemoryStream(asset.bytes))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // The leading Int32 gives the row count. For a count of 3, three rows are
                // deserialized in sequence, so each row must read exactly its own bytes.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    IBinaryDeserializable row = ctor();
                    row.Deserialize(reader);
                    store.AddEntry(row);
                }
            }
        }
    }

    public static void LoadTableFromBundle(string resPath, IClearable p, TableFactory exec)
    {
        var dr = PELRINEXMonoSingleton<AssetBundleTableManager_Old>.Instance.LoadTextAsset(resPath);
        if (dr == null)
        {
            return;
        }

        var r = new TableReader();
        if (r.InitReaderFromText(dr.text))
        {
            _readMainTable(r, p, exec);
        }
    }
}
