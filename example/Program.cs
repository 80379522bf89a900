/*
 * Runs a short demonstration in three steps. First it converts gallons to litres and adds two
 * weights given in different units. Then it computes the Lab coordinate of a falling reflectance
 * curve under D65 with the ten-degree observer, and the CIE2000 difference to a flat grey curve.
 * Last, it merges four slightly shifted readings of one sample through SMCCalculator. Each step
 * only prints its results, and the merge also reports its flag through a variable passed by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaVik.Example
{
    public static class Program
    {
        public static void Main()
        {
            // Units and amounts.
            decimal liters = Units.ConvertUnitOfMeasure(2M, UnitOfMeasure.VolumeUnitGallons, UnitOfMeasure.VolumeUnitLiters);
            Console.WriteLine("2 gal = {0} L", liters);
            // The sum is expressed in the left operand's unit: 250 g is 0.25 kg, so three places
            // print 1.750.
            WeightAmount total = new WeightAmount(1.5M, WeightUnit.Kilograms) + new WeightAmount(250M, WeightUnit.Grams);
            Console.WriteLine("1.5 kg + 250 g = {0}", total.ToString(3));

            // Colour of a reflectance curve, and its difference to a second one.
            double[] blueish = Enumerable.Range(0, 31).Select(i => 0.6 - 0.015 * i).ToArray();
            double[] greyish = Enumerable.Repeat(0.3, 31).ToArray();
            SpectralCurve target = new SpectralCurve(blueish, IlluminantType.D65, ObserverType.TenDegrees);
            SpectralCurve sample = new SpectralCurve(greyish, IlluminantType.D65, ObserverType.TenDegrees);
            ColorCoordinate lab = target.Coordinate;
            Console.WriteLine("Lab = {0:0.00}, {1:0.00}, {2:0.00}", lab.L, lab.A, lab.B);
            Console.WriteLine("CIE2000 dE to grey = {0:0.00}", lab.GetCIE2000DeltaE(sample.Coordinate));

            // Four readings of one sample merged into one.
            List<SpectroMeasurement> readings = new List<SpectroMeasurement>();
            // Each offset shifts the whole curve by the same amount, so the four readings are at
            // most 0.003 apart.
            foreach (double offset in new[] { 0.0, 0.002, -0.001, 0.001 })
            {
                SpectralCurves curves = new SpectralCurves();
                curves.Add(Angle.ang45as45, new SpectralCurve(blueish.Select(r => r + offset).ToArray(), IlluminantType.D65, ObserverType.TenDegrees));
                readings.Add(new SpectroMeasurement(SpectroType.MA5, "SN-1", "job", DateTime.Now, DateTime.Now, curves));
            }
            List<SMCDeviceRangeTolerance> tolerances = new List<SMCDeviceRangeTolerance>
            {
                new SMCDeviceRangeTolerance(SpectralToleranceType.SPECTRAL, Angle.ang45as45, 0.01)
            };
            // GetSMC reports through this flag whether the readings spread too wide for the merge
            // to be trusted, as the merge tests show.
            bool tryAgain = false;
            SpectroMeasurement merged = new SMCCalculator(readings, tolerances).GetSMC(ref tryAgain);
            double[] mergedReflectance = merged.Spectral[Angle.ang45as45].ReflectanceMeasured;
            Console.WriteLine("Merged 45/45 reflectance: {0}", string.Join(" ", mergedReflectance.Select(r => r.ToString("0.0000"))));
            Console.WriteLine("tryAgain = {0}", tryAgain);
        }
    }
}
