/*
 * Lets the user pick the scanner's serial port before the main window is made visible. Ports are
 * listed in numeric order and re-listed whenever WMI reports a device change. Choosing a port
 * sends a fixed link-layer frame, and OK is enabled only if the reply marks an MS852. Each probe
 * runs on a worker task, with every control access marshalled back through the dispatcher. OK
 * stores the port, stops the watcher, reinitialises the main window's serial port and reveals the
 * main window; Cancel ends the process.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using Gurock.SmartInspect;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Media;

namespace fenlaria
{
    /// <summary>
    /// connectscanner.xaml 的互動邏輯
    /// </summary>
    public partial class ConnectScanner : Window
    {
        /// <summary>
        /// Port chosen in the combo box; set on the UI thread by the selection handler and read
        /// from worker tasks.
        /// </summary>
        private string port;
        private MainWindow main;
        /// <summary>
        /// WMI watcher for device changes; stopped and disposed by OK or Cancel.
        /// </summary>
        private ManagementEventWatcher watcher
;
        public ConnectScanner(MainWindow mainWindow)
        {
            InitializeComponent();

            // Win32_DeviceChangeEvent fires on device arrival and removal, so plugging the scanner
            // in or out refreshes the list.
            var queryEvent = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent");
            watcher = new ManagementEventWatcher(queryEvent);
            watcher.EventArrived += new EventArrivedEventHandler(Watcher_EventArrived);
            main = mainWindow;

            watcher.Start();
            // Sorting by the number after COM puts COM10 after COM9 rather than after COM1; a port
            // name not of the form COMn makes Convert.ToInt32 throw.
            var sortedList = SerialPort.
            GetPortNames().
            OrderBy(port => Convert.ToInt32(port.Replace("COM", String.Empty)));
            var portNames = sortedList.ToList();
            PortComboBox.ItemsSource = portNames;
            // The saved port is preselected, or else the first listed port; a saved port that is
            // no longer present matches no entry.
            if (!String.IsNullOrWhiteSpace(Properties.Settings.Default.Port))
            {
                PortComboBox.SelectedValue = Properties.Settings.Default.Port;
            }
            else if (portNames.Count > 0)
            {
                PortComboBox.SelectedValue = portNames[0];
            }
            // Blank serial settings get the defaults 9600, 8, None and 1 in memory only; they
            // reach storage when OK calls Save.
            if(String.IsNullOrWhiteSpace(Properties.Settings.Default.Buadrate))
            {
                Properties.Settings.Default.Buadrate = "9600";
            }
            if(String.IsNullOrWhiteSpace(Properties.Settings.Default.Databits))
            {
                Properties.Settings.Default.Databits = "8";
            }
            if(String.IsNullOrWhiteSpace(Properties.Settings.Default.Parity))
            {
                Properties.Settings.Default.Parity = "None";
            }
            if(String.IsNullOrWhiteSpace(Properties.Settings.Default.Stopbits))
            {
                Properties.Settings.Default.Stopbits = "1";
            }
        }
        public void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // EventArrived is raised on a WMI thread, so the list is built here and handed to the
            // combo box through Dispatcher.Invoke.
            var portsList = SerialPort.GetPortNames();
            var sortedList = portsList.
            OrderBy(port => Convert.ToInt32(port.Replace("COM", String.Empty))).ToList();
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => 
            {
                PortComboBox.ItemsSource = sortedList;
            }));
        }
        private async void ConnectScannerOKButton_OnClick(object sender, RoutedEventArgs e)
        {
            await Task.Factory.StartNew(() =>
            {
                // With no port chosen the click does nothing and the window stays open.
                if(port != null && port.Length > 0)
                {
                    if (watcher != null)
                    {
                        watcher.Stop();
                        watcher.Dispose();
                    }
                    Properties.Settings.Default.Port = port;
                    Properties.Settings.Default.Save();
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Runs on the UI thread; this window is hidden rather than closed, and the
                        // main window is made visible.
                        MainWindow.SerialPortInitial(null);
                        Hide();
                        main.Visibility = Visibility.Visible;
                    }));
                }
            });
        }

        private void ConnectScannerCancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (watcher != null)
            {
                watcher.Stop();
                watcher.Dispose();
            }
            // Environment.Exit ends the whole process at once, main window included.
            Environment.Exit(0);
        }

        private async void PortComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The probe blocks on serial I/O, so it runs on a worker task and each control access
            // goes back through the dispatcher.
            await Task.Factory.StartNew(() =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    port = (sender as ComboBox).SelectedItem as string;
                }));
                // Only non-blank names containing "com" in any case are probed; the choice is also
                // copied into MainWindow.sps.PortComboBox.
                if (!String.IsNullOrWhiteSpace(port) && port.ToLower().Contains("com"))
                {
                    Trace.WriteLine("ConnectScanner:" + port);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.sps.PortComboBox.SelectedValue = port;
                    }));
                    if (isMS852(port))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ConnectScannerOKButton.IsEnabled = true;
                            IsMs852Label.Foreground = Brushes.Green;
                            IsMs852Label.Content = "MS852 scanner";
                            IsMs852Label.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ConnectScannerOKButton.IsEnabled = false;
                            IsMs852Label.Foreground = Brushes.Red;
                            IsMs852Label.Content = "Not MS852 scanner, please choose correct COM port";
                            IsMs852Label.Visibility = Visibility.Visible;
                        }));

                    }
                }
            });
        }
        /// <summary>
        /// Returns true only if the port answers the identify frame with a reply whose byte 2 is
        /// 0x07 and whose byte 6 has bit 0x20 set. Any exception is logged and gives false,
        /// including a reply too short to index. The busy indicator is cleared on both paths.
        /// </summary>
        private bool isMS852(string port)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(port))
                {
                    throw new ArgumentException("Value cannot be null or whitespace.", "port");
                }
                List<byte> bytesRec = null;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    busyIndicator.IsBusy = true;
                }));

                MainWindow.SerialPortInitial(port);
                
                //Link Layer
                bytesRec = MainWindow.SerialPortWrite(new List<byte>() { 0x02, 0x00, 0x03, 0x22, 0xFF, 0xDB, 0x03});
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    busyIndicator.IsBusy = false;
                }));
                if (bytesRec != null && bytesRec.Count() > 0)
                {
                    if (bytesRec[2].Equals(0x07))
                    {
                        if ((bytesRec[6] & 0x20) == 0x20)
                        {
                            return true;
                        }
                        return false;
                    }
                }
                return false;
            }
            catch (Exception x)
            {
                SiAuto.Main.LogException(x);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    busyIndicator.IsBusy = false;
                }));
                return false;
            }
        }

        /// <summary>
        /// Refills the list from the ports present now and selects the first one, ignoring the
        /// saved port.
        /// </summary>
        private async void RefreshPort_OnClick(object sender, RoutedEventArgs e)
        {
            var sortedList = SerialPort.
            GetPortNames().
            OrderBy(port => Convert.ToInt32(port.Replace("COM", String.Empty)));
            var portNames = sortedList.ToList();
            PortComboBox.ItemsSource = portNames;
            if (portNames.Count > 0)
            {
                PortComboBox.SelectedValue = portNames[0];
            }
        }


    }
}
