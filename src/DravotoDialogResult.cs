/*
 * Lists the results a dialog can return; by declaration order Cancel has underlying value 0.
 */
namespace Common {
    public enum DravotoDialogResult {
        Cancel,
        No,
        None,
        OK,
        Yes
    }
}
