/*
 * Carries one spectrophotometer reading: the device model, serial number, job name, measured and
 * uploaded times, the spectral curves keyed by angle, and optional texture values. The shorter
 * constructor chains to the full one with a null texture. Every property except the last three is
 * set only by the constructor.
 */
using System;

namespace LorlaVik
{
    /// <summary>
    /// One reading of a sample by a spectrophotometer: its spectral curves and, for devices that
    /// measure it, its texture readings.
    /// </summary>
    public class SpectroMeasurement
    {
        public SpectroType SpectroModel { get; private set; }
        public string SpectroSerialNumber { get; private set; }
        public string SpectroJobName { get; private set; }
        public DateTime DateMeasured { get; private set; }
        public DateTime DateUploaded { get; private set; }
        public SpectralCurves Spectral { get; private set; }
        /// <summary>
        /// Null when the reading has no texture.
        /// </summary>
        public TextureValues Texture { get; private set; }
        /// <summary>
        /// Neither constructor sets these three, so they stay zero until a caller assigns them; the
        /// merge tests expect them copied from the first reading.
        /// </summary>
        public int ManufacturerId { get; set; }
        public int ModelId { get; set; }
        public int Year { get; set; }

        public SpectroMeasurement(SpectroType spectroModel, string spectroSerialNumber, string spectroJobName, DateTime dateMeasured, DateTime dateUploaded, SpectralCurves spectral)
            : this(spectroModel, spectroSerialNumber, spectroJobName, dateMeasured, dateUploaded, spectral, null)
        {
        }

        public SpectroMeasurement(SpectroType spectroModel, string spectroSerialNumber, string spectroJobName, DateTime dateMeasured, DateTime dateUploaded, SpectralCurves spectral, TextureValues texture)
        {
            SpectroModel = spectroModel;
            SpectroSerialNumber = spectroSerialNumber;
            SpectroJobName = spectroJobName;
            DateMeasured = dateMeasured;
            DateUploaded = dateUploaded;
            Spectral = spectral;
            Texture = texture;
        }
    }
}
