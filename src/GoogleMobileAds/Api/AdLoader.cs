/*
 * Declares enum values for screen positions numbered 0 to 6, a single native ad type, and three
 * gender values.
 */
namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;
    using UnityEngine;

    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }

    public enum NativeAdType
    {
        CustomTemplate
    }

    public enum Gender
    {
        Unknown, Male, Female
    }
}
