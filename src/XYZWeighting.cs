/*
 * Holds three double weightings for X, Y and Z, stored as given by the constructor and read-only
 * to callers afterwards.
 */
namespace LorlaVik
{
    public class XYZWeighting
    {
        public double XWeighting { get; private set; }
        public double YWeighting { get; private set; }
        public double ZWeighting { get; private set; }
        public XYZWeighting(double XWeight, double YWeight, double ZWeight)
        {
            XWeighting = XWeight;
            YWeighting = YWeight;
            ZWeighting = ZWeight;
        }
    }
}
