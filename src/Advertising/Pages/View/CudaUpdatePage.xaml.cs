using System.Windows;
using System.Windows.Controls;

namespace Common.Advertising.Pages.View
{
    /// <summary>
    /// Interaction logic for CudaUpdatePage.xaml
    /// </summary>
    public partial class CudaUpdatePage
    {
        /// <summary>
        /// Only loads the XAML; the named controls are created by InitializeComponent.
        /// </summary>
        public CudaUpdatePage()
        {
            InitializeComponent();
        }
    }
}
