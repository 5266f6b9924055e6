/*
 * WPF user control whose constructor only builds its content from the XAML markup.
 */
using System.Windows.Controls;

namespace Common.Advertising.Pages.View
{
    public partial class TimerControl : UserControl
    {
        public TimerControl()
        {
            InitializeComponent();
        }
    }
}
