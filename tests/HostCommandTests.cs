using System.Collections.Generic;
using fenlaria;
using Xunit;

namespace Fenlaria.Tests
{
    public class HostCommandTests
    {
        [Fact]
        public void ProbeFrameIsWhatConnectScannerSends()
        {
            List<byte> frame = new HostCommand(new byte[] { 0x22 }, new byte[0]).fullPackaget();

            Assert.Equal(new byte[] { 0x02, 0x00, 0x03, 0x22, 0xFF, 0xDB, 0x03 }, frame);
        }

        [Fact]
        public void ChecksumCarriesIntoHighByte()
        {
            // 00 04 10 EC sums to 0x0100: the byte sum carries, and its complement's low byte
            // 0xFF plus 1 carries too, giving FF 00.
            List<byte> frame = new HostCommand(new byte[] { 0x10 }, new byte[] { 0xEC }).fullPackaget();

            Assert.Equal(new byte[] { 0x02, 0x00, 0x04, 0x10, 0xEC, 0xFF, 0x00, 0x03 }, frame);
        }
    }
}
