/*
 * Contract for showing a dialog from its caption text and body text.
 */
namespace Common {
    public interface IDravotoDialogShower {
        void Show(string dialogCaptionText, string dialogText);
    }
}
