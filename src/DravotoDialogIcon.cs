/*
 * Lists the icons a dialog can show, with None as a separate choice.
 */
namespace Common {
    public enum DravotoDialogIcon {
        Information,
        Warning,
        Question,
        Success,
        None
    }
}
