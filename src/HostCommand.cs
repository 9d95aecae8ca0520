/*
 * Builds one host command frame: STX 0x02, a two-byte length, the id bytes, the data bytes, a
 * two-byte checksum and ETX 0x03. The constructor computes the length and checksum once, and
 * fullPackaget concatenates the stored pieces. Construction errors are only logged, so a command
 * whose constructor failed later makes fullPackaget return null.
 */
using System.Collections.Generic;
using System.Linq;
using Gurock.SmartInspect;

namespace fenlaria
{
    class HostCommand
    {
        private byte[] length;
        private byte[] data;
        private byte[] checkSum;
        private byte[] id;
        private byte[] STX = new byte[] { 0x02 };
        private byte[] ETX = new byte[] { 0x03 };
        public HostCommand(byte[] id, byte[] data)
        {
            try
            {
                this.id = id;
                this.data = data;
                length = new byte[2];
                // Length is data length plus 3 whatever the id length; reversing turns the
                // little-endian bytes BitConverter gives on usual Windows machines into high byte
                // first.
                byte[] len = System.BitConverter.GetBytes((short)(data.Length + length.Length + 1));
                System.Array.Reverse(len);
                length[0] = len[0];
                length[1] = len[1];
                var input = length.Concat(id).Concat(data).ToArray();
                checkSum = GetChecksum(input);
            }
            catch (System.Exception x)
            {
                SiAuto.Main.LogException(x);
            }

            
        }
        public List<byte> fullPackaget()
        {
            try
            {
                return STX.Concat(length).Concat(id).Concat(data).Concat(checkSum).Concat(ETX).ToList();
            }
            catch (System.Exception x)
            {
                SiAuto.Main.LogException(x);
                return null;
            }
        }

        /// <summary>
        /// Returns the 16-bit two's complement of the byte sum of length, id and data, high byte
        /// first: both bytes are inverted, then one is added with carry. For length 00 03, id 22
        /// and no data, the sum is 0x0025 and the checksum is FF DB.
        /// </summary>
        private byte[] GetChecksum(byte[] data)
        {//Checksum Calculator
            byte[] sum = new byte[2];
            for (int i = 0; i < data.Length; i++)
            {
                if (sum[1] + data[i] > 0xFF)
                    sum[0] += 0x01;
                sum[1] += data[i];
            }
            byte[] xor = new byte[] { 0xFF, 0xFF };
            byte[] _checksum = new byte[2];
            _checksum[0] = (byte)(sum[0] ^ xor[0]);
            _checksum[1] = (byte)(sum[1] ^ xor[1]);
            if (_checksum[1] == 0xFF)
            {
                _checksum[0]++;
                _checksum[1] = 0x00;
            }
            else
            {
                _checksum[1]++;
            }
            return _checksum;
        }

    }
}
