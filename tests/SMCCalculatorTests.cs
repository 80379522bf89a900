/*
 * Checks how SMCCalculator merges repeated readings of one sample into one SpectroMeasurement.
 * Reading builds a 45/45 curve, an optional 45/15 curve and an optional 15/15 texture. Tolerances
 * gives both curves one spectral tolerance and the texture a tolerance of 5, and Merge clears the
 * flag before calling GetSMC. The cases cover dropping a hue outlier or a far dark reading,
 * averaging and flagging few readings, texture merging, and two tight groups set too far apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace LorlaVik.Tests
{
    public class SMCCalculatorTests
    {
        private static readonly DateTime Measured = new DateTime(2026, 3, 1);

        private static SpectralCurve Curve(Func<int, double> reflectance)
        {
            return new SpectralCurve(Enumerable.Range(0, 31).Select(reflectance).ToArray(), IlluminantType.D65, ObserverType.TenDegrees);
        }

        private static SpectroMeasurement Reading(string serial, Func<int, double> at45, Func<int, double> at15 = null, TextureValue texture = null)
        {
            SpectralCurves curves = new SpectralCurves();
            curves.Add(Angle.ang45as45, Curve(at45));
            if (at15 != null)
            {
                curves.Add(Angle.ang45as15, Curve(at15));
            }
            if (texture == null)
            {
                return new SpectroMeasurement(SpectroType.MA5, serial, "job", Measured, Measured, curves);
            }
            TextureValues textures = new TextureValues();
            textures.Add(Angle.ang15as15, texture);
            return new SpectroMeasurement(SpectroType.MA5, serial, "job", Measured, Measured, curves, textures);
        }

        private static TextureValue Texture(double d)
        {
            // Every texture field moves with d, sparkle intensity ten times as fast, and the EXR
            // byte follows d too. That lets a merged texture be matched to its source reading.
            return new TextureValue(5 + d, 6 + d, 1 + d, 2 + d, 40 + 10 * d, 3 + d, 4 + d) { EXRData = new byte[] { (byte)(10 * d + 20) } };
        }

        private static List<SMCDeviceRangeTolerance> Tolerances(double spectral)
        {
            return new List<SMCDeviceRangeTolerance>
            {
                new SMCDeviceRangeTolerance(SpectralToleranceType.SPECTRAL, Angle.ang45as45, spectral),
                new SMCDeviceRangeTolerance(SpectralToleranceType.SPECTRAL, Angle.ang45as15, spectral),
                new SMCDeviceRangeTolerance(SpectralToleranceType.TEXTURE, Angle.ang15as15, 5),
            };
        }

        private static SpectroMeasurement Merge(List<SpectroMeasurement> readings, double spectralTolerance, out bool tryAgain)
        {
            tryAgain = false;
            return new SMCCalculator(readings, Tolerances(spectralTolerance)).GetSMC(ref tryAgain);
        }

        [Fact]
        public void MergesReadingsDroppingTheOneOffInHue()
        {
            double[] offsets = { 0, 0.002, -0.001, 0.001 };
            double[] textureSteps = { -2, -1, 0, 1 };
            List<SpectroMeasurement> readings = offsets.Select((o, r) => Reading("SN" + r, i => 0.6 - 0.015 * i + o, i => 0.5 - 0.01 * i + o, Texture(textureSteps[r] * 0.1))).ToList();
            // This reading rises where the other four fall, so it is the one off in hue.
            readings.Insert(3, Reading("SN-red", i => 0.15 + 0.015 * i, i => 0.2 + 0.01 * i, Texture(0.2)));
            readings[0].ManufacturerId = 7;
            readings[0].ModelId = 8;
            readings[0].Year = 2019;

            bool tryAgain;
            SpectroMeasurement merged = Merge(readings, 0.01, out tryAgain);

            Assert.False(tryAgain);
            // The offsets 0, 0.002, −0.001 and 0.001 average 0.0005, so the red reading is dropped
            // and the other four are averaged.
            Assert.Equal(0.6 + 0.0005, merged.Spectral[Angle.ang45as45].ReflectanceMeasured[0], 9);
            Assert.Equal(0.2 + 0.0005, merged.Spectral[Angle.ang45as15].ReflectanceMeasured[30], 9);
            // readings[2] carries Texture(0). The merge is expected to copy its values and EXR
            // bytes whole, not the mean of the kept steps, which would be d = −0.05.
            TextureValue typical = readings[2].Texture[Angle.ang15as15];
            TextureValue result = merged.Texture[Angle.ang15as15];
            Assert.Equal(new[] { typical.SimpleCoarseness, typical.BackgroundCoarseness, typical.DirectionalCoarseness, typical.SparkleArea, typical.SparkleIntensity, typical.SparkleGrade, typical.SparkleDensity },
                new[] { result.SimpleCoarseness, result.BackgroundCoarseness, result.DirectionalCoarseness, result.SparkleArea, result.SparkleIntensity, result.SparkleGrade, result.SparkleDensity });
            Assert.Equal(typical.EXRData, result.EXRData);
            // Identity comes from the first reading, including the three fields set only on it.
            Assert.Equal("SN0", merged.SpectroSerialNumber);
            Assert.Equal(SpectroType.MA5, merged.SpectroModel);
            Assert.Equal(new[] { 7, 8, 2019 }, new[] { merged.ManufacturerId, merged.ModelId, merged.Year });
        }

        [Fact]
        public void DarkReadingFarFromTheRestIsDroppedByTheGrubbsTest()
        {
            // The four values near 0.008 average 0.00815, so only 0.012 is dropped.
            List<SpectroMeasurement> readings = new[] { 0.008, 0.0081, 0.012, 0.0082, 0.0083 }.Select((v, r) => Reading("SN" + r, i => v)).ToList();

            bool tryAgain;
            SpectroMeasurement merged = Merge(readings, 0.01, out tryAgain);

            Assert.False(tryAgain);
            Assert.Equal(0.00815, merged.Spectral[Angle.ang45as45].ReflectanceMeasured[15], 9);
            // No reading has texture, so the merged Texture stays null.
            Assert.Null(merged.Texture);
        }

        [Fact]
        public void FewerThanThreeReadingsAreAveragedAndFlaggedWhenTheySpreadTooWide()
        {
            // With two readings the test expects the plain mean (0.008 + 0.03) / 2 = 0.019. Their
            // 0.022 spread is over 0.01, so the flag is set.
            List<SpectroMeasurement> readings = new[] { 0.008, 0.03 }.Select((v, r) => Reading("SN" + r, i => v)).ToList();

            bool tryAgain;
            SpectroMeasurement merged = Merge(readings, 0.01, out tryAgain);

            Assert.True(tryAgain);
            Assert.Equal(0.019, merged.Spectral[Angle.ang45as45].ReflectanceMeasured[0], 9);
        }

        [Fact]
        public void TwoReadingsWithTextureAreMerged()
        {
            // Texture(o * 10) gives d of 0 and 0.02. The expected spectral value 0.601 is the mean
            // of 0.6 and 0.602.
            List<SpectroMeasurement> readings = new[] { 0.0, 0.002 }.Select((o, r) => Reading("SN" + r, i => 0.6 - 0.015 * i + o, null, Texture(o * 10))).ToList();

            bool tryAgain;
            SpectroMeasurement merged = Merge(readings, 0.01, out tryAgain);

            Assert.False(tryAgain);
            Assert.Equal(0.601, merged.Spectral[Angle.ang45as45].ReflectanceMeasured[0], 9);
            Assert.Equal(readings[0].Texture[Angle.ang15as15].SparkleIntensity, merged.Texture[Angle.ang15as15].SparkleIntensity);

            // Sparkle intensity spreads past the texture tolerance while the other values match.
            readings[1] = Reading("SN1", i => 0.6 - 0.015 * i, null, new TextureValue(5, 6, 1, 2, 50, 3, 4));
            merged = Merge(readings, 0.01, out tryAgain);

            Assert.True(tryAgain);
            Assert.Equal(40, merged.Texture[Angle.ang15as15].SparkleIntensity);
        }

        [Fact]
        public void TwoTightGroupsWiderThanTheToleranceAreAveragedAndFlagged()
        {
            // Each group of three is tight, but the groups are 0.02 apart, wider than 0.01. The
            // expected result is the mean of all six, 0.31, with the flag set.
            List<SpectroMeasurement> readings = new[] { 0.30, 0.30, 0.30, 0.32, 0.32, 0.32 }.Select((v, r) => Reading("SN" + r, i => v + 0.01 * i)).ToList();

            bool tryAgain;
            SpectroMeasurement merged = Merge(readings, 0.01, out tryAgain);

            Assert.True(tryAgain);
            Assert.Equal(0.31, merged.Spectral[Angle.ang45as45].ReflectanceMeasured[0], 9);
        }
    }
}
