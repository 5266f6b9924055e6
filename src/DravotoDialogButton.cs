/*
 * Lists the button sets a dialog can offer, from OK alone to Yes, No and Cancel.
 */
namespace Common {
    public enum DravotoDialogButton {
        OK,
        Cancel,
        OkCancel,
        YesNo,
        YesNoCancel
    }
}
