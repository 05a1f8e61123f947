/// <summary>
/// NOT (4) follows the four real directions and means no direction.
/// </summary>
public enum Direction : int {
    RIGHT = 0,
    LEFT = 1,
    UP = 2,
    DOWN = 3,
    NOT = 4,
}
