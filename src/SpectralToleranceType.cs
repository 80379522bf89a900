/*
 * Two members on separate single bits. No member is zero, so default(SpectralToleranceType) names
 * neither of them.
 */
namespace LorlaVik
{
    public enum SpectralToleranceType
    {
        SPECTRAL = 0x1,
        TEXTURE = 0x2,
    }
}
