/*
 * Groups event name strings as public static fields on one class, each value written as lowercase
 * words joined by underscores.
 */
namespace Common.Tools
{
    public class AmplitudeEventNames
    {
        /// <summary>
        /// Names for opening, for clicking each of three packs, and for showing each pack's
        /// purchase form.
        /// </summary>
        public static string OpenFvc = "open_fvc";
        public static string ClickRemoveBranding = "click_removebranding";
        public static string ClickGoldPack = "click_goldpack";
        public static string ClickSuperSpeedPack = "click_superspeedpack";
        public static string ShowRemoveBrandingPurchaseForm = "show_purchaseform_removebranding";
        public static string ShowGoldPackPurchaseForm = "show_purchaseform_goldpak";
        public static string ShowSuperSpeedPackPurchaseForm = "show_purchaseform_superspeedpack";
 
        /// <summary>
        /// Video conversion lifecycle names, followed by generic purchase button and purchase form
        /// names.
        /// </summary>
        public static string VideoConversionStarted = "video_conversion_started";
        public static string VideoConversionFinished = "video_conversion_finished";
        public static string VideoConversionCanceled = "video_conversion_canceled";
        public static string ClickPurchaseButton = "click_purchase_button";
        public static string ShowPurchaseForm = "show_purchase_form";

        public static string ConversionPaused = "conversion_pause";
    }
}
