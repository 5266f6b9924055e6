// Stand-in for the maker's controls library (Dravoto.CustomControls): NonRectWindow is a plain
// WPF Window here.
using System.Windows;

namespace Dravoto.CustomControls
{
    public class NonRectWindow : Window
    {
    }
}
