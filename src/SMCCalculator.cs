/*
 * Combines several readings of one sample into a single measurement by dropping readings that
 * stand out and averaging or picking from the rest. GetSMC wraps each measurement in an SMCData,
 * first as spectral values and then again as texture values, and runs the same culling chain on
 * each view. SetValues rebuilds the shared _summation statistics (median, median-based spread,
 * range, mean and a value-sorted index per angle and value index) and must run after any reading's
 * IsIncluded flag changes. The chain passes through hue culling, an outlier count against a
 * critical value, a range check against tolerances and a gap-based cull, each step excluding at
 * most one reading before going round again, and ends in GetAverageSpectral. tryAgain is reset
 * only at the start of GetSMC and afterwards can only be raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorlaVik
{
    /// <summary>
    /// PerformGrubbsTest and CullBasedOnRange are public, but they read _data and _summation, which
    /// only GetSMC fills, so calling them before GetSMC fails on _data[0].
    /// </summary>
    public class SMCCalculator
    {
        /// <summary>
        /// Smallest gap between neighbouring sorted values that CullBasedOnRange treats as a
        /// reading standing apart; a gap must be strictly larger to count.
        /// </summary>
        private double cullAmt = .0002;
        /// <summary>
        /// One wrapper per measurement, in the same order as _measurements; the reading indexes
        /// stored in SMCAngleItemData.SortedValues point into this list.
        /// </summary>
        private List<SMCData> _data = new List<SMCData>();
        private List<SpectroMeasurement> _measurements= new List<SpectroMeasurement>();
        /// <summary>
        /// Per angle, one SMCAngleItemData per value index, computed from included readings only
        /// and replaced as a whole by SetValues.
        /// </summary>
        private SortedList<Angle, SMCAngleItemData[]> _summation;
        /// <summary>
        /// Range limits per tolerance type and angle; every angle in _summation needs an entry for
        /// the current view's type.
        /// </summary>
        private List<SMCDeviceRangeTolerance> _tolerances;

        /// <summary>
        /// Keeps references to the caller's lists; nothing is computed until GetSMC runs.
        /// </summary>
        public SMCCalculator(List<SpectroMeasurement> measurements, List<SMCDeviceRangeTolerance> tolerances)
        {
            _measurements = measurements;
            _tolerances = tolerances;
        }

        /// <summary>
        /// Mean over included readings; with none included this is 0.0 divided by 0 and yields NaN
        /// rather than throwing.
        /// </summary>
        private double GetAverageReflectance(Angle angle, int itemIndex)
        {
            double avg = 0;
            for (int r = 0; r < _data.Count; r++)
            {
                if (_data[r].IsIncluded)
                {
                    avg += _data[r].GetSMCValue(angle, itemIndex);
                }
            }

            return avg / IncludedCount;
        }

        /// <summary>
        /// Recounted on every read, so it always matches the current IsIncluded flags but costs a
        /// pass over _data each time it is used.
        /// </summary>
        private int IncludedCount
        {
            get
            {
                int cnt = 0;
                for (int n = 0; n < _data.Count; n++)
                    if (_data[n].IsIncluded)
                        cnt++;
                return cnt;
            }
        }
        /// <summary>
        /// Filled lazily on first use and kept for the life of the instance; looked up by the
        /// included count minus two.
        /// </summary>
        private Dictionary<int, double> _criticalValueSpectral;
        private Dictionary<int, double> _criticalValueTexture;
        /// <summary>
        /// Threshold that GetOutlierCount compares each cell's deviation score against. The table
        /// value G is chosen by view and by n minus two, then scaled: for 5 spectral readings G =
        /// 5.841, G² ≈ 34.117, so the result is 4/√5 × √(34.117 / 37.117) ≈ 1.789 × 0.959 ≈ 1.715.
        /// </summary>
        private double CriticalValue
        {
            get
            {
                double G;

                int n = IncludedCount;
                // Below three readings n is forced to 3 so the lookup still finds key 1. The tables
                // only hold keys 1 to 9, so more than 11 included readings throws
                // KeyNotFoundException.
                if (n < 3)
                    n = 3;

                // The table is chosen from the first reading's view; in GetSMC every wrapper in
                // _data shares one view.
                if (_data[0].IsSpectral)
                {
                    if (_criticalValueSpectral == null)
                    {
                        _criticalValueSpectral = new Dictionary<int, double>();
                        _criticalValueSpectral.Add(1, 63.657);
                        _criticalValueSpectral.Add(2, 9.925);
                        _criticalValueSpectral.Add(3, 5.841);
                        _criticalValueSpectral.Add(4, 4.604);
                        _criticalValueSpectral.Add(5, 4.032);
                        _criticalValueSpectral.Add(6, 3.707);
                        _criticalValueSpectral.Add(7, 3.499);
                        _criticalValueSpectral.Add(8, 3.355);
                        _criticalValueSpectral.Add(9, 3.25);
                    }
                    G = _criticalValueSpectral[n-2];
                }
                else
                {
                    if (_criticalValueTexture == null)
                    {
                        _criticalValueTexture = new Dictionary<int, double>();
                        _criticalValueTexture.Add(1, 318.3);
                        _criticalValueTexture.Add(2, 22.33);
                        _criticalValueTexture.Add(3, 10.21);
                        _criticalValueTexture.Add(4, 7.173);
                        _criticalValueTexture.Add(5, 5.893);
                        _criticalValueTexture.Add(6, 5.208);
                        _criticalValueTexture.Add(7, 4.785);
                        _criticalValueTexture.Add(8, 4.501);
                        _criticalValueTexture.Add(9, 4.297);
                    }
                    G = _criticalValueTexture[n - 2];
                }
                return ((n - 1) / Math.Sqrt(n)) * Math.Sqrt(Math.Pow(G, 2) / (n - 2 + Math.Pow(G, 2)));
            }
        }

        /// <summary>
        /// Sorts a fresh list of included values, so _data keeps its order. For an even count the
        /// two middle values are averaged: 1, 3, 4, 8 gives (3 + 4) / 2 = 3.5. With no included
        /// reading the even branch indexes -1 and throws ArgumentOutOfRangeException.
        /// </summary>
        private double GetMedianReflectance(Angle angle, int itemIndex)
        {
            List<double> values = new List<double>();
            
            for (int r = 0; r < _data.Count; r++)
            {
                if (_data[r].IsIncluded)
                {
                    values.Add(_data[r].GetSMCValue(angle, itemIndex));
                }
            }
            values.Sort();
            double retVal;
            if (values.Count % 2 == 0)
            {
                retVal = (values[(values.Count / 2) - 1] + values[values.Count / 2]) / 2;
            }
            else
            {
                retVal = values[values.Count / 2];
            }
            return retVal;
        }

        /// <summary>
        /// Root mean square deviation from the median rather than the mean, divided by the included
        /// count with no minus one: values 1, 2, 6 have median 2, squares 1 + 0 + 16 = 17, giving
        /// √(17/3) ≈ 2.38. GetOutlierCount and GetGValueAverage divide by this and skip any cell
        /// where it is zero.
        /// </summary>
        private double GetStandardDeviation(Angle angle, int itemIndex)
        {
            double sumOfSquares = 0;
            double median = GetMedianReflectance(angle,  itemIndex);

            for (int r = 0; r < _data.Count; r++)
            {
                if (_data[r].IsIncluded)
                {
                    sumOfSquares += Math.Pow(_data[r].GetSMCValue(angle, itemIndex) - median, 2);
                }
            }
            return Math.Sqrt(sumOfSquares / IncludedCount);
        }


        /// <summary>
        /// Spread between the largest and smallest included value; BypassGrubbsTest and
        /// CalculateSMC compare it with the angle's tolerance.
        /// </summary>
        private double GetRange(Angle angle, int itemIndex)
        {
            double max = double.MinValue, min = double.MaxValue;
            for (int r = 0; r < _data.Count; r++)
            {
                if (_data[r].IsIncluded)
                {
                    if (_data[r].GetSMCValue(angle, itemIndex) > max)
                    {
                        max = _data[r].GetSMCValue(angle, itemIndex);
                    }
                    if (_data[r].GetSMCValue(angle, itemIndex) < min)
                    {
                        min = _data[r].GetSMCValue(angle, itemIndex);
                    }
                }
            }
            return max - min;
        }

        /// <summary>
        /// Rebuilds _summation from scratch over the first reading's angles and value count. It has
        /// to run after any IsIncluded change, because every later step reads these cached
        /// statistics rather than _data.
        /// </summary>
        private void SetValues()
        {
            
            _summation = new SortedList<Angle, SMCAngleItemData[]>();
            // With no readings _summation stays empty.
            if (_data.Count > 0)
            {
                for (int i = 0; i < _data[0].Angles.Count; i++)
                {
                    SMCAngleItemData[] itemData = new SMCAngleItemData[_data[0].ValueCount];
                    for (int j = 0; j < _data[0].ValueCount; j++)
                    {
                        SMCAngleItemData itemDatum = new SMCAngleItemData();
                        
                        itemDatum.StandardDeviation = GetStandardDeviation(_data[0].Angles[i], j);
                        itemDatum.Median = GetMedianReflectance(_data[0].Angles[i], j);
                        itemDatum.Range = GetRange(_data[0].Angles[i], j);
                        itemDatum.Average = GetAverageReflectance(_data[0].Angles[i], j);
                        // Keys are values and entries are indexes into _data, so the list holds
                        // one entry per included reading and Keys[0] is the smallest included
                        // value.
                        for (int r = 0; r < _data.Count; r++)
                        {
                            if (_data[r].IsIncluded)
                            {
                                // The value is read through each reading's own angle list at
                                // position i while the statistics use the first reading's list, so
                                // all readings must list their angles in the same order.
                                if (itemDatum.SortedValues.Keys.Contains(_data[r].GetSMCValue(_data[r].Angles[i], j)))
                                {
                                    // SortedList rejects duplicate keys, so an equal value is
                                    // nudged up in steps of 1e-13 until free: two readings at 0.5
                                    // are stored as 0.5 and 0.5 + 1e-13, keeping both.
                                    double val = _data[r].GetSMCValue(_data[r].Angles[i], j) + 0.0000000000001;
                                    while (itemDatum.SortedValues.Keys.Contains(val))
                                    {
                                        val += 0.0000000000001;
                                    }
                                    itemDatum.SortedValues.Add(val, r);
                                }
                                else
                                {
                                    itemDatum.SortedValues.Add(_data[r].GetSMCValue(_data[r].Angles[i], j), r);
                                }
                            }
                        }
                        itemData[j] = itemDatum;
                    }

                    _summation.Add(_data[0].Angles[i], itemData);
                }
            }
        }


        /// <summary>
        /// Scores each reading by how many of its cells deviate from the median by more than
        /// CriticalValue spreads and takes the highest, keeping the earliest on ties. Excluded
        /// readings score zero, so when the candidate is dropped it is always a reading that was
        /// still included.
        /// </summary>
        public object PerformGrubbsTest(ref bool tryAgain)
        {
            int count = 0;
            SMCData furthestData = _data[0];
            for (int i = 0; i < _data.Count; i++)
            {
                int outlierCount = _data[i].GetOutlierCount(CriticalValue, _summation);
                if (outlierCount > count)
                {
                    count = outlierCount;
                    furthestData = _data[i];
                }
            }

            // Allowed share of outlier cells: 30% for texture, 10% for spectral. With three
            // spectral angles 0.1 × 3 × 31 = 9.3, so nine outlier cells go on to CalculateSMC and
            // ten drop the reading.
            decimal bypassAmt = .3M;
            if (_data[0].IsSpectral)
            {
                bypassAmt = .1M;
            }

            if (count <= bypassAmt * furthestData.Angles.Count * _data[0].ValueCount)
            {
                return CalculateSMC(ref tryAgain);
            }
            else
            {
                // Dropping one reading and recomputing _summation before recursing means each
                // repeat works on one reading fewer, so the recursion ends.
                furthestData.IsIncluded = false;
                
                SetValues();

                // With three or fewer readings left the outlier test stops and the remaining set
                // is averaged after a range check.
                if (IncludedCount > 3)
                {
                    return PerformGrubbsTest(ref tryAgain);
                }
                else
                {
                    return BypassGrubbsTest(ref tryAgain);
                }
            }
        }

        /// <summary>
        /// Averages the included readings without further culling, only raising tryAgain when more
        /// than 10% of angle and value cells have a range above tolerance: with three texture
        /// angles 0.1 × 3 × 7 = 2.1, so three bad cells raise it.
        /// </summary>
        private object BypassGrubbsTest(ref bool tryAgain)
        {
            int bad = 0;
            for (int i = 0; i < _summation.Count; i++)
            {
                for (int j = 0; j < _data[0].ValueCount; j++)
                {
                    SpectralToleranceType type = (_data[0].IsSpectral) ? SpectralToleranceType.SPECTRAL : SpectralToleranceType.TEXTURE;
                    Angle RequiredAngle = _summation.Keys[i];
                    
                    // FirstOrDefault returns null when no tolerance matches this type and angle,
                    // and reading Tolerance then throws NullReferenceException. A range exactly
                    // equal to the tolerance is not counted.
                    double tol = _tolerances.FirstOrDefault(x => x.Type == type && x.Angle == RequiredAngle).Tolerance;
                    
                    if (_summation[_summation.Keys[i]][j].Range > tol)
                    {
                        bad++;
                    }
                }
            }

            double tolerancePercent = .1;

            if (bad > tolerancePercent * _summation.Count * _data[0].ValueCount)
            {
                tryAgain = true;
            }
            return GetAverageSpectral(ref tryAgain);            
        }

        /// <summary>
        /// Runs the same range count as BypassGrubbsTest, but a failing set goes on to
        /// CullBasedOnRange to drop a reading instead of only raising tryAgain.
        /// </summary>
        private object CalculateSMC(ref bool tryAgain)
        {
            SetValues();
            int bad = 0;
            for (int i = 0; i < _summation.Count; i++)
            {
                for (int j = 0; j < _data[0].ValueCount; j++)
                {
                    SpectralToleranceType type = (_data[0].IsSpectral) ? SpectralToleranceType.SPECTRAL : SpectralToleranceType.TEXTURE;
                    double tol = _tolerances.FirstOrDefault(x => x.Type == type && x.Angle == _summation.Keys[i]).Tolerance;
                    if (_summation[_summation.Keys[i]][j].Range > tol)
                    {
                        bad++;
                    }
                }
            }

            // More than 10% of cells over tolerance sends the set to the gap-based cull.
            if (bad > .1 * _summation.Count * _data[0].ValueCount)
            {
                return CullBasedOnRange(ref tryAgain);
            }
            else
            {
                return GetAverageSpectral(ref tryAgain);
            }
        }

        /// <summary>
        /// Builds the result for the current view: for spectral, one curve per angle made of the
        /// per-wavelength means of included readings; for texture, the actual values of one
        /// representative reading per angle. The spectral branch returns null when _summation is
        /// empty, since retVal is only assigned inside its loop.
        /// </summary>
        private object GetAverageSpectral(ref bool tryAgain)
        {
            object retVal = null;
            if (_data[0].IsSpectral)
            {
                SpectralCurves sm = new SpectralCurves();

                for (int c = 0; c < _summation.Count; c++)
                {
                    // The array has ValueCount entries, so the SpectralCurve constructor's length
                    // check needs ValueCount to equal SPECTRAL_WAVELENGTH_COUNT.
                    double[] nums = new double[_data[0].ValueCount];
                    for(int i = 0; i < _data[0].ValueCount; i++)
                    {
                        nums[i] = _summation[_summation.Keys[c]][i].Average;
                    }
                    // Illuminant and observer are copied from the first measurement's curve at the
                    // same angle, and the averages are passed in as measured, non-sphere data.
                    sm.Add(_summation.Keys[c], new SpectralCurve(nums, _measurements[0].Spectral[_summation.Keys[c]].IllumninantType, _measurements[0].Spectral[_summation.Keys[c]].ObserverType, false,false));
                    
                    retVal = sm;
                }
            }
            else
            {
                TextureValues tv = new TextureValues();

                for (int c = 0; c < _summation.Count; c++)
                {
                    // Value indexes 0 to 2 and 4 map to DirectionalCoarseness, SparkleArea,
                    // SparkleDensity and SparkleIntensity in SMCData.GetSMCValue; a spread above
                    // 1.5 on the first three or above 15 on the last raises tryAgain without
                    // changing the result.
                    for (int i = 0; i < 3; i++)
                    {
                        if (_summation[_summation.Keys[c]][i].StandardDeviation > 1.5)
                        {
                            tryAgain = true;
                        }
                    }

                    if (_summation[_summation.Keys[c]][4].StandardDeviation > 15)
                    {
                        tryAgain = true;
                    }
                }

                StringBuilder sb = new StringBuilder();

                for (int c = 0; c < _summation.Count; c++)
                {
                    double val = double.MaxValue;
                    SMCData closest = null;

                    // The included reading with the smallest mean absolute deviation score at this
                    // angle becomes the representative, the earlier one on ties; if none is
                    // included, closest stays null and the next use of it throws.
                    for (int i = 0; i < _data.Count; i++)
                    {
                        if (_data[i].IsIncluded)
                        {
                            sb.AppendLine((int)_summation.Keys[c] + ": reading: " + i.ToString() + ": gAverage = " + _data[i].GetGValueAverage(_summation.Keys[c], _summation));
                            if (_data[i].GetGValueAverage(_summation.Keys[c], _summation) < val)
                            {
                                val = _data[i].GetGValueAverage(_summation.Keys[c], _summation);
                                closest = _data[i];
                            }
                        }
                    }
                    // Value indexes go in the order 5, 6, 0, 1, 4, 3, 2, which by the GetSMCValue
                    // mapping is SimpleCoarseness, BackgroundCoarseness, DirectionalCoarseness,
                    // SparkleArea, SparkleIntensity, SparkleGrade, SparkleDensity.
                    TextureValue texture = new TextureValue(closest.GetSMCValue(_summation.Keys[c], 5), closest.GetSMCValue(_summation.Keys[c], 6),
                        closest.GetSMCValue(_summation.Keys[c], 0), closest.GetSMCValue(_summation.Keys[c], 1), closest.GetSMCValue(_summation.Keys[c], 4), closest.GetSMCValue(_summation.Keys[c], 3),
                        closest.GetSMCValue(_summation.Keys[c], 2));
                    // EXRData has no part in the statistics, so it is copied straight from the
                    // chosen reading's own texture entry.
                    texture.EXRData = closest.Reading.Texture[_summation.Keys[c]].EXRData;
                    tv.Add(_summation.Keys[c], texture);
                }
                retVal = tv;
            }
            return retVal;
        }

        /// <summary>
        /// Drops, one per call, the included reading whose hue lies furthest from the median hue
        /// while that distance is above 5, then hands over to the outlier test. The median is taken
        /// over every reading, included or not.
        /// </summary>
        private object RemoveBadHueAngles(ref bool tryAgain)
        {
            double furthest = 0;
            SMCData furthestData = null;
            List<double> hues = new List<double>();
            double hueMed;
            for (int i = 0; i < _data.Count; i++)
            {
                hues.Add(_data[i].Hue);
            }
            hues.Sort();

            if (hues.Count % 2 == 0)
            {
                hueMed = (hues[(hues.Count / 2) - 1] + hues[hues.Count / 2]) / 2;
            }
            else
            {
                hueMed = hues[hues.Count / 2];
            }

            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].IsIncluded)
                {
                    double dif;
                    // Wrap-around is corrected only when one hue is at least 340 and the other
                    // below 20: a median of 355 and a hue of 3 give |3 + 360 − 355| = 8, not 352.
                    if (hueMed >= 340 && _data[i].Hue < 20)
                    {
                        dif = Math.Abs(_data[i].Hue + 360 - hueMed);
                    }
                    else if (hueMed < 20 && _data[i].Hue >= 340)
                    {
                        dif = Math.Abs(_data[i].Hue - 360 - hueMed);
                    }
                    else
                    {
                        dif = Math.Abs(_data[i].Hue - hueMed);
                    }

                    if (dif > furthest)
                    {
                        furthest = dif;
                        furthestData = _data[i];
                    }
                }
            }

            // The count check comes first, so hue culling never drops a reading once three or
            // fewer remain, however far off one is.
            if (IncludedCount <= 3)
            {
                return BypassGrubbsTest(ref tryAgain);
            }
            else if (furthest > 5)
            {
                // furthestData is set here, because furthest only rises above zero when an
                // included reading was found.
                furthestData.IsIncluded = false;
                SetValues();
                return RemoveBadHueAngles(ref tryAgain);
            }
            else
            {
                return PerformGrubbsTest(ref tryAgain);
            }
        }

        /// <summary>
        /// Scores, per cell, a reading that sits alone at either end of the sorted values by more
        /// than cullAmt. The top scorer is dropped if its score exceeds 10% of the value count.
        /// With two included readings only the lowest and highest value are tested.
        /// </summary>
        public object CullBasedOnRange(ref bool tryAgain)
        {
            // One score per entry in _data, indexed like the reading indexes in SortedValues, so
            // excluded readings keep a slot.
            List<int> scores = new List<int>();
            for (int i = 0; i < _data.Count; i++)
            {
                scores.Add(0);
            }

            for (int angleIndex = 0; angleIndex < _summation.Count; angleIndex++)
            {
                for (int itemIndex = 0; itemIndex < _data[0].ValueCount; itemIndex++)
                {
                    var SortedValues = _summation[_summation.Keys[angleIndex]][itemIndex].SortedValues;
                    // The tests run in order and only the first match scores, so each cell adds at
                    // most one point; Keys[1] needs two included readings. With values 0.5000,
                    // 0.5001, 0.5005, 0.5006 both end gaps are 0.0001, but the lowest is 0.0005
                    // from the third value, so the lowest reading scores.
                    if (Math.Abs(SortedValues.Keys[0] - SortedValues.Keys[1]) > cullAmt)
                    {
                        scores[SortedValues.Values[0]]++;
                    }
                    else if (Math.Abs(SortedValues.Keys[IncludedCount - 1] - SortedValues.Keys[IncludedCount - 2]) > cullAmt)
                    {
                        scores[SortedValues.Values[IncludedCount - 1]]++;
                    }
                    else if (IncludedCount > 2 && (Math.Abs(SortedValues.Keys[0] - SortedValues.Keys[2]) > cullAmt ||
                        Math.Abs(SortedValues.Keys[1] - SortedValues.Keys[2]) > cullAmt))
                    {
                        scores[SortedValues.Values[0]]++;
                    }
                    else if (IncludedCount > 2 && (Math.Abs(SortedValues.Keys[IncludedCount - 1] - SortedValues.Keys[IncludedCount - 3]) > cullAmt ||
                        Math.Abs(SortedValues.Keys[IncludedCount - 2] - SortedValues.Keys[IncludedCount - 3]) > cullAmt))
                    {
                        scores[SortedValues.Values[IncludedCount - 1]]++;
                    }
                }

            }


            
            // The highest score among included readings wins, the earliest on ties; maxInd stays
            // -1 only when every score is zero, and that case always takes the first branch below.
            int max = 0, maxInd = -1;
            for (int i = 0; i < scores.Count; i++)
            {
                if (scores[i] > max && _data[i].IsIncluded)
                {
                    max = scores[i];
                    maxInd = i;
                }
            }

            // The limit is 10% of one angle's value count, not of all cells: 3.1 for spectral, so
            // four scored cells are needed, and 0.7 for texture, so a single one is enough.
            if (max <= _data[0].ValueCount * 0.1)
            {
                return BypassGrubbsTest(ref tryAgain);
            }
            else if (IncludedCount > 3)
            {
                _data[maxInd].IsIncluded = false;
                SetValues();
                return PerformGrubbsTest(ref tryAgain);
            }
            else
            {
                return  BypassGrubbsTest(ref tryAgain);
            }
        }

        /// <summary>
        /// Runs the spectral pass, then, when the first measurement has texture, a texture pass on
        /// fresh wrappers, and builds a new measurement with details copied from the first one. It
        /// needs at least one measurement, since _data[0] and _measurements[0] are read without a
        /// check.
        /// </summary>
        public SpectroMeasurement GetSMC(ref bool tryAgain)
        {
            tryAgain = false;
            for (int i = 0; i < _measurements.Count; i ++)
            {
                _data.Add(new SMCData(_measurements[i]));
            }

            SetValues();
            SpectralCurves spectral;
            // When the first reading's Lightness is above 10, hue culling runs first; otherwise
            // the outlier test runs directly, or is skipped with fewer than three measurements.
            if (_data[0].Lightness > 10)
            {
                // Every wrapper in this pass is spectral, so the chain returns SpectralCurves or
                // null, and the cast holds.
                spectral = (SpectralCurves)RemoveBadHueAngles(ref tryAgain);
            }
            else
            {
                if (_measurements.Count < 3)
                    spectral = (SpectralCurves)BypassGrubbsTest(ref tryAgain);
                else
                    spectral = (SpectralCurves)PerformGrubbsTest(ref tryAgain);
            }
            // New wrappers reset every IsIncluded flag, so the texture pass starts from all
            // readings whatever the spectral pass dropped.
            _data = new List<SMCData>();
            for (int i = 0; i < _measurements.Count; i++)
            {
                _data.Add(new SMCData(_measurements[i], false));
            }

            SpectroMeasurement result;
            if (_measurements[0].Texture != null && _measurements[0].Texture.Count > 0)
            {
                // The texture pass goes straight to the outlier test with no hue step and no
                // minimum count; with one or two readings CriticalValue clamps n to 3.
                SetValues();
                TextureValues texture = (TextureValues)PerformGrubbsTest(ref tryAgain);
                result = new SpectroMeasurement(_measurements[0].SpectroModel, _measurements[0].SpectroSerialNumber, _measurements[0].SpectroJobName, _measurements[0].DateMeasured, _measurements[0].DateUploaded, spectral, texture);
            }
            else
                result = new SpectroMeasurement(_measurements[0].SpectroModel, _measurements[0].SpectroSerialNumber, _measurements[0].SpectroJobName, _measurements[0].DateMeasured, _measurements[0].DateUploaded, spectral);

            if (result != null)
            {
                result.ManufacturerId = _measurements[0].ManufacturerId;
                result.ModelId = _measurements[0].ModelId;
                result.Year = _measurements[0].Year;
            }
            return result;
        } 
    }
    /// <summary>
    /// Statistics for one angle and value index over the included readings, filled by SetValues.
    /// </summary>
    public class SMCAngleItemData
    {
        public double Median { get; set; }
        public double Range { get; set; }

        public double StandardDeviation { get; set; }
        public double Average { get; set; }
        public double MedianHue { get; set; }
        /// <summary>
        /// Maps value to reading index in ascending value order; duplicate values are stored with
        /// tiny offsets, so a key can differ from its raw value by multiples of 1e-13.
        /// </summary>
        public SortedList<double, int> SortedValues { get; set; }

        public SMCAngleItemData()
        {
            SortedValues = new SortedList<double, int>();
        }
    }
}
