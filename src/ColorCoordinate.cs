/*
 * Holds one color as XYZ, L*a*b* or LCh values and works out the other forms only when they are
 * read, caching each result in its field. The constructor fills three fields according to
 * CoordinateType. Each property getter computes its value from the others the first time it is
 * read, so one read can chain through several getters. For example, X on an LCh color reads L,
 * then A, which reads C and H. The reference white from IdealWhite, chosen by illuminant and
 * observer, scales every step that involves X, Y or Z. The difference methods treat this instance
 * as the reference and the argument as the sample, build on GetDeltaL/A/B/C/H, and sit beside
 * conversions to a WPF Color and to a short text description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace LorlaVik
{
    public class ColorCoordinate
    {
        #region Members
        /// <summary>
        /// double.MinValue is the "not yet known" marker that every getter tests, so a stored
        /// component that really equals double.MinValue would be recomputed on each read.
        /// </summary>
        private double _x = double.MinValue;
        private double _y = double.MinValue;
        private double _z = double.MinValue;
        private double _l = double.MinValue;
        private double _a = double.MinValue;
        private double _b = double.MinValue;
        private double _c = double.MinValue;
        private double _h = double.MinValue;

        /// <summary>
        /// These select the white point passed to IdealWhite.getIdealWhiteXYZWeighting, so they
        /// matter only where X, Y or Z enter a calculation.
        /// </summary>
        private IlluminantType _illum;
        private ObserverType _observer;
        #endregion

        #region Properties
        public double X
        {
            get
            {
                if (_x == double.MinValue)
                {                    
                    // Inverts the a* relation: f = a/500 + (L+16)/116 is cubed when the cube is
                    // above 0.008856, otherwise the linear branch is used; the result is then
                    // scaled by the white's X. With L=100 and a=0, f=1 and X equals the white's X
                    // weighting.
                    _x = Math.Pow(A / 500 + (L + 16) / 116, 3) > 0.008856d ? Math.Pow(A / 500 + (L + 16) / 116, 3) : (116d * (A / 500 + (L + 16) / 116) - 16d) / 903.3d;

                    _x *= IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).XWeighting;
                }

                return _x;
            }
        }
        public double Y
        {
            get
            {
                if (_y == double.MinValue)
                {
                    // L=50 takes the cube branch: (66/116)^3 = 0.1842, which is then multiplied by
                    // the white's Y weighting.
                    _y = L > 7.9996247999999985d ? Math.Pow((L + 16) / 116, 3) : L / 903.3d;

                    _y *= IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).YWeighting;
                }
                return _y;
            }
        }
        public double Z
        {
            get
            {
                if (_z == double.MinValue)
                {
                    _z = Math.Pow((L + 16) / 116 - B / 200, 3) > 0.008856d ? Math.Pow((L + 16) / 116 - B / 200, 3) : (116d * ((L + 16) / 116 - B / 200) - 16d) / 903.3d;

                    _z *= IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).ZWeighting;
                }

                return _z;
            }
        }
        public double L
        {
            get
            {
                if (_l == double.MinValue)
                {
                    // Only reached when the color was built from XYZ, because the LAB and LCH
                    // cases set _l in the constructor. Y/Yn = 0.1842 gives a cube root of 0.569
                    // and L = 116*0.569 - 16 = 50, which reverses the Y example.
                    double yr = Y / IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).YWeighting;
                    double k = yr > 0.008856d ? Math.Pow(yr, (double)1 / 3) : 7.787d * yr + (double)16 / 116;

                    _l = 116d * k - 16;
                }

                return _l;
            }
        }
        public double A
        {
            get
            {
                if (_a == double.MinValue)
                {
                    // All three XYZ fields being set means the XYZ path is available. Otherwise a
                    // comes from the polar C and H, which is the case for an LCh color.
                    if (_z != double.MinValue && _x != double.MinValue && _y != double.MinValue)
                    {
                        double xr = X / IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).XWeighting;
                        double yr = Y / IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).YWeighting;

                        double fx = xr > 0.008856d ? Math.Pow(xr, (double)1 / 3) : 7.787d * xr + (double)16 / 116;
                        double fy = yr > 0.008856d ? Math.Pow(yr, (double)1 / 3) : 7.787d * yr + (double)16 / 116;

                        _a = 500d * (fx - fy);
                    }
                    else
                    {
                        // Polar to Cartesian with H in degrees: C=10 and H=90 give a of about 0
                        // and, in B, b=10.
                        _a = C * Math.Cos(H * (Math.PI / 180));
                    }
                }
                return _a;
            }
        }
        public double B
        {
            get
            {
                if (_b == double.MinValue)
                {
                    if (_z != double.MinValue && _x != double.MinValue && _y != double.MinValue)
                    {
                        double yr = Y / IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).YWeighting;
                        double zr = Z / IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer).ZWeighting;

                        double fy = yr > 0.008856d ? Math.Pow(yr, (double)1 / 3) : 7.787d * yr + (double)16 / 116;
                        double fz = zr > 0.008856d ? Math.Pow(zr, (double)1 / 3) : 7.787d * zr + (double)16 / 116;

                        _b = 200d * (fy - fz);
                    }
                    else
                    {
                        _b = C * Math.Sin(H * (Math.PI / 180));
                    }
                }
                return _b;
            }
        }
        public double C
        {
            get
            {
                if (_c == double.MinValue)
                {
                    // a=3 and b=4 give C=5.
                    _c = Math.Sqrt(Math.Pow(A, 2) + Math.Pow(B, 2));
                }
                return _c;
            }
        }
        public double H
        {
            get
            {
                if (_h == double.MinValue)
                {
                    // Atan2 returns -180..180 degrees, and negatives are shifted by 360, so a=0
                    // and b=-5 give -90, stored as 270. A neutral color (a=b=0) gets hue 0.
                    _h = Math.Atan2(B, A) * (180 / Math.PI);

                    if (_h < 0)
                    {
                        _h += 360;
                    }
                }
                return _h;
            }
        }
        #endregion

        #region Constructor
        public ColorCoordinate(double XorL, double YorAorC, double ZorBorH, CoordinateType type, IlluminantType Illuminant, ObserverType ObserverType)
        {
            // Only the three components of the chosen form are stored here; everything else is
            // derived lazily by the getters.
            switch (type)
            {
                case CoordinateType.XYZ:
                    _x = XorL;
                    _y = YorAorC;
                    _z = ZorBorH;
                    break;
                case CoordinateType.LAB:
                    _l = XorL;
                    _a = YorAorC;
                    _b = ZorBorH;
                    break;
                case CoordinateType.LCH:
                    _l = XorL;
                    _c = YorAorC;
                    _h = ZorBorH;
                    break;
                default:
                    // An unknown type throws before the illuminant and observer are stored.
                    throw new Exception("Type is not correct, cannot create ColorCoordinate object.");
            }

            _illum = Illuminant;
            _observer = ObserverType;
        }
        #endregion

        #region Public Methods
        public double GetCIE1976DeltaE(ColorCoordinate Sample)
        {
            // Straight Euclidean distance over the L, a and b differences: 1, 2 and 2 give 3.
            return Math.Sqrt(Math.Pow(GetDeltaL(Sample), 2) + Math.Pow(GetDeltaA(Sample), 2) + Math.Pow(GetDeltaB(Sample), 2));
        }

        public double GetCMCDeltaE(ColorCoordinate Sample)
        {
            // The lightness weight is fixed at 0.511 below L=16. At L=50 it is
            // 0.040975*50/(1+0.8825), about 1.088.
            double sl = L < 16d ? 0.511d : (0.040975d * L) / (1 + 0.01765d * L);
            double sc = 0.0638d * C / (1 + 0.0131d * C) + 0.638d;
            // The hue factor t uses a different cosine term when the reference hue is strictly
            // between 164 and 345 degrees.
            double t = H > 164 && H < 345 ? 0.56d + Math.Abs(0.2d * Math.Cos((H + 168) * (Math.PI / 180))) : 0.36d + Math.Abs(0.4d * Math.Cos((H + 35) * (Math.PI / 180)));
            // f is 0 for a gray (C=0), which makes sh equal sc, and it tends to 1 as chroma grows,
            // so t then controls sh fully.
            double f = Math.Pow(Math.Pow(C, 4) / (Math.Pow(C, 4) + 1900), 0.5d);
            double sh = sc * (t * f + 1 - f);

            // The lightness term is divided by 2*sl and chroma by 1*sc. This fixes the lightness
            // to chroma weighting at 2:1.
            double a = Math.Pow(GetDeltaL(Sample) / (2 * sl), 2);
            double b = Math.Pow(GetDeltaC(Sample) / (1 * sc), 2);
            double c = Math.Pow(GetDeltaH(Sample) / (sh), 2);

            return Math.Sqrt(a + b + c);
        }

        public double GetCIE2000DeltaE(ColorCoordinate Sample)
        {
            double kl = 1d;
            double kc = 1d;
            double kh = 1d;

            double deltaLPrime = GetDeltaL(Sample);
            double cBar = (C + Sample.C) / 2;
            double lBar = (L + Sample.L) / 2;


            // g is 0.5 when the mean chroma is 0 and shrinks toward 0 as it grows, so the a*
            // stretch on the next lines mostly affects near-neutral colors.
            double g = 0.5d * (1d - Math.Sqrt(Math.Pow(cBar, 7) / (Math.Pow(cBar, 7) + Math.Pow(25d, 7))));

            // The stretched copies are built as LAB, so their C, H and hue difference come only
            // from L, a and b. The illuminant given here does not enter those values.
            ColorCoordinate referencePrime = new ColorCoordinate(L, A * (1 + g), B, CoordinateType.LAB, IlluminantType.D65, ObserverType.TenDegrees);
            ColorCoordinate samplePrime = new ColorCoordinate(Sample.L, Sample.A * (1 + g), Sample.B, CoordinateType.LAB, IlluminantType.D65, ObserverType.TenDegrees);

            double deltaCPrime = referencePrime.GetDeltaC(samplePrime);
            // Hues more than 180 apart are averaged around the circle: 350 and 10 give
            // (350+10+360)/2 = 360 rather than 180.
            double hBarPrime = Math.Abs(referencePrime.H - samplePrime.H) > 180d ? (referencePrime.H + samplePrime.H + 360d) / 2d : (referencePrime.H + samplePrime.H) / 2d;
            double cBarPrime = (referencePrime.C + samplePrime.C) / 2d;

            double deltaHPrime;

            // If either stretched color has no chroma, its hue is meaningless, so the hue
            // difference is forced to 0.
            if ((referencePrime.A == 0 && referencePrime.C == 0 && referencePrime.B == 0) || (samplePrime.A == 0 && samplePrime.C == 0 && samplePrime.B == 0))
            {
                deltaHPrime = 0d;
            }
            else
            {
                deltaHPrime = referencePrime.GetDeltaH(samplePrime);
            }

            // sl is 1 when the mean lightness is 50 and grows the further lightness moves from 50.
            double sl = 1 + ((0.015d * Math.Pow((lBar - 50d), 2)) / Math.Sqrt(20d + Math.Pow(lBar - 50d, 2)));
            double sc = 1 + 0.045d * cBarPrime;
            double t = 1 - 0.17d * Math.Cos((hBarPrime - 30) * (Math.PI / 180)) + 0.24d *
                Math.Cos(2 * hBarPrime * (Math.PI / 180)) + 0.32d *
                Math.Cos(((3 * hBarPrime) + 6) * (Math.PI / 180)) - 0.20d *
                Math.Cos(((4 * hBarPrime) - 63) * (Math.PI / 180));
            double sh = 1 + 0.015d * cBarPrime * t;
            double rc = 2d * Math.Sqrt(Math.Pow(cBarPrime, 7) / (Math.Pow(cBarPrime, 7) + Math.Pow(25d, 7)));
            double th = 30d * Math.Exp(-1d * Math.Pow(((hBarPrime - 275d) / 25d), 2d));
            // The rotation term couples chroma and hue differences. It is non-zero only near a
            // mean hue of 275, where th peaks at 30, and it is scaled by rc, which rises with
            // chroma.
            double rt = -1 * Math.Sin((2d * th * Math.PI) / (180)) * rc;

            return Math.Sqrt(Math.Pow(deltaLPrime / (kl * sl), 2) + Math.Pow(deltaCPrime / (kc * sc), 2) + Math.Pow(deltaHPrime / (kh * sh), 2) + (rt * ((deltaCPrime * deltaHPrime) / (kc * sc * kh * sh))));
        }

        public double GetDIN6175(ColorCoordinate sample, Angle angle, double gl = 1, double ga = 1, double gb = 1, double gc = 1, double gh = 1)
        {
            // Angle members are turned into an integer through AngleLookup, and a member missing
            // from the table throws ArgumentException.
            if (!AngleLookup.ContainsKey(angle))
            {
                throw new ArgumentException("Angle could not be converted to an integer.", "angle");
            }

            return GetDIN6175(sample, AngleLookup[angle], gl, ga, gb, gc, gh);
        }

        public double GetDIN6175(ColorCoordinate sample, int angle, double gl = 1, double ga = 1, double gb = 1, double gc = 1, double gh = 1)
        {
            // 0 would divide by zero below, and a negative angle is used by its magnitude.
            if (angle == 0)
            {
                throw new ArgumentException("Angle cannot be 0");
            }

            if (angle < 0)
            {
                angle = Math.Abs(angle);
            }

            // L=64 at angle 45 gives sl = 0.15*8 + 31.5/45 = 1.9.
            double sl = 0.15d * Math.Sqrt(L) + (31.5d / angle);

            // Low chroma (below 10, or below 18 with L above 27) uses the a/b form, where hue is
            // unstable. All other colors use the chroma/hue form.
            if (C < 10 || (C < 18 && L > 27))
            {
                return GetDIN6175ab(sample, sl, gl, ga, gb);
            }
            else
            {
                return GetDIN6175ch(sample, sl, angle, gl, gc, gh);
            }
        }


        /// <summary>
        /// Each delta is sample minus reference, so a positive lightness delta means the sample is
        /// lighter.
        /// </summary>
        public double GetDeltaL(ColorCoordinate Sample)
        {
            return Sample.L - L;
        }

        public double GetDeltaA(ColorCoordinate Sample)
        {
            return Sample.A - A;
        }

        public double GetDeltaB(ColorCoordinate Sample)
        {
            return Sample.B - B;
        }

        public double GetDeltaC(ColorCoordinate Sample)
        {
            return Sample.C - C;
        }

        public double GetDeltaH(ColorCoordinate Sample)
        {
            // Signed hue difference from Cartesian values. a1=10, b1=0 against a2=0, b2=10 gives x
            // = sqrt(0.5*100) = 7.07 and (10*10 - 0)/7.07 = 14.14.
            double x = Math.Sqrt(0.5d * (C * Sample.C + A * Sample.A + B * Sample.B));

            // x is 0 when either chroma is 0 or the two hues are exactly opposite, and then 0 is
            // returned instead of dividing by zero.
            if (x == 0)
            {
                return 0;
            }

            return (A * Sample.B - Sample.A * B) / x;
        }

        public Color GetRGBColor()
        {
            // A fixed 3x3 matrix from XYZ to linear RGB, applied after the XYZ values are moved to
            // the D65/10-degree white below.
            double[,] m = new double[,] { { 3.240479d, -1.53715d, -0.498535d }, { -0.969256d, 1.875992d, 0.041556d }, { 0.055648d, -0.204043d, 1.057311d } };

            // Dividing by 100 means that a channel reaching 1 after the matrix and gamma step maps
            // to 255.
            double x = X / 100;
            double y = Y / 100;
            double z = Z / 100;

            XYZWeighting destWeighting = IdealWhite.getIdealWhiteXYZWeighting(_illum, _observer);
            XYZWeighting refWeighting = IdealWhite.getIdealWhiteXYZWeighting(IlluminantType.D65, ObserverType.TenDegrees);

            // Each axis is scaled by the ratio of the D65/10-degree white to this color's own
            // white. When the two whites are the same, every ratio is 1.
            x *= refWeighting.XWeighting / destWeighting.XWeighting;
            y *= refWeighting.YWeighting / destWeighting.YWeighting;
            z *= refWeighting.ZWeighting / destWeighting.ZWeighting;

            double ColorR1 = m[0, 0] * x + m[0, 1] * y + m[0, 2] * z;
            double ColorG1 = m[1, 0] * x + m[1, 1] * y + m[1, 2] * z;
            double ColorB1 = m[2, 0] * x + m[2, 1] * y + m[2, 2] * z;

            // Rounding happens before clamping, so out-of-range results clamp to the byte range: a
            // channel of 1.1 gives 281, which becomes 255, and negatives become 0.
            int ColorR2 = (int)Math.Round(GammaTransform(ColorR1) * 255d);
            int ColorG2 = (int)Math.Round(GammaTransform(ColorG1) * 255d);
            int ColorB2 = (int)Math.Round(GammaTransform(ColorB1) * 255d);

            if (ColorR2 > 255)
            {
                ColorR2 = 255;
            }

            if (ColorG2 > 255)
            {
                ColorG2 = 255;
            }

            if (ColorB2 > 255)
            {
                ColorB2 = 255;
            }

            if (ColorR2 < 0)
            {
                ColorR2 = 0;
            }

            if (ColorG2 < 0)
            {
                ColorG2 = 0;
            }

            if (ColorB2 < 0)
            {
                ColorB2 = 0;
            }

            // Alpha is always fully opaque.
            return Color.FromArgb(255, (byte)ColorR2, (byte)ColorG2, (byte)ColorB2);
        }

        public string GetCompareString(ColorCoordinate Sample)
        {
            // Deltas are sample minus reference, the same as in GetDeltaL/A/B.
            double deltaL = Sample.L - L;
            double deltaA = Sample.A - A;
            double deltaB = Sample.B - B;

            List<ComparedToTarget> colors = new List<ComparedToTarget>();

            // Lightness needs a change of more than 2, and a and b need more than 1.2. Each axis
            // adds at most one word, so the list holds zero to three entries.
            if (deltaL > 2)
            {
                colors.Add(ComparedToTarget.Lighter);
            }

            if (deltaL < -2)
            {
                colors.Add(ComparedToTarget.Darker);
            }

            if (deltaA > 1.2)
            {
                colors.Add(ComparedToTarget.Redder);
            }

            if (deltaA < -1.2)
            {
                colors.Add(ComparedToTarget.Greener);
            }

            if (deltaB > 1.2)
            {
                colors.Add(ComparedToTarget.Yellower);
            }

            if (deltaB < -1.2)
            {
                colors.Add(ComparedToTarget.Bluer);
            }

            // Names are joined with ", ": deltas of 3, -1.5 and 0.5 give "Lighter, Greener". If
            // nothing crosses a threshold, the result is the empty string.
            string result = "";
            for (int i = 0; i < colors.Count; i++)
            {
                result += colors[i].ToString();
                if (i != colors.Count - 1)
                {
                    result += ", ";
                }
            }
            return result;
        }
        #endregion

        #region Private Methods
        private double GammaTransform(double c)
        {
            double z;

            // Inputs below the cutoff, negatives included, take the linear branch, so Math.Pow
            // never gets a negative base.
            if (c < 0.0031308d)
            {
                z = c * 12.92d;
            }
            else
            {
                z = 1.055d * Math.Pow(c, 1 / 2.4d) - 0.055d;
            }

            return z;
        }

        private double GetDIN6175ab(ColorCoordinate sample, double sl, double gl = 1, double ga = 1, double gb = 1)
        {
            // Lightness uses the angle-based sl, while a and b share a fixed divisor of 0.7. Each
            // term is further divided by its caller-supplied weight.
            double l = GetDeltaL(sample) / (gl * sl);
            double a = GetDeltaA(sample) / (ga * 0.7);
            double b = GetDeltaB(sample) / (gb * 0.7);

            return Math.Sqrt(Math.Pow(l, 2) + Math.Pow(a, 2) + Math.Pow(b, 2));
        }

        private double GetDIN6175ch(ColorCoordinate sample, double sl, int angle, double gl = 1, double gc = 1, double gh = 1)
        {
            // Both divisors are floored at 0.7. With C=25, L=49 and angle 45, the chroma divisor
            // is 2.4 - 2.45 + 0.933 = 0.883, while the hue divisor works out to 0.467 and is
            // raised to 0.7.
            double sh = Math.Max(0.7, 0.48 * Math.Sqrt(C) - 0.35 * Math.Sqrt(L) + 42d / angle);
            double sf = Math.Max(0.7, 0.7 + 0.14 * Math.Sqrt(C) - 0.2 * Math.Sqrt(L) + 21d / angle);

            double l = GetDeltaL(sample) / (gl * sl);
            double c = GetDeltaC(sample) / (gc * sh);
            double h = GetDeltaH(sample) / (gh * sf);

            return Math.Sqrt(Math.Pow(l, 2) + Math.Pow(c, 2) + Math.Pow(h, 2));
        }
        #endregion

        #region Lookups
        private static Dictionary<Angle, int> _angleLookup;
        /// <summary>
        /// Built on first use without locking and published only once filled, so concurrent first
        /// calls may each build it but never read a partly filled table.
        /// </summary>
        private static Dictionary<Angle, int> AngleLookup
        {
            get
            {
                if (_angleLookup == null)
                {
                    Dictionary<Angle, int> lookup = new Dictionary<Angle, int>();

                    // Several members map to the same integer, and negative angles in member names
                    // are stored as positive values.
                    lookup.Add(Angle.ang15asNeg15, 15);
                    lookup.Add(Angle.ang15asNeg45, 45);
                    lookup.Add(Angle.ang15as15, 15);
                    lookup.Add(Angle.ang15as45, 45);
                    lookup.Add(Angle.ang15as80, 80);
                    lookup.Add(Angle.ang45as15, 15);
                    lookup.Add(Angle.ang45as25, 25);
                    lookup.Add(Angle.ang45as45, 45);
                    lookup.Add(Angle.ang45as75, 75);
                    lookup.Add(Angle.ang45as105, 105);
                    lookup.Add(Angle.ang45as110, 110);
                    lookup.Add(Angle.ang45asNeg15, 15);
                    _angleLookup = lookup;
                }

                return _angleLookup;
            }
        }
        #endregion
    }
}
