/*
 * Checks conversions within weight, volume and count units, and between volume and weight through
 * a density. It covers density conversion and the refusal to turn weight into volume without a
 * density. It also covers unit lookups, the unit lists Constants offers, and WeightAmount
 * arithmetic, comparison, display, tolerance and minimum measurable weight.
 */
using System;
using System.Linq;
using Xunit;

namespace LorlaVik.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void ConvertsWeightVolumeAndEachUnits()
        {
            // 2.5 kg is 2500 g, 2 gallons are 8 quarts, and 3 dozen are 36.
            Assert.Equal(2500M, Units.ConvertUnitOfMeasure(2.5M, UnitOfMeasure.WeightUnitKilograms, UnitOfMeasure.WeightUnitGrams));
            Assert.Equal(8M, Units.ConvertUnitOfMeasure(2M, UnitOfMeasure.VolumeUnitGallons, UnitOfMeasure.VolumeUnitQuarts));
            Assert.Equal(36M, Units.ConvertUnitOfMeasure(3M, UnitOfMeasure.EachUnitDozen, UnitOfMeasure.EachUnitEach));
        }

        [Fact]
        public void ConvertsBetweenVolumeAndWeightWithDensity()
        {
            DensityAmount water = Constants.DENSITY_OF_WATER;
            // At 0.997 g per millilitre, 2 L weighs 2000 × 0.997 = 1994 g. Dividing 1994 g by the
            // same density gives 2000 mL back.
            Assert.Equal(1994M, Conversions.ConvertUnitOfMeasure(2M, UnitOfMeasure.VolumeUnitLiters, UnitOfMeasure.WeightUnitGrams, water.Amount, water.WeightUnit, water.VolumeUnit));
            Assert.Equal(2000M, Conversions.ConvertUnitOfMeasure(1994M, UnitOfMeasure.WeightUnitGrams, UnitOfMeasure.VolumeUnitMilliliters, water.Amount, water.WeightUnit, water.VolumeUnit));
        }

        [Fact]
        public void ConvertsDensityToOtherUnits()
        {
            DensityAmount perMilliliter = Constants.DENSITY_OF_WATER.To(WeightUnit.Grams, VolumeUnit.Milliliters);
            Assert.Equal(0.997M, perMilliliter.Amount);
            Assert.Equal(VolumeUnit.Milliliters, perMilliliter.VolumeUnit);
        }

        [Fact]
        public void WeightToVolumeWithoutDensityIsNotSupported()
        {
            // This overload takes no density, so weight to volume throws NotSupportedException;
            // the Conversions overload above takes one.
            Assert.Throws<NotSupportedException>(() => Units.ConvertUnitOfMeasure(1M, UnitOfMeasure.WeightUnitGrams, UnitOfMeasure.VolumeUnitLiters));
        }

        [Fact]
        public void UnitQueriesSortCodesByKind()
        {
            // A code of another kind maps to Unknown instead of throwing.
            Assert.Equal(WeightUnit.Unknown, Units.ConvertToWeightUnit(UnitOfMeasure.VolumeUnitLiters));
            Assert.Equal(WeightUnit.Pounds, Units.ConvertToWeightUnit(UnitOfMeasure.WeightUnitPounds));
            // Compatible units are all four count units, the one asked for included; sorting both
            // sides makes order irrelevant.
            Assert.Equal(new[] { UnitOfMeasure.EachUnitEach, UnitOfMeasure.EachUnitPair, UnitOfMeasure.EachUnitDozen, UnitOfMeasure.EachUnitGross }.OrderBy(u => u),
                Units.GetCompatibleUnits(UnitOfMeasure.EachUnitPair).OrderBy(u => u));
        }

        [Fact]
        public void ConstantsOfferTheUsableUnitsAndModes()
        {
            // VolumeUnits and WeightUnits include Unknown, while EachUnits leaves out Each.
            Assert.Equal(new[] { VolumeUnit.Unknown, VolumeUnit.Gallons, VolumeUnit.Quarts, VolumeUnit.FluidOunces, VolumeUnit.Pints, VolumeUnit.Liters, VolumeUnit.Milliliters, VolumeUnit.OuncesAndIncrements },
                Constants.VolumeUnits().ToArray());
            Assert.Equal(new[] { WeightUnit.Unknown, WeightUnit.Grams, WeightUnit.Parts, WeightUnit.Ounces, WeightUnit.Pounds, WeightUnit.Kilograms, WeightUnit.Milligrams },
                Constants.WeightUnits().ToArray());
            Assert.Equal(new[] { EachUnit.Pair, EachUnit.Dozen, EachUnit.Gross }, Constants.EachUnits().ToArray());
            Assert.Equal(new[] { ComponentAmountDisplayMode.Unknown, ComponentAmountDisplayMode.Incremental, ComponentAmountDisplayMode.Cumulative },
                Constants.ComponentAmountDisplayModes().ToArray());
        }

        [Fact]
        public void WeightAmountsAddAndCompareAcrossUnits()
        {
            // The sum keeps the left unit: 1.5 kg + 0.25 kg = 1.75 kg.
            WeightAmount sum = new WeightAmount(1.5M, WeightUnit.Kilograms) + new WeightAmount(250M, WeightUnit.Grams);
            Assert.Equal(1.75M, sum.Amount);
            Assert.Equal(WeightUnit.Kilograms, sum.Unit);
            // A default amount acts as zero and takes the other operand's unit.
            Assert.Equal(new WeightAmount(500M, WeightUnit.Grams), default(WeightAmount) + new WeightAmount(500M, WeightUnit.Grams));
            Assert.Equal(new WeightAmount(-2M, WeightUnit.Grams), default(WeightAmount) - new WeightAmount(2M, WeightUnit.Grams));
            // Comparison converts across units, so 1 lb falls between 450 g and 454 g. Zero
            // Unknown does not equal zero grams.
            Assert.True(new WeightAmount(1M, WeightUnit.Kilograms) == new WeightAmount(1000M, WeightUnit.Grams));
            Assert.True(new WeightAmount(1M, WeightUnit.Pounds) > new WeightAmount(450M, WeightUnit.Grams));
            Assert.True(new WeightAmount(1M, WeightUnit.Pounds) < new WeightAmount(454M, WeightUnit.Grams));
            Assert.False(new WeightAmount(0M, WeightUnit.Unknown) == new WeightAmount(0M, WeightUnit.Grams));
        }

        [Fact]
        public void WeightAmountShowsAbbreviationOrFullName()
        {
            Assert.Equal("1.5 kg", new WeightAmount(1.5M, WeightUnit.Kilograms).ToString());
            // 2.254 rounds to 2.25, and unitFullName shows the enum name instead of lb.
            Assert.Equal("2.25 Pounds", new WeightAmount(2.254M, WeightUnit.Pounds).ToString(2, unitFullName: true));
        }

        [Fact]
        public void ToleranceIsAPercentageWithAFixedMinimum()
        {
            // The tolerance is 0.5 g on 100 g, or 0.5%. On 10 g that would be 0.05 g, so the fixed
            // minimum is returned instead.
            Assert.Equal(new WeightAmount(0.5M, WeightUnit.Grams), new WeightAmount(100M, WeightUnit.Grams).ToleranceForWeight);
            Assert.Equal(Constants.MINIMUM_POUR_TOLERANCE, new WeightAmount(10M, WeightUnit.Grams).ToleranceForWeight);
        }

        [Fact]
        public void WeightBelowTheMinimumMeasurableIsReported()
        {
            // The limit lies between 0.3499 and 0.35 parts, and exactly 0.35 counts as measurable.
            Assert.True(new WeightAmount(0.3499M, WeightUnit.Parts).IsWeightLessThanMinimumMeasureable());
            Assert.False(new WeightAmount(0.35M, WeightUnit.Parts).IsWeightLessThanMinimumMeasureable());
        }
    }
}
