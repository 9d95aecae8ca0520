using System.Windows;

namespace fenlaria
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The main window is created first, so it is the application's main window, and stays
        /// hidden until ConnectScanner's OK shows it.
        /// </summary>
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            MainWindow main = new MainWindow();
            new ConnectScanner(main).Show();
        }
    }
}
