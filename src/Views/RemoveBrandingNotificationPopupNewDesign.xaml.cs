/*
 * Popup window that applies a named style and, once loaded, places its bottom edge 45 units above
 * its owner's bottom edge.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Services;

namespace Common.Views
{
    /// <summary>
    /// Interaction logic for RemoveBrandingNotificationPopupNewDesign.xaml
    /// </summary>
    public partial class RemoveBrandingNotificationPopupNewDesign : Dravoto.CustomControls.NonRectWindow
    {
        public RemoveBrandingNotificationPopupNewDesign()
        {
            InitializeComponent();
            Style = TryFindResource(@"MyWindowStyle") as Style;
            Loaded += (sender, args) =>
            {
                if (Owner == null) return;

                // For example, owner Top 100, owner Height 600 and popup Height 200 give Top 455.
                Top = Owner.Top + Owner.Height - 45 - Height;
            };
           
        }
    }
}
