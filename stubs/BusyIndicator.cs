// Stand-in for Xceed.Wpf.Toolkit's BusyIndicator, which no registry here serves.
// Only what the project calls: while IsBusy is set, its content takes no input.
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class BusyIndicator : ContentControl
    {
        public bool IsBusy
        {
            get { return !IsEnabled; }
            set { IsEnabled = !value; }
        }
    }
}
