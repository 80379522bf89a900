using System.Collections.Generic;

namespace LorlaVik
{
    /// <summary>
    /// White point of an illuminant and observer pair: the X, Y and Z of a perfect reflector,
    /// which are the column sums of the matching tristimulus weighting table.
    /// </summary>
    public static class IdealWhite
    {
        public static XYZWeighting getIdealWhiteXYZWeighting(IlluminantType Illuminant, ObserverType Observer)
        {
            double X = 0, Y = 0, Z = 0;
            List<XYZWeighting> W = TristimulusValues.getTristimulusValues(Illuminant, Observer);
            for (int i = 0; i <= W.Count - 1; i++)
            {
                X += W[i].XWeighting;
                Y += W[i].YWeighting;
                Z += W[i].ZWeighting;
            }
            return new XYZWeighting(X, Y, Z);
        }
    }
}
