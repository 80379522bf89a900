/*
 * Holds a density as an amount together with its weight unit and volume unit. To hands all three,
 * plus the target units, to Conversions.ConvertDensity and wraps the result in a new value.
 */
using System;

namespace LorlaVik
{
    /// <summary>
    /// Immutable density: a weight per volume, with both units.
    /// </summary>
    [Serializable]
    public struct DensityAmount
    {
        private readonly decimal _amount;
        private readonly WeightUnit _weightUnit;
        private readonly VolumeUnit _volumeUnit;

        public decimal Amount { get { return _amount; } }
        public WeightUnit WeightUnit { get { return _weightUnit; } }
        public VolumeUnit VolumeUnit { get { return _volumeUnit; } }

        public DensityAmount(decimal amount, WeightUnit weightUnit, VolumeUnit volumeUnit)
        {
            _amount = amount;
            _weightUnit = weightUnit;
            _volumeUnit = volumeUnit;
        }

        /// <summary>
        /// This value is left unchanged. For example, the water density constant converted to grams
        /// per millilitre is 0.997, as the unit tests expect.
        /// </summary>
        public DensityAmount To(WeightUnit toWeightUnit, VolumeUnit toVolumeUnit)
        {
            return new DensityAmount(Conversions.ConvertDensity(_amount, _weightUnit, _volumeUnit, toWeightUnit, toVolumeUnit), toWeightUnit, toVolumeUnit);
        }
    }
}
