namespace Common
{
    /// <summary>
    /// Instance wrapper over the static DravotoDialog.Show so callers can depend on
    /// IDravotoDialogShower.
    /// </summary>
    public class DravotoDialogShower : IDravotoDialogShower
    {
        public void Show(string dialogCaptionText, string dialogText)
        {
            DravotoDialog.Show(dialogCaptionText, dialogText);
        }
    }
}
