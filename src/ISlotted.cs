/// <summary>
/// Exposes a read-only integer slot index.
/// </summary>
public interface ISlotted {
    int SlotIndex {
        get;
    }

}
