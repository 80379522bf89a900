/*
 * Layer kinds with explicit values 0–2, so Color is the default.
 */
namespace LorlaVik
{
    public enum FormulaLayerType
    {
        Color = 0,
        Clearcoat = 1,
        Undercoat = 2,
    } 
}
