namespace LorlaVik
{
    /// <summary>
    /// The numbering skips 1, so casting from an int needs a validity check.
    /// </summary>
    public enum IlluminantType
    {
        A = 0,   // Tungsten
        D65 = 2, // Sun
        F2 = 3,  // Office/Fluorescent
    }
}
