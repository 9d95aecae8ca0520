using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Xml.Linq;
using Gurock.SmartInspect;

namespace fenlaria
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static SerialPortSettings sps;
        private static SerialPort serialPort;
        public Dictionary<ushort, basicSetting> AllParameter = new Dictionary<ushort, basicSetting>();

        public MainWindow()
        {
            InitializeComponent();
            sps = new SerialPortSettings();
            LoadParameters(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Parameters.xml"));
            AttributeDataGrid.ItemsSource = AllParameter.Values;
        }

        /// <summary>
        /// This fills AllParameter from the parameter file: each parameter's id, description and
        /// data type, and its values as code and shown text.
        /// </summary>
        private void LoadParameters(string path)
        {
            foreach (XElement parameter in XDocument.Load(path).Root.Elements("Parameter"))
            {
                basicSetting setting = new basicSetting((ushort)(int)parameter.Attribute("Id"), (string)parameter.Attribute("Description"));
                setting.myDataType = (basicSetting.dataType)Enum.Parse(typeof(basicSetting.dataType), (string)parameter.Attribute("DataType"));
                foreach (XElement value in parameter.Elements("Value"))
                {
                    setting.ValueDictionary.Add((string)value.Attribute("Code"), value.Value);
                }
                AllParameter.Add(setting.ID, setting);
            }
        }

        private void SerialPortSettingsButton_OnClick(object sender, RoutedEventArgs e)
        {
            sps.Show();
        }

        /// <summary>
        /// ConnectScanner and sps are only hidden, so the process would outlive this window;
        /// LeaveWindow's OK ends it.
        /// </summary>
        private void MainWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            new LeaveWindow().ShowDialog();
        }

        /// <summary>
        /// This closes the open port, then opens the given one, or the stored one when port is
        /// null, with the stored baud rate, data bits, parity and stop bits.
        /// </summary>
        public static void SerialPortInitial(string port)
        {
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Close();
                }
                serialPort = new SerialPort(port ?? Properties.Settings.Default.Port,
                    Convert.ToInt32(Properties.Settings.Default.Buadrate),
                    (Parity)Enum.Parse(typeof(Parity), Properties.Settings.Default.Parity),
                    Convert.ToInt32(Properties.Settings.Default.Databits),
                    (StopBits)Convert.ToInt32(Properties.Settings.Default.Stopbits));
                serialPort.ReadTimeout = 500;
                serialPort.Open();
            }
            catch (Exception x)
            {
                SiAuto.Main.LogException(x);
            }
        }

        /// <summary>
        /// This writes the bytes and reads back one reply frame: STX, a 2-byte length, then
        /// length + 1 more bytes. Reading ends at the frame's end or when a read times out.
        /// </summary>
        public static List<byte> SerialPortWrite(List<byte> bytes)
        {
            List<byte> reply = new List<byte>();
            try
            {
                serialPort.Write(bytes.ToArray(), 0, bytes.Count);
                while (reply.Count < 3 || reply.Count < ((reply[1] << 8) | reply[2]) + 4)
                {
                    reply.Add((byte)serialPort.ReadByte());
                }
            }
            catch (Exception x)
            {
                SiAuto.Main.LogException(x);
            }
            return reply;
        }
    }
}
