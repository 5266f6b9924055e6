/*
 * Code-behind for a XAML view; its constructor only loads the markup-defined content.
 */
namespace Common.Advertising.Pages.View
{
    public partial class MegaPackWithTimer
    {
        public MegaPackWithTimer()
        {
            InitializeComponent();
        }
    }
}
