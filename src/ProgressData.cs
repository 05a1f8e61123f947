/*
 * Plain data holder grouping two integer id lists, a list of actor slots and two flags.
 */
using System.Collections.Generic;

public class ProgressData
{
    #region Variables
    public List<int> primaryIds;
    public List<ActorSlot> helpers;
    public List<int> secondaryIds;
    public bool isSelected;
    public bool isPinned;
    #endregion Variables
}
