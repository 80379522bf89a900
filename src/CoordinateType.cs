/*
 * Coordinate kinds with explicit values 0–2, so XYZ is the default.
 */
namespace LorlaVik
{
    public enum CoordinateType
    {
        XYZ = 0,
        LAB = 1,
        LCH = 2,
    }
}
