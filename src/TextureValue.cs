/*
 * Holds seven numeric texture measurements and an integer ID for one texture, plus an optional
 * bitmap and raw byte array that callers attach after construction. The measurements and ID have
 * private setters and are set only by the two constructors, so they stay fixed once built. Image
 * and EXRData stay null until assigned.
 */
using System.Drawing;

namespace LorlaVik
{
    public class TextureValue
    {
        public double SimpleCoarseness { get; private set; }
        public double BackgroundCoarseness { get; private set; }
        public double DirectionalCoarseness { get; private set; }
        public double SparkleArea { get; private set; }
        public double SparkleIntensity { get; private set; }
        public double SparkleGrade { get; private set; }
        public double SparkleDensity { get; private set; }
        public int TextureID { get; private set; }
        public Bitmap Image { get; set; }
        public byte[] EXRData { get; set; }

        /// <summary>
        /// Stores every argument exactly as given, with no range, sign or NaN checks.
        /// </summary>
        public TextureValue(
            double simpleCoarseness,
            double backgroundCoarseness,
            double directionalCoarseness,
            double sparkleArea,
            double sparkleIntensity,
            double sparkleGrade,
            double sparkleDensity,
            int textureID)
        {
            SimpleCoarseness = simpleCoarseness;
            BackgroundCoarseness = backgroundCoarseness;
            DirectionalCoarseness = directionalCoarseness;
            SparkleArea = sparkleArea;
            SparkleIntensity = sparkleIntensity;
            SparkleGrade = sparkleGrade;
            SparkleDensity = sparkleDensity;
            TextureID = textureID;
        }

        /// <summary>
        /// Same as the other constructor but without an ID, so TextureID keeps the int default of
        /// 0. Callers outside the class cannot set it later because its setter is private.
        /// </summary>
        public TextureValue(
            double simpleCoarseness,
            double backgroundCoarseness,
            double directionalCoarseness,
            double sparkleArea,
            double sparkleIntensity,
            double sparkleGrade,
            double sparkleDensity)
        {
            SimpleCoarseness = simpleCoarseness;
            BackgroundCoarseness = backgroundCoarseness;
            DirectionalCoarseness = directionalCoarseness;
            SparkleArea = sparkleArea;
            SparkleIntensity = sparkleIntensity;
            SparkleGrade = sparkleGrade;
            SparkleDensity = sparkleDensity;
        }
    }
}
