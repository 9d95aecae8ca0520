/*
 * Lets the user edit the five stored serial settings: port, baud rate, data bits, parity and stop
 * bits. The constructor reloads the stored settings and preselects matching entries. Each
 * selection handler copies its choice into a field. OK writes all five fields back, saves them and
 * reinitialises the main window's serial port, while Cancel only hides the window.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace fenlaria
{
    /// <summary>
    /// serialportsettings.xaml 的互動邏輯
    /// </summary>
    public partial class SerialPortSettings : Window
    {
        /// <summary>
        /// Current choices, filled only by the selection handlers; OK writes them to settings as
        /// they stand, null included.
        /// </summary>
        private string port;
        private string buadrate;
        private string dataBits;
        private string parity;
        private string stopBtis;

        public SerialPortSettings()
        {
            InitializeComponent();
            List<string> portNames = new List<string>();
            // Ports are listed in the order GetPortNames returns them, without sorting.
            foreach (var port in SerialPort.GetPortNames())
            {
                portNames.Add(port);
            }
            PortComboBox.ItemsSource = portNames;
            // Reload replaces the in-memory settings with the stored ones, dropping any unsaved
            // change such as defaults set but never saved.
            Properties.Settings.Default.Reload();
            PortComboBox.SelectedValue = Properties.Settings.Default.Port;
            // Picks the ComboBoxItem whose text equals the stored value; with no match
            // FirstOrDefault gives null and that combo box is left without a selection.
            BuadrateComboBox.SelectedItem = BuadrateComboBox.Items.OfType<System.Windows.Controls.ComboBoxItem>().FirstOrDefault(comboBoxItem => comboBoxItem.Content.ToString() == Properties.Settings.Default.Buadrate);
            DatabitsComboBox.SelectedItem = DatabitsComboBox.Items.OfType<System.Windows.Controls.ComboBoxItem>().FirstOrDefault(comboBoxItem => comboBoxItem.Content.ToString() == Properties.Settings.Default.Databits);
            ParityComboBox.SelectedItem = ParityComboBox.Items.OfType<System.Windows.Controls.ComboBoxItem>().FirstOrDefault(comboBoxItem => comboBoxItem.Content.ToString() == Properties.Settings.Default.Parity);
            StopbitsComboBox.SelectedItem = StopbitsComboBox.Items.OfType<System.Windows.Controls.ComboBoxItem>().FirstOrDefault(comboBoxItem => comboBoxItem.Content.ToString() == Properties.Settings.Default.Stopbits);
        }

        private void PortComboBox_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            port = (sender as System.Windows.Controls.ComboBox).SelectedItem as string;
            System.Diagnostics.Trace.WriteLine("SerialPortSettings:" + port);
        }

        private void BuadrateComboBox_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Expects a ComboBoxItem to be selected; its text is kept as the baud rate string.
            buadrate = ((sender as System.Windows.Controls.ComboBox).SelectedItem as System.Windows.Controls.ComboBoxItem).Content as string;
            System.Diagnostics.Trace.WriteLine(buadrate);
        }
        private void DatabitsComboBox_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            dataBits = ((sender as System.Windows.Controls.ComboBox).SelectedItem as System.Windows.Controls.ComboBoxItem).Content as string;
            System.Diagnostics.Trace.WriteLine(dataBits);
        }
        private void ParityComboBox_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            parity = ((sender as System.Windows.Controls.ComboBox).SelectedItem as System.Windows.Controls.ComboBoxItem).Content as string;
            System.Diagnostics.Trace.WriteLine(parity);
        }
        private void StopbitsComboBox_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            stopBtis = ((sender as System.Windows.Controls.ComboBox).SelectedItem as System.Windows.Controls.ComboBoxItem).Content as string;
            System.Diagnostics.Trace.WriteLine(stopBtis);
        }

        private async void OKButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Saving runs on a worker task; Hide runs after the await, back on the UI thread, so
            // the window stays until the settings are saved and the port reinitialised.
            await Task.Factory.StartNew(() =>
            {
                Properties.Settings.Default.Port = port;
                Properties.Settings.Default.Buadrate = buadrate;
                Properties.Settings.Default.Databits = dataBits;
                Properties.Settings.Default.Parity = parity;
                Properties.Settings.Default.Stopbits = stopBtis;
                Properties.Settings.Default.Save();
                MainWindow.SerialPortInitial(null);
            });
            Hide();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Hide keeps the instance so the window can be shown again; choices made here stay in
            // the fields but are not written to settings.
            Hide();
        }
    }
}
