/*
 * Ad sizes and screen positions; AdPos values are single bits, so flags can combine.
 */
#region Enumerations
public enum AdType
{
    BANNER = 1,
    SQUARE = 2,
    LEADERBOARD = 3,
    LARGEBANNER = 4
}

public enum AdPos
{
    LEFT = 1,
    TOP = 2,
    RIGHT = 4,
    BOTTOM = 8,
    CENTER_VERTICAL = 16,
    CENTER_HORIZONTAL = 32,
    CENTER = 64
}
#endregion
