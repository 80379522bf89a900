/*
 * Instrument kinds, with Unknown = 0 and the rest numbered implicitly from 1 to 6.
 */
namespace LorlaVik
{
    public enum SpectroType
    {
        Unknown = 0,
        Jaldeno,
        CM64,
        SP61,
        CI61,
        Topaz,
        MA5,
    }
}
