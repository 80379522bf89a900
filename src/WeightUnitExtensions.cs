namespace LorlaVik
{
    /// <summary>
    /// Display names of the weight units, as WeightAmount.ToString shows them.
    /// </summary>
    public static class WeightUnitExtensions
    {
        /// <summary>
        /// Short unit symbol; Unknown and Each have none and give an empty string.
        /// </summary>
        public static string GetAbbreviation(this WeightUnit unit)
        {
            switch (unit)
            {
                case WeightUnit.Grams:
                    return "g";
                case WeightUnit.Parts:
                    return "pts";
                case WeightUnit.Ounces:
                    return "oz";
                case WeightUnit.Pounds:
                    return "lb";
                case WeightUnit.Kilograms:
                    return "kg";
                case WeightUnit.Milligrams:
                    return "mg";
                default:
                    return "";
            }
        }

        public static string GetDescription(this WeightUnit unit)
        {
            return unit.ToString();
        }
    }
}
