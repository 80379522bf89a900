/*
 * Holds the largest allowed spread of readings for one tolerance type and angle; the calculator
 * looks one up per angle and counts a cell bad only when its range is strictly greater.
 */
using System;

namespace LorlaVik
{
    public class SMCDeviceRangeTolerance
    {
        public SpectralToleranceType Type { get; set; }
        public Angle Angle { get; set; }
        public double Tolerance { get; set; }

        public SMCDeviceRangeTolerance()
        {
            
        }

        public SMCDeviceRangeTolerance(SpectralToleranceType type, Angle angle, double tolerance)
        {
            Type = type;
            Angle = angle;
            Tolerance = tolerance;
        }
    }
}
