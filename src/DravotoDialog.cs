/*
 * Shows a text in a message box with a caption and a single OK button.
 */
using System.Windows;

namespace Common {
    /// <summary>
    /// The program's message dialog.
    /// </summary>
    public static class DravotoDialog {
        public static void Show(string dialogCaptionText, string dialogText) {
            // MessageBox.Show takes the text before the caption, the reverse of this method's
            // order.
            MessageBox.Show(dialogText, dialogCaptionText, MessageBoxButton.OK);
        }
    }
}
