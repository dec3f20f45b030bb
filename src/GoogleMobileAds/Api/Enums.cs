/*
 * Enumerations used by the ad clients: user gender, where a banner is anchored on screen, and
 * native ad type.
 */
namespace GoogleMobileAds.Api
{
    // Gender of the user for ad customization.
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
    
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    public enum NativeAdType
    {
        CustomTemplate
    }
}
