/*
 * Holds one reflectance curve in two linked forms, measured and internal, each with
 * SPECTRAL_WAVELENGTH_COUNT entries, and derives colour coordinates from the measured form. Either
 * constructor fills both arrays, from measured or internal data or from K and S arrays.
 * Coordinates are computed per illuminant and observer pair on first request and cached;
 * Coordinate, IsBlackMy and getMetamerism all read through that cache.
 */
using System;
using System.Collections.Generic;

namespace LorlaVik
{
    public class SpectralCurve
    {
        #region Properties

        /// <summary>
        /// Zero unless IsSphere, so non-sphere curves have no offset term in either conversion.
        /// </summary>
        protected double _k1
        {
            get {
                double output = 0;
                if (IsSphere)
                    output = .02;
                return output;
            }
        }
        protected double _k2
        {
            get {
                return .5;
            }
        }
        protected double[] _reflectanceMeasured = new double[Constants.SPECTRAL_WAVELENGTH_COUNT];
        protected double[] _reflectanceInternal = new double[Constants.SPECTRAL_WAVELENGTH_COUNT];
        /// <summary>
        /// XYZ coordinates cached per illuminant and observer pair and never cleared, so the
        /// reflectance arrays must not change after a coordinate has been read.
        /// </summary>
        protected Dictionary<Tuple<IlluminantType, ObserverType>, ColorCoordinate> _coordinates = new Dictionary<Tuple<IlluminantType, ObserverType>, ColorCoordinate>();

        public ColorCoordinate Coordinates(IlluminantType IlluminantType, ObserverType ObserverType)
        {
            Tuple<IlluminantType, ObserverType> key = new Tuple<IlluminantType, ObserverType>(IlluminantType, ObserverType);
            if (!_coordinates.ContainsKey(key))
            {
                double X = 0, Y = 0, Z = 0;
                // Weighted sums of measured reflectance per wavelength; the loop runs over the
                // weighting list's length, which must not exceed the array length.
                List<XYZWeighting> W = TristimulusValues.getTristimulusValues(IlluminantType, ObserverType);
                for (int i = 0; i <= W.Count - 1; i++)
                {
                    X += W[i].XWeighting * _reflectanceMeasured[i];
                    Y += W[i].YWeighting * _reflectanceMeasured[i];
                    Z += W[i].ZWeighting * _reflectanceMeasured[i];
                }
                _coordinates.Add(key, new ColorCoordinate(X, Y, Z, CoordinateType.XYZ, IlluminantType, ObserverType));
            }
            return _coordinates[key];
        }

        protected const double BLACK_Y_CUTOFF = 1;
        protected bool? _isBlackMy = null;

        /// <summary>
        /// Computed once on first read: true when the D65, ten-degree Y is below 1.
        /// </summary>
        public bool IsBlackMy
        {
            get
            {
                if (_isBlackMy == null)
                {
                    _isBlackMy = (Coordinate.Y < BLACK_Y_CUTOFF);
                }
                return _isBlackMy.Value;
            }
        }

        public bool IsSphere { get; protected set; }

        public ColorCoordinate Coordinate
        {
            get { return Coordinates(IlluminantType.D65, ObserverType.TenDegrees); }
        }

        /// <summary>
        /// Only the first constructor sets these; the K and S constructor keeps D65 and ten
        /// degrees. Coordinates ignores them and uses its arguments.
        /// </summary>
        public IlluminantType IllumninantType
        {
            get { return _illuminant; }
        }

        public ObserverType ObserverType
        {
            get { return _observer; }
        }

        protected IlluminantType _illuminant = IlluminantType.D65;

        protected ObserverType _observer = ObserverType.TenDegrees;

        /// <summary>
        /// Returns the array itself, so writes through it change this curve.
        /// </summary>
        public double[] ReflectanceMeasured
        {
            get { return _reflectanceMeasured; }
        }

        public double[] ReflectanceInternal
        {
            get { return _reflectanceInternal; }
        }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Constructor For Spectral Curve
        /// </summary>
        /// <param name="reflectanceData">Either Measured or Internal Data.</param>
        /// <param name="isInternal">Set to true if data is from the internal sensor, false for measured data.</param>
        public SpectralCurve(double[] reflectanceData, IlluminantType Illuminant, ObserverType Observer, bool isInternal = false, bool isSphere = false)
        {            
            IsSphere = isSphere;
            if (reflectanceData.Length != Constants.SPECTRAL_WAVELENGTH_COUNT)
                throw new Exception("Reflectance Data array must have the correct length.");

            if (isInternal)
            {
                for (int i = 0; i <= reflectanceData.Length - 1; i++)
                {
                    _reflectanceInternal[i] = reflectanceData[i];
                    // Internal to measured: with isSphere false, k1 is 0 and k2 is 0.5, so
                    // internal 0.382 gives 0.5 × 0.382 / (1 − 0.191) ≈ 0.236.
                    _reflectanceMeasured[i] = _k1 + (1 - _k1) * (1 - _k2) * reflectanceData[i] / (1 - _k2 * reflectanceData[i]);
                }
            }

            else
            {
                for (int i = 0; i <= reflectanceData.Length - 1; i++)
                {
                    _reflectanceMeasured[i] = reflectanceData[i];
                    // Measured to internal, clamped to 0.00001 when zero or negative: a non-sphere
                    // 0.236 gives 0.236 / (0.5 + 0.118) ≈ 0.382, undoing the conversion above.
                    _reflectanceInternal[i] = (reflectanceData[i] - _k1) / ((1 - _k1) * (1 - _k2) + _k2 * reflectanceData[i]);
                    if (_reflectanceInternal[i] <= 0)
                    {
                        _reflectanceInternal[i] = .00001;
                    }
                }
            }
            _illuminant = Illuminant;
            _observer =Observer;
        }

        /// <summary>
        /// Gets internal reflectance per wavelength from the ratio K/S by the Kubelka–Munk relation
        /// R = 1 + K/S − √((K/S)² + 2K/S), then converts it to measured as the first constructor
        /// does: K/S = 0.5 gives 1.5 − √1.25 ≈ 0.382 internal and about 0.236 measured.
        /// </summary>
        public SpectralCurve(double[] K, double[] S, bool isSphere = false)
        {
            IsSphere = isSphere;
            if (K.Length != Constants.SPECTRAL_WAVELENGTH_COUNT || S.Length != Constants.SPECTRAL_WAVELENGTH_COUNT)
                throw new Exception("K and S must be of the correct length to create SpectralCurve Object.");

            for (short i = 0; i <= Constants.SPECTRAL_WAVELENGTH_COUNT - 1; i++)
            {
                double ratio = K[i] / S[i];
                double rootArgument = ratio * (ratio + 2);
                // The root argument is negative only for K/S between −2 and 0; such wavelengths
                // are set to 1.
                _reflectanceInternal[i] = rootArgument < 0 ? 1 : 1 + ratio - Math.Sqrt(rootArgument);
            }

            for (int i = 0; i <= _reflectanceInternal.Length - 1; i++)
            {
                _reflectanceMeasured[i] = _k1 + (1 - _k1) * (1 - _k2) * _reflectanceInternal[i] / (1 - _k2 * _reflectanceInternal[i]);
            }
        }

        #endregion //Constructor

        #region Calculation Methods

        /// <summary>
        /// Root of the summed squares of how much the L, a and b differences to Sample change
        /// between the two illuminants: differences of 1.0 and 0.4 in L, 0.3 and 0.3 in a, and −0.2
        /// and 0.2 in b give √(0.36 + 0 + 0.16) ≈ 0.72.
        /// </summary>
        public double getMetamerism(SpectralCurve Sample, IlluminantType illum1, IlluminantType illum2, ObserverType observer)
        {
            double deltaL = Math.Pow(Coordinates(illum1, observer).GetDeltaL(Sample.Coordinates(illum1, observer)) - Coordinates(illum2, observer).GetDeltaL(Sample.Coordinates(illum2, observer)), 2);
            double deltaA = Math.Pow(Coordinates(illum1, observer).GetDeltaA(Sample.Coordinates(illum1, observer)) - Coordinates(illum2, observer).GetDeltaA(Sample.Coordinates(illum2, observer)), 2);
            double deltaB = Math.Pow(Coordinates(illum1, observer).GetDeltaB(Sample.Coordinates(illum1, observer)) - Coordinates(illum2, observer).GetDeltaB(Sample.Coordinates(illum2, observer)), 2);
            return Math.Sqrt(deltaL + deltaA + deltaB);
        }

        #endregion //Calculation Methods
    }
}
