/*
 * A WPF window whose OK button closes it and then ends the whole process.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace fenlaria
{
    /// <summary>
    /// Interaction logic for LeaveWindow.xaml
    /// </summary>
    public partial class LeaveWindow : Window
    {
        public LeaveWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // Exit stops the process with code zero even if other windows remain open.
            Environment.Exit(0);
        }
    }
}
