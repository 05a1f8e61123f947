/// <summary>
/// Four directions (0–3), NOT (4), then vertical/horizontal add and remove kinds (5–8).
/// </summary>
public enum Direction : int {
    RIGHT = 0,
    LEFT = 1,
    UP = 2,
    DOWN = 3,
    NOT = 4,
    VERTICAL_ADD = 5,
    HORIZONTAL_ADD = 6,
    VERTICAL_REMOVE = 7,
    HORIZONTAL_REMOVE = 8,
}
