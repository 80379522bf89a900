/*
 * An immutable weight made of a decimal amount and a WeightUnit. Binary arithmetic and the
 * ordering comparisons convert the right operand into the left operand's unit with To, which calls
 * Conversions.ConvertWeight, and a resulting WeightAmount keeps the left operand's unit. A zero
 * amount with Unknown unit, which is also the struct's default, counts as nothing: + and - treat
 * it as an identity. Equality across units converts only when both units are known. Helpers add
 * tolerance, rounding, formatting and minimum-measurable checks built on these operators.
 */
using System;
using System.Linq;

namespace LorlaVik
{
    [Serializable]
    public struct WeightAmount : IComparable<WeightAmount>
    {
        private readonly decimal _amount;
        private readonly WeightUnit _unit;
        /// <summary>
        /// Static and not readonly; ToString() with no arguments reads it, so changing it alters
        /// every default format.
        /// </summary>
        private static int DefaultToStringPrecision = 1;

        public decimal Amount { get { return _amount; } }
        public WeightUnit Unit { get { return _unit; } }

        /// <summary>
        /// Scales this weight by the percentage constant and returns the larger of that and the
        /// fixed minimum. The &gt; operator converts the minimum into this weight's unit for the
        /// comparison. The scaled result keeps this unit, while the minimum is returned in its own
        /// unit.
        /// </summary>
        public WeightAmount ToleranceForWeight
        {
            get
            {
                WeightAmount toleranceAmount = this * Constants.MINIMUM_POUR_TOLERANCE_PERCENT;

                if (toleranceAmount > Constants.MINIMUM_POUR_TOLERANCE) { return toleranceAmount; }

                return Constants.MINIMUM_POUR_TOLERANCE;
            }
        }

        public WeightAmount(decimal amount, WeightUnit unit)
        {
            _amount = amount;
            _unit = unit;
        }

        public WeightAmount(decimal amount, UnitOfMeasure unit)
        {
            _amount = amount;
            _unit = Conversions.GetWeightUnit(unit);
        }

        /// <summary>
        /// Delegates to ==, so 1 kg and an equivalent gram amount are equal when both units are
        /// known.
        /// </summary>
        public bool Equals(WeightAmount other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return (obj != null) && (obj is WeightAmount) && (this.Equals((WeightAmount)obj));
        }

        /// <summary>
        /// unchecked lets the multiply by 397 wrap on overflow instead of throwing. The unit's
        /// integer value is XORed in.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (_amount.GetHashCode() * 397) ^ ((int)_unit);
            }
        }

        /// <summary>
        /// Built from &gt; and &lt;, which both convert other into this unit. It returns 0 when
        /// neither holds.
        /// </summary>
        public int CompareTo(WeightAmount other)
        {
            if (this > other) { return 1; }
            if (this < other) { return -1; }
            return 0;
        }

        /// <summary>
        /// Only the default shape (0 with Unknown unit) qualifies. Zero grams is not nothing, and
        /// neither is 5 with Unknown unit.
        /// </summary>
        private bool IsNothing()
        {
            return Amount == decimal.Zero && Unit == WeightUnit.Unknown;
        }

        public static WeightAmount operator -(WeightAmount w1, WeightAmount w2)
        {
            // Nothing minus 5 g returns -5 g, keeping w2's unit via multiplication by -1.
            if (w1.IsNothing()) { return w2 * decimal.MinusOne; }
            if (w2.IsNothing()) { return w1; }
            // If ConvertWeight turns 200 g into 0.2 kg, then 1 kg - 200 g gives 0.8 kg in w1's
            // unit.
            if (w1.Unit != w2.Unit)
            {
                return new WeightAmount(w1.Amount - (w2.To(w1.Unit)).Amount, w1.Unit);
            }
            else
            {
                return new WeightAmount(w1.Amount - w2.Amount, w1.Unit);
            }
        }

        public static WeightAmount operator -(WeightAmount w)
        {
            return new WeightAmount(-w.Amount, w.Unit);
        }

        /// <summary>
        /// Mirrors == branch for branch. Units that differ while either is Unknown count as
        /// unequal, so != always equals !(==).
        /// </summary>
        public static bool operator !=(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit == w2.Unit)
            {
                return w1.Amount != w2.Amount;
            }
            else
            {
                if (w1.Unit != WeightUnit.Unknown && w2.Unit != WeightUnit.Unknown)
                {
                    return w1.Amount != w2.To(w1.Unit).Amount;
                }
            }

            //If N/A get counted != 
            return true;
        }

        public static WeightAmount operator *(WeightAmount w1, decimal d)
        {
            return new WeightAmount(w1.Amount * d, w1.Unit);
        }

        /// <summary>
        /// Decimal division by zero throws DivideByZeroException.
        /// </summary>
        public static WeightAmount operator /(WeightAmount w1, decimal d)
        {
            return new WeightAmount(w1.Amount / d, w1.Unit);
        }

        /// <summary>
        /// Nothing is the identity on either side. Otherwise w2 is converted and the sum keeps w1's
        /// unit.
        /// </summary>
        public static WeightAmount operator +(WeightAmount w1, WeightAmount w2)
        {
            if (w1.IsNothing()) { return w2; }
            if (w2.IsNothing()) { return w1; }

            if (w1.Unit != w2.Unit)
            {
                return new WeightAmount(w1.Amount + w2.To(w1.Unit).Amount, w1.Unit);
            }
            else
            {
                return new WeightAmount(w1.Amount + w2.Amount, w1.Unit);
            }
        }

        /// <summary>
        /// Unlike ==, the ordering operators convert even when a unit is Unknown, leaving that case
        /// to ConvertWeight.
        /// </summary>
        public static bool operator <(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount < w2.To(w1.Unit).Amount;
            }

            return w1.Amount < w2.Amount;
        }

        public static bool operator <=(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount <= w2.To(w1.Unit).Amount;
            }

            return w1.Amount <= w2.Amount;
        }

        public static bool operator ==(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit == w2.Unit)
            {
                return w1.Amount == w2.Amount;
            }
            else
            {
                if (w1.Unit != WeightUnit.Unknown && w2.Unit != WeightUnit.Unknown)
                {
                    return w1.Amount == w2.To(w1.Unit).Amount;
                }
            }

            //If N/A get counted != 
            return false;
        }

        public static bool operator >(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount > w2.To(w1.Unit).Amount;
            }

            return w1.Amount > w2.Amount;
        }

        public static bool operator >=(WeightAmount w1, WeightAmount w2)
        {
            if (w1.Unit != w2.Unit)
            {
                return w1.Amount >= w2.To(w1.Unit).Amount;
            }

            return w1.Amount >= w2.Amount;
        }

        /// <summary>
        /// Both sides are rounded away from zero to roundPrecision places before comparing. With
        /// the default 6, 1.0000004 and 1.0000001 both become 1.000000, so the result is false.
        /// </summary>
        public static bool GreaterThanPrecise(WeightAmount w1, WeightAmount w2, int roundPrecision = 6)
        {
            if (w1.Unit != w2.Unit)
            {
                return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) > Math.Round(w2.To(w1.Unit).Amount, roundPrecision, MidpointRounding.AwayFromZero);
            }

            return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) > Math.Round(w2.Amount, roundPrecision, MidpointRounding.AwayFromZero);
        }

        public static bool LessThanPrecise(WeightAmount w1, WeightAmount w2, int roundPrecision = 6)
        {
            if (w1.Unit != w2.Unit)
            {
                return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) < Math.Round(w2.To(w1.Unit).Amount, roundPrecision, MidpointRounding.AwayFromZero);
            }

            return Math.Round(w1.Amount, roundPrecision, MidpointRounding.AwayFromZero) < Math.Round(w2.Amount, roundPrecision, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Instance shorthand; this becomes the left operand, so its unit is the one compared in.
        /// </summary>
        public bool GreaterThanPrecise(WeightAmount w2, int roundPrecision = 6)
        {
            return GreaterThanPrecise(this, w2, roundPrecision);
        }

        public bool LessThanPrecise(WeightAmount w2, int roundPrecision = 6)
        {
            return LessThanPrecise(this, w2, roundPrecision);
        }

        public WeightAmount To(WeightUnit toUnit)
        {
            return new WeightAmount(Conversions.ConvertWeight(_amount, _unit, toUnit), toUnit);
        }

        /// <summary>
        /// Converts first, then rounds away from zero. For example, 2.345 at 2 places gives 2.35 in
        /// displayUnit.
        /// </summary>
        public WeightAmount RoundForDisplay(WeightUnit displayUnit, int decimalPlaces)
        {
            return new WeightAmount(Math.Round(To(displayUnit).Amount, decimalPlaces, MidpointRounding.AwayFromZero), displayUnit);
        }

        public override string ToString()
        {
            return ToString(DefaultToStringPrecision);
        }

        /// <summary>
        /// With round false, all decimals are dropped regardless of decimalPlaces, and the fixed
        /// format pads zeros back. With round true, decimal.Round throws for decimalPlaces outside
        /// 0–28.
        /// </summary>
        public string ToString(int decimalPlaces, bool round = true, bool showUnits = true, bool unitFullName = false, bool fixedDecimalPlaces = true)
        {
            decimal amount = round ? decimal.Round(Amount, decimalPlaces, MidpointRounding.AwayFromZero) : decimal.Truncate(Amount);

            // Doubled braces escape to literal ones. For 2 places this builds "{0:0.00} {1}", or
            // "{0:0.##} {1}" when fixedDecimalPlaces is false, and "{0:0}" with no unit when
            // decimalPlaces is 0 and showUnits is false.
            string format = String.Format("{{0:0{0}}}{1}", decimalPlaces > 0 ? String.Format(".{0}", String.Join("", Enumerable.Repeat(fixedDecimalPlaces ? "0" : "#", decimalPlaces))) : "", showUnits ? " {1}" : "");

            return String.Format(format, amount, unitFullName ? Unit.GetDescription() : Unit.GetAbbreviation());
        }

        /// <summary>
        /// Compares in Parts against the minimum measurable component. With the default 5, the
        /// threshold is -0.000001, so true needs this to fall at least that far below the minimum.
        /// Anything closer counts as measurable.
        /// </summary>
        public bool IsWeightLessThanMinimumMeasureable(int decimalPlacesOfPrecision = 5)
        {
            var diff = To(WeightUnit.Parts).Amount - Constants.MINIMUM_MEASURABLE_COMPONENT.To(WeightUnit.Parts).Amount;
            var maximumDifference = -Convert.ToDecimal(Math.Pow(10, -decimalPlacesOfPrecision - 1));

            return  diff <= maximumDifference;
        }

        /// <summary>
        /// Rounds the stored amount in its own unit with no conversion.
        /// </summary>
        public decimal ToDecimal(int decimalPlaces)
        {
            return decimal.Round(Amount, decimalPlaces, MidpointRounding.AwayFromZero);
        }
    }
}
