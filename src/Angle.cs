/*
 * Named angle codes with explicit, non-contiguous values: 4–11, 25, then 40–54. Each member's
 * number is fixed, so reordering members leaves the values unchanged. No member is 0, so
 * default(Angle) names none of them.
 */
namespace LorlaVik
{
    public enum Angle
    {
        ang45as15 = 4,
        ang45as20 = 5,
        ang45as22_5 = 6,
        ang45as25 = 7,
        ang45as45 = 8,
        ang45as72_5 = 9,
        ang45as75 = 10,
        ang45as110 = 11,
        ang45as0to360 = 25,
        ang45as105 = 40,
        ang15as46_9azNeg104_5 = 41,
        ang15as38_3azNeg43 = 42,
        ang15asNeg45 = 43,
        ang15asNeg15 = 44,
        ang15as15 = 45,
        ang15as45 = 46,
        ang15as80 = 47,
        ang15as38_3az43 = 48,
        ang15as46_9az104_5 = 49,
        ang45asNeg15 = 50,
        ang45as25az90 = 51,
        ang45as25azNeg90 = 52,
        ang45as60az125_3 = 53,
        ang45as60azNeg125_3 = 54,
    }
}
