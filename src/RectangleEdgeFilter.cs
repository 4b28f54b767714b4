/*
 * Corner selector whose bit values combine; All, 15, sets all four.
 */
namespace ObteDex
{
    public enum RectangleEdgeFilter
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = 15
    }
}
