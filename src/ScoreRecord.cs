/*
 * Reads one table record into Id, Category and Rank, taken from columns 0, 1 and 2 in that order.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ScoreRecord : IBattleEventListener
{
	public int Id;
    public int Category;
    public int Rank;	

    public ScoreRecord()
    {
    }

	public void OnEvent(TableReader.IRecordReader reader)
    {
        int    column = 0;
        reader.Read(column++, out Id);
        reader.Read(column++, out Category);
        reader.Read(column++, out Rank);
    }
}
