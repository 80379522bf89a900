/*
 * Wraps one measurement as a grid of numbers indexed by angle and value index: 31 spectral
 * reflectances or 7 texture values per angle, depending on the view chosen at construction. It
 * carries the IsIncluded flag that the calculator clears when it drops a reading. It also scores
 * its own values against a shared summation: GetOutlierCount counts cells beyond a critical
 * deviation score, and GetGValueAverage averages the scores for one angle. Hue and Lightness
 * always come from the spectral data, whichever view is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaVik
{
    public class SMCData
    {
        private SpectroMeasurement _reading;

        public SpectroMeasurement Reading
        {
            get { return _reading; }
        }
        
        public bool IsIncluded
        {
            get { return _isIncluded; }
            set { _isIncluded = value; }
        }

        public bool IsSpectral
        {
            get { return _isSpectral; }
        }

        public int ValueCount
        {
            get
            {
                // These counts set the second dimension of every summation array the calculator
                // builds.
                return (_isSpectral) ? 31 : 7;
            }
        }

        public double GetSMCValue(Angle angle, int itemIndex)
        {
            if (_isSpectral)
            {
                return _reading.Spectral[angle].ReflectanceMeasured[itemIndex];
            }
            else
            {
                TextureValue texture = _reading.Texture[angle];
                // Indexes 0 to 6 pick texture fields; any other index falls back to
                // DirectionalCoarseness instead of throwing.
                switch (itemIndex)
                {
                    case 0:
                        return texture.DirectionalCoarseness;
                    case 1:
                        return texture.SparkleArea;
                    case 2:
                        return texture.SparkleDensity;
                    case 3:
                        return texture.SparkleGrade;
                    case 4:
                        return texture.SparkleIntensity;
                    case 5:
                        return texture.SimpleCoarseness;
                    case 6:
                        return texture.BackgroundCoarseness;
                    default:
                        return texture.DirectionalCoarseness;
                }
            }
        }

        /// <summary>
        /// Builds a new list on every read, in the key order of the spectral or texture collection.
        /// </summary>
        public List<Angle> Angles
        {
            get
            {
                if (IsSpectral)
                {
                    return _reading.Spectral.Keys.ToList();
                }
                else
                {
                    return _reading.Texture.Keys.ToList();
                }
            }
        }

        private bool _isSpectral = true;
        
        private bool _isIncluded = true;

        /// <summary>
        /// Defaults to the spectral view; GetSMC passes false for its texture pass.
        /// </summary>
        public SMCData(SpectroMeasurement reading, bool isSpectral = true)
        {
            _reading = reading;            
            _isSpectral = isSpectral;
        }

        /// <summary>
        /// Counts cells whose distance from the median, in units of the median-based spread,
        /// exceeds criticalValue: value 0.52, median 0.50 and spread 0.01 score 2, which counts
        /// against 1.715. Cells with zero spread are skipped, and an excluded reading always
        /// returns 0.
        /// </summary>
        public int GetOutlierCount(double criticalValue, SortedList<Angle, SMCAngleItemData[]> summation)
        {
            int output = 0;
            for (int j = 0; j < ValueCount; j++)
            {
                for (int i = 0; i < Angles.Count; i++)
                {
                    Angle angle = Angles[i];
                    double med = summation[angle][j].Median;
                    double stdDev = summation[angle][j].StandardDeviation;
                    if (IsIncluded && stdDev > 0 && Math.Abs((GetSMCValue(angle, j) - med) / stdDev) > criticalValue)
                    {
                        output++;
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Cells with zero spread add nothing but still count in the divisor ValueCount, which
        /// lowers the average.
        /// </summary>
        public double GetGValueAverage(Angle angle, SortedList<Angle, SMCAngleItemData[]> summation)
        {
            
            double total = 0;
            for (int j = 0; j < ValueCount; j++)
            {
                double med = summation[angle][j].Median;
                double stdDev = summation[angle][j].StandardDeviation;
                if (IsIncluded && stdDev > 0)
                {
                    total += Math.Abs((GetSMCValue(angle, j) - med)) / stdDev;
                }
            }
            return total / ValueCount;
        }

        /// <summary>
        /// Taken from the D65, ten-degree coordinate at the first of the two listed angles that is
        /// present; 0 when neither is present.
        /// </summary>
        public double Hue
        {
            get
            {
                double r = 0;
                if (_reading.Spectral.Contains(Angle.ang45as45))
                {
                    r = _reading.Spectral[Angle.ang45as45].Coordinate.H;
                }
                else if (_reading.Spectral.Contains(Angle.ang45as0to360))
                {
                    r = _reading.Spectral[Angle.ang45as0to360].Coordinate.H;
                }
                return r;
            }
        }

        public double Lightness
        {
            get
            {
                double r = 0;
                if (_reading.Spectral.Contains(Angle.ang45as45))
                {
                    r = _reading.Spectral[Angle.ang45as45].Coordinate.L;
                }
                else if (_reading.Spectral.Contains(Angle.ang45as0to360))
                {
                    r = _reading.Spectral[Angle.ang45as0to360].Coordinate.L;
                }
                return r;
            }
        }

    }
}
