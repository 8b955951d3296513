/*
 * User gender values with fixed integers: 0 unknown, 1 male, 2 female.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
