/*
 * Checks the colour code against fixed expected numbers. It covers Lab from flat and sloped
 * reflectance curves under different illuminants and observers, and conversions among Lab, XYZ and
 * LCh. It also covers the CIE2000, CIE1976, CMC and DIN 6175 differences, the text comparison,
 * metamerism, internal and Kubelka-Munk reflectance, and the angle-keyed curve and texture
 * containers. Two helpers build a flat 31-point curve and a D65, ten-degree Lab coordinate that
 * most tests share.
 */
using System;
using System.Linq;
using Xunit;

namespace LorlaVik.Tests
{
    public class ColorTests
    {
        /// <summary>
        /// Every curve here has 31 points; another length is expected to throw.
        /// </summary>
        private static double[] Flat(double reflectance)
        {
            return Enumerable.Repeat(reflectance, 31).ToArray();
        }

        private static ColorCoordinate Lab(double l, double a, double b)
        {
            return new ColorCoordinate(l, a, b, CoordinateType.LAB, IlluminantType.D65, ObserverType.TenDegrees);
        }

        [Fact]
        public void WhiteAndGreyCurvesGiveNeutralLab()
        {
            ColorCoordinate white = new SpectralCurve(Flat(1), IlluminantType.D65, ObserverType.TenDegrees).Coordinate;
            Assert.Equal(100, white.L, 6);
            Assert.Equal(0, white.A, 6);
            Assert.Equal(0, white.B, 6);
            // The grey curve is built under A at two degrees but read under F2. A flat 0.18 curve
            // stays neutral, and L is 116 × ∛0.18 − 16 ≈ 49.496.
            ColorCoordinate grey = new SpectralCurve(Flat(0.18), IlluminantType.A, ObserverType.TwoDegrees).Coordinates(IlluminantType.F2, ObserverType.TwoDegrees);
            Assert.Equal(49.496, grey.L, 3);
            Assert.Equal(0, grey.A, 6);
        }

        [Fact]
        public void SlopedCurveLabDependsOnIlluminantAndObserver()
        {
            // Reflectance rises from 0.2 by 0.02 a step to 0.8. Both a and b come out positive,
            // and a nearly doubles under illuminant A.
            SpectralCurve curve = new SpectralCurve(Enumerable.Range(0, 31).Select(i => 0.2 + 0.02 * i).ToArray(), IlluminantType.D65, ObserverType.TenDegrees);
            ColorCoordinate d65 = curve.Coordinates(IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(76.2013, d65.L, 4);
            Assert.Equal(6.3494, d65.A, 4);
            Assert.Equal(24.3434, d65.B, 4);
            ColorCoordinate a = curve.Coordinates(IlluminantType.A, ObserverType.TwoDegrees);
            Assert.Equal(78.7074, a.L, 4);
            Assert.Equal(11.2732, a.A, 4);
            Assert.Equal(25.9125, a.B, 4);
        }

        [Fact]
        public void ConvertsBetweenLabXyzAndLch()
        {
            ColorCoordinate lab = Lab(50, 20, -30);
            // Feeding a Lab colour's X, Y and Z back in must return the same Lab to nine places,
            // so the two conversions invert each other.
            ColorCoordinate back = new ColorCoordinate(lab.X, lab.Y, lab.Z, CoordinateType.XYZ, IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(50, back.L, 9);
            Assert.Equal(20, back.A, 9);
            Assert.Equal(-30, back.B, 9);

            // Chroma 10 at hue 90 lies on the b axis: a = 10 cos 90° = 0 and b = 10 sin 90° = 10.
            ColorCoordinate lch = new ColorCoordinate(50, 10, 90, CoordinateType.LCH, IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(0, lch.A, 9);
            Assert.Equal(10, lch.B, 9);
            // Hue of a 20, b −30 is atan2(−30, 20) ≈ −56.31°, brought into the 0–360 range as
            // 303.69.
            Assert.Equal(303.69, Lab(50, 20, -30).H, 2);
        }

        [Fact]
        public void ColourDifferences()
        {
            Assert.Equal(2.0425, Lab(50, 2.6772, -79.7751).GetCIE2000DeltaE(Lab(50, 0, -82.7485)), 4);
            // CIE1976 is the straight distance: √(3² + 4² + 0²) = 5.
            Assert.Equal(5, Lab(50, 0, 0).GetCIE1976DeltaE(Lab(53, 4, 0)), 9);
            // Both references have the same chroma and mirrored differences but opposite hues, so
            // 2.440 against 4.306 shows the hue-dependent weighting.
            Assert.Equal(2.440, Lab(50, -20, -30).GetCMCDeltaE(Lab(52, -22, -27)), 3);
            Assert.Equal(4.306, Lab(50, 20, 30).GetCMCDeltaE(Lab(52, 22, 27)), 3);
        }

        [Fact]
        public void Din6175ScoresLowAndHighChromaDifferently()
        {
            // Low chroma: dL over 0.15 * sqrt(L) + 31.5 / 45, da and db over 0.7.
            Assert.Equal(Math.Sqrt(Math.Pow(2 / (0.15 * Math.Sqrt(50) + 0.7), 2) + Math.Pow(1 / 0.7, 2)), Lab(50, 0, 0).GetDIN6175(Lab(52, 1, 0), 45), 9);
            // The Angle overload is expected to score exactly as the plain angle 45.
            Assert.Equal(Lab(50, 0, 0).GetDIN6175(Lab(52, 1, 0), 45), Lab(50, 0, 0).GetDIN6175(Lab(52, 1, 0), Angle.ang15as45), 9);
            // High chroma: a chroma difference of 1 over Max(0.7, 0.48 * sqrt(40) - 0.35 * sqrt(50) + 42 / 45).
            double sh = 0.48 * Math.Sqrt(40) - 0.35 * Math.Sqrt(50) + 42d / 45;
            // The angle is passed as −45 while the expected value uses 42/45, so only its size
            // counts. Here sh ≈ 1.494, above the 0.7 floor, giving about 0.669.
            Assert.Equal(1 / sh, Lab(50, 40, 0).GetDIN6175(Lab(50, 41, 0), -45), 9);
        }

        [Fact]
        public void Din6175RejectsZeroAndUnlistedAngles()
        {
            // Zero and angles outside the accepted set, such as ang45as20, throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Lab(50, 0, 0).GetDIN6175(Lab(52, 1, 0), 0));
            Assert.Throws<ArgumentException>(() => Lab(50, 0, 0).GetDIN6175(Lab(52, 1, 0), Angle.ang45as20));
        }

        [Fact]
        public void CompareStringNamesEachDirectionPastItsThreshold()
        {
            // An axis is named only past a threshold, which lies between 2 and 3 for L and between
            // 1.2 and 2 for a and b. Names appear in L, a, b order, joined by commas.
            Assert.Equal("Lighter, Redder, Bluer", Lab(50, 0, 0).GetCompareString(Lab(53, 2, -2)));
            Assert.Equal("Darker, Greener, Yellower", Lab(50, 0, 0).GetCompareString(Lab(47, -2, 2)));
            Assert.Equal("", Lab(50, 0, 0).GetCompareString(Lab(52, 1.2, -1.2)));
        }

        [Fact]
        public void MetamerismOfDifferentCurves()
        {
            SpectralCurve sloped = new SpectralCurve(Enumerable.Range(0, 31).Select(i => 0.2 + 0.02 * i).ToArray(), IlluminantType.D65, ObserverType.TenDegrees);
            SpectralCurve flat = new SpectralCurve(Flat(0.5), IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(5.7161, sloped.getMetamerism(flat, IlluminantType.D65, IlluminantType.A, ObserverType.TenDegrees), 4);
            // A curve compared with itself under any two illuminants has zero metamerism.
            Assert.Equal(0, sloped.getMetamerism(sloped, IlluminantType.D65, IlluminantType.A, ObserverType.TenDegrees), 9);
        }

        [Fact]
        public void InternalReflectanceAndKubelkaMunkGiveMeasuredReflectance()
        {
            // The true flag marks the values as internal. Internal 0.5 maps to about 0.3333
            // measured, and building from that measured value gives 0.5 back.
            SpectralCurve fromInternal = new SpectralCurve(Flat(0.5), IlluminantType.D65, ObserverType.TenDegrees, true);
            Assert.Equal(0.3333, fromInternal.ReflectanceMeasured[0], 4);
            SpectralCurve fromMeasured = new SpectralCurve(fromInternal.ReflectanceMeasured, IlluminantType.D65, ObserverType.TenDegrees);
            Assert.Equal(0.5, fromMeasured.ReflectanceInternal[30], 9);
            // A zero measured reflectance is expected to give an internal value of 0.00001, not
            // zero.
            Assert.Equal(0.00001, new SpectralCurve(Flat(0), IlluminantType.D65, ObserverType.TenDegrees).ReflectanceInternal[0]);
            SpectralCurve sphere = new SpectralCurve(Flat(0.5), IlluminantType.D65, ObserverType.TenDegrees, true, true);
            // The second flag changes the mapping, expected as 0.02 + 0.98 × 0.3333 ≈ 0.3467.
            Assert.Equal(0.02 + 0.98 * 0.25 / 0.75, sphere.ReflectanceMeasured[0], 9);

            // The two-array constructor takes K then S curves. K/S 0.5 gives 1 + 0.5 − √(0.25 + 1)
            // ≈ 0.3820, and K of zero gives full reflectance 1.
            SpectralCurve fromKS = new SpectralCurve(Flat(0.5), Flat(1));
            Assert.Equal(0.3820, fromKS.ReflectanceInternal[0], 4);
            Assert.Equal(1, new SpectralCurve(Flat(0), Flat(1)).ReflectanceInternal[0]);
        }

        [Fact]
        public void CurveOfWrongLengthThrows()
        {
            // Both constructors reject a 30-point array.
            Assert.ThrowsAny<Exception>(() => new SpectralCurve(new double[30], IlluminantType.D65, ObserverType.TenDegrees));
            Assert.ThrowsAny<Exception>(() => new SpectralCurve(Flat(0.5), new double[30]));
        }

        [Fact]
        public void SpectralCurvesDeriveTheMissingPartnerAngle()
        {
            SpectralCurves curves = new SpectralCurves();
            // Only 45/110 is added, so 45/45 stays absent. Reading 45/105 derives a curve from it
            // that keeps illuminant A and is then stored, which makes Count 2.
            curves.Add(Angle.ang45as110, new SpectralCurve(Flat(0.5), IlluminantType.A, ObserverType.TwoDegrees));
            Assert.Null(curves[Angle.ang45as45]);
            SpectralCurve derived = curves[Angle.ang45as105];
            Assert.Equal(0.4993535, derived.ReflectanceMeasured[0], 7);
            Assert.Equal(IlluminantType.A, derived.IllumninantType);
            Assert.Equal(2, curves.Count);

            SpectralCurves reverse = new SpectralCurves();
            reverse.Add(Angle.ang45as105, new SpectralCurve(Flat(0.5), IlluminantType.D65, ObserverType.TenDegrees));
            // The reverse direction works too: after only 105 is added, Contains already reports
            // the 110 partner.
            Assert.True(reverse.Contains((int)Angle.ang45as110));
            Assert.Equal(0.4890020, reverse[Angle.ang45as110].ReflectanceMeasured[30], 7);
        }

        [Fact]
        public void ContainersKeepAngleOrder()
        {
            SpectralCurves curves = new SpectralCurves();
            // Curves are kept in angle order, not insertion order, and the int indexer returns the
            // first in that order.
            curves.Add(Angle.ang15as80, new SpectralCurve(Flat(0.2), IlluminantType.D65, ObserverType.TenDegrees));
            curves.Add(Angle.ang45as15, new SpectralCurve(Flat(0.3), IlluminantType.D65, ObserverType.TenDegrees));
            Assert.Equal(new[] { Angle.ang45as15, Angle.ang15as80 }, curves.Keys);
            Assert.Equal(0.3, curves[0].ReflectanceMeasured[0]);

            // Texture values keep the same order. TextureDataByAngleID looks up by the int angle,
            // and a second value for an angle already held throws.
            TextureValues textures = new TextureValues();
            textures.Add(Angle.ang45as45, new TextureValue(1, 1, 1, 1, 1, 1, 1, 8));
            textures.Add(Angle.ang45as15, new TextureValue(2, 2, 2, 2, 2, 2, 2, 4));
            Assert.Equal(4, textures[0].TextureID);
            Assert.Equal(new[] { Angle.ang45as15, Angle.ang45as45 }, textures.Keys);
            Assert.Equal(8, textures.TextureDataByAngleID((int)Angle.ang45as45).TextureID);
            Assert.Throws<ArgumentException>(() => textures.Add(Angle.ang45as15, new TextureValue(3, 3, 3, 3, 3, 3, 3)));
        }
    }
}
