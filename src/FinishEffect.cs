/*
 * Finish effects with explicit values 0–4, so Unknown is the default.
 */
namespace LorlaVik
{
    public enum FinishEffect
    {
        Unknown = 0,
        Solid = 1,
        Metallic = 2,
        Mica = 3,
        MetallicMica = 4,
    }
}
