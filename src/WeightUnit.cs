/*
 * Weight units with explicit values. Each = -1 sits below Unknown = 0, which is the default and,
 * with a zero amount, marks a WeightAmount as nothing.
 */
namespace LorlaVik
{
    public enum WeightUnit
    {
        Each = -1,
        Unknown = 0,
        Grams = 1,
        Parts = 2,
        Ounces = 3,
        Pounds = 4,
        Kilograms = 5,
        Milligrams = 6
    }
}
