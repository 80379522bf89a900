/*
 * Converts quantities between units within three families (weight, volume and counted items) by
 * looking up precomputed factors, and maps the general UnitOfMeasure enum to and from each
 * family's own enum. Six static dictionaries are built once, on first use of the class. Three are
 * keyed by (from, to) unit pairs and hold factors; the other three map UnitOfMeasure members to a
 * family unit. A caller holding a UnitOfMeasure can test its family with IsWeightUnit,
 * IsVolumeUnit or IsEachUnit, turn it into a family unit with GetWeightUnit, GetVolumeUnit or
 * GetEachUnit before calling GetRatio, and turn a family unit back with GetUnitOfMeasure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaVik
{
    /// <summary>
    /// All state is static and readonly and is filled only by the builder methods below, so each
    /// table stays the same for the life of the process.
    /// </summary>
    internal static class Ratios
    {
        #region Precalculate Collections
        /// <summary>
        /// Static initializers run in the order written, but no builder reads another field, so
        /// reordering these lines is harmless. If any builder throws, for example on a duplicate
        /// key, the first use of the class fails with a TypeInitializationException, and so does
        /// every later use.
        /// </summary>
        private static readonly Dictionary<Tuple<VolumeUnit, VolumeUnit>, decimal> _volumeRatios = GetVolumeRatios();
        /// <summary>
        /// Factor table for weight pairs, filled by GetWeightRatios.
        /// </summary>
        private static readonly Dictionary<Tuple<WeightUnit, WeightUnit>, decimal> _weightRatios = GetWeightRatios();
        /// <summary>
        /// Factor table for counted-item pairs, filled by GetEachRatios.
        /// </summary>
        private static readonly Dictionary<Tuple<EachUnit, EachUnit>, decimal> _eachRatios = GetEachRatios();
        /// <summary>
        /// Forward map from UnitOfMeasure to WeightUnit. It also serves IsWeightUnit and the
        /// reverse lookup.
        /// </summary>
        private static readonly Dictionary<UnitOfMeasure, WeightUnit> _weightUnitMappings = GetUnitOfMeasureWeightUnitMappings();
        /// <summary>
        /// Forward map from UnitOfMeasure to VolumeUnit. It also serves IsVolumeUnit and the
        /// reverse lookup.
        /// </summary>
        private static readonly Dictionary<UnitOfMeasure, VolumeUnit> _volumeUnitMappings = GetUnitOfMeasureVolumeUnitMappings();
        /// <summary>
        /// Forward map from UnitOfMeasure to EachUnit. It also serves IsEachUnit and the reverse
        /// lookup.
        /// </summary>
        private static readonly Dictionary<UnitOfMeasure, EachUnit> _eachUnitMappings = GetUnitOfMeasureEachUnitMappings();
        #endregion
        #region Collection Getters

        /// <summary>
        /// Each value is the number of toUnit in one fromUnit, so a quantity is multiplied by it.
        /// For example, Gross to Each is 144, so 3 gross gives 432 each. Fractional entries are
        /// repeating decimals cut at decimal's 28 places, so 12 dozen times the Dozen to Gross
        /// factor gives 0.9999999999999999999999999996, not exactly 1.
        /// </summary>
        private static Dictionary<Tuple<EachUnit, EachUnit>, decimal> GetEachRatios()
        {
            // The collection initializer calls Add for every entry, so a repeated pair would throw
            // during type initialization. Every ordered pair of the four listed units, the
            // identity pairs included, has an entry: 16 in all.
            return new Dictionary<Tuple<EachUnit, EachUnit>, decimal>
            {
                { new Tuple<EachUnit, EachUnit>(EachUnit.Dozen, EachUnit.Dozen), (decimal)1 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Dozen, EachUnit.Gross), 0.0833333333333333333333333333M },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Dozen, EachUnit.Pair), (decimal)6 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Dozen, EachUnit.Each), (decimal)12 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Gross, EachUnit.Dozen), (decimal)12 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Gross, EachUnit.Gross), (decimal)1 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Gross, EachUnit.Pair), (decimal)72 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Gross, EachUnit.Each), (decimal)144 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Pair, EachUnit.Dozen), 0.1666666666666666666666666667M },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Pair, EachUnit.Gross), 0.0138888888888888888888888889M },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Pair, EachUnit.Pair), (decimal)1 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Pair, EachUnit.Each), (decimal)2 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Each, EachUnit.Dozen), 0.0833333333333333333333333333M },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Each, EachUnit.Gross), 0.0069444444444444444444444444M },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Each, EachUnit.Pair), (decimal)0.5 },
                { new Tuple<EachUnit, EachUnit>(EachUnit.Each, EachUnit.Each), (decimal)1 },
            };
        }

        /// <summary>
        /// Same layout as the count table, with the number of toUnit in one fromUnit. The US rows
        /// chain together: Gallons to FluidOunces is 128 and FluidOunces to Dash is 48, and 128 ×
        /// 48 gives the 6144 in the Gallons to Dash entry. OuncesAndIncrements has the same factors
        /// as FluidOunces, and the factor between the two is 1. Milliliters rows are Liters rows
        /// divided by 1000, as in 1623.0730897 and 1.6230730897 for Dash.
        /// </summary>
        private static Dictionary<Tuple<VolumeUnit, VolumeUnit>, decimal> GetVolumeRatios()
        {
            // Reverse entries are rounded on their own and are not exact reciprocals, so a round
            // trip can drift. FluidOunces to Dash is 48 and Dash to FluidOunces is 0.020833333334,
            // and 48 × 0.020833333334 = 1.000000000032. All 64 ordered pairs of the eight listed
            // units are present.
            return new Dictionary<Tuple<VolumeUnit, VolumeUnit>, decimal>
            {
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.Gallons), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.Quarts), (decimal)4 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.FluidOunces), (decimal)128 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.Pints), (decimal)8 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.Liters), (decimal)3.7854118 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.Milliliters), (decimal)3785.4118 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.Dash), (decimal)6144 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Gallons, VolumeUnit.OuncesAndIncrements), (decimal)128 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.Gallons), (decimal)0.25 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.Quarts), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.FluidOunces), (decimal)32 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.Pints), (decimal)2 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.Liters), (decimal)0.94635295 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.Milliliters), (decimal)946.35295 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.Dash), (decimal)1536 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Quarts, VolumeUnit.OuncesAndIncrements), (decimal)32 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.Gallons), (decimal)0.0078125 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.Quarts), (decimal)0.03125 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.FluidOunces), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.Pints), (decimal)0.0625 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.Liters), 0.0295735293017337806861963748M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.Milliliters), 29.5735293017338M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.Dash), (decimal)48 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.FluidOunces, VolumeUnit.OuncesAndIncrements), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.Gallons), (decimal)0.125 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.Quarts), (decimal)0.5 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.FluidOunces), (decimal)16 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.Pints), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.Liters), 0.4731764772238395394213733058M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.Milliliters), 473.176477223839M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.Dash), (decimal)768 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Pints, VolumeUnit.OuncesAndIncrements), (decimal)16 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.Gallons), (decimal)0.26417205 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.Quarts), (decimal)1.0566882 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.FluidOunces), (decimal)33.814023 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.Pints), (decimal)2.1133764 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.Liters), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.Milliliters), (decimal)1000 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.Dash), 1623.0730897M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Liters, VolumeUnit.OuncesAndIncrements), (decimal)33.814023 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.Gallons), 0.0002641720512415584481455888M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.Quarts), 0.0010566882049662337925823552M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.FluidOunces), 0.0338140222016106971335515239M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.Pints), 0.002113376432264267071437428M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.Liters), (decimal)0.001 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.Milliliters), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.Dash), 1.6230730897M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Milliliters, VolumeUnit.OuncesAndIncrements), 0.0338140222016106971335515239M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.Gallons), 0.00016276041667M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.Quarts), 0.00065104166667M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.FluidOunces), 0.020833333334M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.Pints), 0.0013020833333M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.Liters), 0.00061611519922M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.Milliliters), 0.61611519922M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.Dash), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.Dash, VolumeUnit.OuncesAndIncrements), 0.020833333334M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.Gallons), (decimal)0.0078125 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.Quarts), (decimal)0.03125 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.FluidOunces), (decimal)1 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.Pints), (decimal)0.0625 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.Liters), 0.0295735293017337806861963748M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.Milliliters), 29.5735293017338M },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.Dash), (decimal)48 },
                { new Tuple<VolumeUnit, VolumeUnit>(VolumeUnit.OuncesAndIncrements, VolumeUnit.OuncesAndIncrements), (decimal)1 },
            };
        }

        /// <summary>
        /// Number of toUnit in one fromUnit for weights. Pounds to Ounces is 16, and Pounds to
        /// Grams (453.59237) is Pounds to Kilograms (0.45359237) times 1000. The Milligrams rows
        /// are the Grams rows divided by 1000, so Grams to Pounds 0.0022046226 becomes
        /// 0.0000022046226. Parts is tied to Ounces by 32 and 0.03125 (1/32), and to Grams by
        /// Kilograms to Parts divided by 1000 (1127.75 to 1.12775).
        /// </summary>
        private static Dictionary<Tuple<WeightUnit, WeightUnit>, decimal> GetWeightRatios()
        {
            // All 36 ordered pairs of the six listed units are present. As with volume, reverse
            // factors are rounded separately, so converting A to B and back need not return the
            // exact starting value.
            return new Dictionary<Tuple<WeightUnit, WeightUnit>, decimal>
            {
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Kilograms, WeightUnit.Kilograms), (decimal)1 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Kilograms, WeightUnit.Grams), (decimal)1000 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Kilograms, WeightUnit.Pounds), (decimal)2.2046226 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Kilograms, WeightUnit.Parts), (decimal)1127.75 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Kilograms, WeightUnit.Ounces), 35.2739621051M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Kilograms, WeightUnit.Milligrams), (decimal)1000000 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Grams, WeightUnit.Kilograms), (decimal)0.001 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Grams, WeightUnit.Grams), (decimal)1 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Grams, WeightUnit.Pounds), (decimal)0.0022046226 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Grams, WeightUnit.Parts), (decimal)1.12775 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Grams, WeightUnit.Ounces), 0.0352739621051M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Grams, WeightUnit.Milligrams), (decimal)1000 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Pounds, WeightUnit.Kilograms), (decimal)0.45359237 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Pounds, WeightUnit.Grams), (decimal)453.59237 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Pounds, WeightUnit.Pounds), (decimal)1 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Pounds, WeightUnit.Parts), (decimal)511.538795 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Pounds, WeightUnit.Ounces), (decimal)16 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Pounds, WeightUnit.Milligrams), (decimal)453592.37 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Parts, WeightUnit.Kilograms), 0.0008867213478164486810019951M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Parts, WeightUnit.Grams), 0.886721347816448681001995123M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Parts, WeightUnit.Pounds), 0.0019548859436946517419074735M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Parts, WeightUnit.Parts), (decimal)1 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Parts, WeightUnit.Ounces), (decimal)0.03125 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Parts, WeightUnit.Milligrams), 886.721347816448681001995123M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Ounces, WeightUnit.Kilograms), 0.0283495230000096142502787054M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Ounces, WeightUnit.Grams), 28.349523164847552891414786044M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Ounces, WeightUnit.Pounds), (decimal)0.0625 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Ounces, WeightUnit.Parts), (decimal)32 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Ounces, WeightUnit.Ounces), (decimal)1 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Ounces, WeightUnit.Milligrams), 28349.523164847552891414786044M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Milligrams, WeightUnit.Kilograms), (decimal)0.000001 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Milligrams, WeightUnit.Grams), (decimal)0.001 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Milligrams, WeightUnit.Pounds), (decimal)0.0000022046226 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Milligrams, WeightUnit.Parts), (decimal)0.00112775 },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Milligrams, WeightUnit.Ounces), 0.0000352739621051M },
                { new Tuple<WeightUnit, WeightUnit>(WeightUnit.Milligrams, WeightUnit.Milligrams), (decimal)1 },
            };
        }

        /// <summary>
        /// Six UnitOfMeasure members, each mapped to a distinct WeightUnit. Because no WeightUnit
        /// appears twice as a value, the reverse lookup in GetUnitOfMeasure(WeightUnit) has only
        /// one possible answer.
        /// </summary>
        private static Dictionary<UnitOfMeasure, WeightUnit> GetUnitOfMeasureWeightUnitMappings()
        {
            // A UnitOfMeasure missing here makes IsWeightUnit false and GetWeightUnit throw, even
            // if a factor table could handle it.
            return new Dictionary<UnitOfMeasure, WeightUnit>
                {
                    {UnitOfMeasure.WeightUnitGrams, WeightUnit.Grams},
                    {UnitOfMeasure.WeightUnitKilograms, WeightUnit.Kilograms},
                    {UnitOfMeasure.WeightUnitMilligrams, WeightUnit.Milligrams},
                    {UnitOfMeasure.WeightUnitOunces, WeightUnit.Ounces},
                    {UnitOfMeasure.WeightUnitPounds, WeightUnit.Pounds},
                    {UnitOfMeasure.WeightUnitParts, WeightUnit.Parts},
                };
        }

        /// <summary>
        /// Eight UnitOfMeasure members, each mapped to a distinct VolumeUnit, which keeps the
        /// reverse lookup unambiguous.
        /// </summary>
        private static Dictionary<UnitOfMeasure, VolumeUnit> GetUnitOfMeasureVolumeUnitMappings()
        {
            // The keys must not repeat, because Add throws on a duplicate and would break type
            // initialization.
            return new Dictionary<UnitOfMeasure, VolumeUnit>
                {
                    {UnitOfMeasure.VolumeUnitDash, VolumeUnit.Dash},
                    {UnitOfMeasure.VolumeUnitFluidOunces, VolumeUnit.FluidOunces},
                    {UnitOfMeasure.VolumeUnitGallons, VolumeUnit.Gallons},
                    {UnitOfMeasure.VolumeUnitLiters, VolumeUnit.Liters},
                    {UnitOfMeasure.VolumeUnitMilliliters, VolumeUnit.Milliliters},
                    {UnitOfMeasure.VolumeUnitOuncesAndIncrements, VolumeUnit.OuncesAndIncrements},
                    {UnitOfMeasure.VolumeUnitPints, VolumeUnit.Pints},
                    {UnitOfMeasure.VolumeUnitQuarts, VolumeUnit.Quarts},
                };
        }

        /// <summary>
        /// Four UnitOfMeasure members, each mapped to a distinct EachUnit. The key sets of the
        /// three maps do not overlap, so a shown member belongs to at most one family.
        /// </summary>
        private static Dictionary<UnitOfMeasure, EachUnit> GetUnitOfMeasureEachUnitMappings()
        {
            // Adding an EachUnit here only makes conversions work if every pair with it is also
            // added to GetEachRatios, because GetRatio has no fallback.
            return new Dictionary<UnitOfMeasure, EachUnit>
                {
                    {UnitOfMeasure.EachUnitDozen, EachUnit.Dozen},
                    {UnitOfMeasure.EachUnitEach, EachUnit.Each},
                    {UnitOfMeasure.EachUnitGross, EachUnit.Gross},
                    {UnitOfMeasure.EachUnitPair, EachUnit.Pair},
                };
        }
        #endregion
        #region Collection Retrieval
        /// <summary>
        /// Tuple compares and hashes by its components, so the new tuple built here finds the
        /// stored entry. A pair with no entry raises KeyNotFoundException from the indexer, not the
        /// NotSupportedException the mapping methods throw. Example: GetRatio(Pounds, Ounces)
        /// returns 16.
        /// </summary>
        internal static decimal GetRatio(WeightUnit fromUnit, WeightUnit toUnit) =>
            _weightRatios[new Tuple<WeightUnit, WeightUnit>(fromUnit, toUnit)];

        /// <summary>
        /// Same lookup against the volume table. Example: GetRatio(Liters, Milliliters) returns
        /// 1000, so 0.5 L becomes 500 mL.
        /// </summary>
        internal static decimal GetRatio(VolumeUnit fromUnit, VolumeUnit toUnit) =>
            _volumeRatios[new Tuple<VolumeUnit, VolumeUnit>(fromUnit, toUnit)];

        /// <summary>
        /// Same lookup against the count table. Example: GetRatio(Pair, Each) returns 2.
        /// </summary>
        internal static decimal GetRatio(EachUnit fromUnit, EachUnit toUnit) =>
            _eachRatios[new Tuple<EachUnit, EachUnit>(fromUnit, toUnit)];

        /// <summary>
        /// Checks the key first so an unmapped value raises NotSupportedException naming that
        /// value, not a bare KeyNotFoundException. For instance, passing a volume member such as
        /// VolumeUnitLiters throws here.
        /// </summary>
        internal static WeightUnit GetWeightUnit(UnitOfMeasure uom)
        {
            // This costs two hash lookups when the key exists, one for the check and one for the
            // indexer below.
            if (_weightUnitMappings.ContainsKey(uom))
            {
                return _weightUnitMappings[uom];
            }
            // The message carries the enum name through interpolation, which helps tell which
            // family the value was wrongly passed to.
            throw new NotSupportedException($"{uom} is an unsupported weight UnitOfMeasure");
        }

        /// <summary>
        /// Same guard-then-index pattern as GetWeightUnit, against the volume map.
        /// </summary>
        internal static VolumeUnit GetVolumeUnit(UnitOfMeasure uom)
        {
            if (_volumeUnitMappings.ContainsKey(uom))
            {
                return _volumeUnitMappings[uom];
            }
            throw new NotSupportedException($"{uom} is an unsupported volume UnitOfMeasure");
        }

        /// <summary>
        /// Same guard-then-index pattern, against the count map.
        /// </summary>
        internal static EachUnit GetEachUnit(UnitOfMeasure uom)
        {
            if (_eachUnitMappings.ContainsKey(uom))
            {
                return _eachUnitMappings[uom];
            }
            throw new NotSupportedException($"{uom} is an unsupported each UnitOfMeasure");
        }

        /// <summary>
        /// Returns true exactly when GetWeightUnit would return without throwing, so calling it
        /// first avoids the exception path.
        /// </summary>
        internal static bool IsWeightUnit(UnitOfMeasure uom) => _weightUnitMappings.ContainsKey(uom);

        /// <summary>
        /// Returns true exactly when GetVolumeUnit would succeed.
        /// </summary>
        internal static bool IsVolumeUnit(UnitOfMeasure uom) => _volumeUnitMappings.ContainsKey(uom);

        /// <summary>
        /// Returns true exactly when GetEachUnit would succeed. A member found in none of the three
        /// maps makes all three tests false.
        /// </summary>
        internal static bool IsEachUnit(UnitOfMeasure uom) => _eachUnitMappings.ContainsKey(uom);
        #endregion
        #region Collection Reverse lookups
        /// <summary>
        /// Reverse lookup done by scanning, not by a second dictionary. ContainsValue walks the
        /// values, then FirstOrDefault walks the keys and indexes each one. Both are linear in the
        /// map's size, which is eight here.
        /// </summary>
        internal static UnitOfMeasure GetUnitOfMeasure(VolumeUnit unit)
        {
            // The guard means a match exists below, so FirstOrDefault never falls back to
            // default(UnitOfMeasure).
            if (_volumeUnitMappings.ContainsValue(unit))
            {
                // Each value occurs once in the map, so the key found does not depend on the
                // dictionary's enumeration order.
                return _volumeUnitMappings.Keys.FirstOrDefault(k => _volumeUnitMappings[k] == unit);
            }
            throw new NotSupportedException($"{unit} is an unsupported unit in UnitOfMeasure");
        }

        /// <summary>
        /// Same two-pass reverse lookup over the weight map. Each WeightUnit maps back from one
        /// key, so the result is unique.
        /// </summary>
        internal static UnitOfMeasure GetUnitOfMeasure(WeightUnit unit)
        {
            if (_weightUnitMappings.ContainsValue(unit))
            {
                return _weightUnitMappings.Keys.FirstOrDefault(k => _weightUnitMappings[k] == unit);
            }
            throw new NotSupportedException($"{unit} is an unsupported unit in UnitOfMeasure");
        }

        /// <summary>
        /// Same two-pass reverse lookup over the count map. A unit not among its four values raises
        /// NotSupportedException.
        /// </summary>
        internal static UnitOfMeasure GetUnitOfMeasure(EachUnit unit)
        {
            if (_eachUnitMappings.ContainsValue(unit))
            {
                return _eachUnitMappings.Keys.FirstOrDefault(k => _eachUnitMappings[k] == unit);
            }
            throw new NotSupportedException($"{unit} is an unsupported unit in UnitOfMeasure");
        }
        #endregion
    }
}
