/*
 * Event arguments that carry one settable nativeAd of type CustomNativeTemplateAd.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
