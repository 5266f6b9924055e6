/*
 * Enumerates events for two versions of a remove-branding popup: shown, button clicks, closed.
 */
namespace Common.Tools
{
    public enum EventTypeForRemoveBrandingPopup
    {
        /// <summary>
        /// Values are implicit, from 0 here to 7 at PopupVer2Closed, so reordering members changes
        /// them.
        /// </summary>
        PopupShowVer1,
        PopupShowVer2,
        PopupVer1ClickedRemoveBranding,
        PopupVer2ClickedRemoveBranding,
        PopupVer1ClickedAgree,
        PopupVer2ClickedContinue,
        PopupVer1Closed,
        PopupVer2Closed,
    }
}
