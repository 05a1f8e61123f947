/// <summary>
/// Two change kinds: ADD_DATA (0) and REMOVE_dATA (1).
/// </summary>
public enum DataChangeKind : int {
    ADD_DATA = 0,
    REMOVE_dATA = 1,
}
