/*
 * Category codes from All = 0 through NonCoating = 12, each set explicitly with no gaps. All is
 * the default value.
 */
namespace LorlaVik
{
    public enum RFUCategoryType
    {
        All = 0,
        Color = 1,
        Clear = 2,
        Primer = 3,
        Sealer = 4,
        Surfacer = 5,
        PreCoat = 6,
        PreTreat = 7,
        Cleaner = 8,
        Speciality = 9,
        Additive = 10,
        FactoryPack = 11,
        NonCoating = 12,
    }
}
