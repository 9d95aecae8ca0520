using System;
using fenlaria;
using Xunit;

namespace Fenlaria.Tests
{
    public class Form1_UtilitiesTests
    {
        [Theory]
        // param and value already hex
        [InlineData("0x1a", "0xff", "B", "0x1A", "0xFF")]
        // one byte each
        [InlineData("17", "1", "B", "0x11", "0x01")]
        // 256 to 1023: F0, F1 or F2 from the high byte
        [InlineData("300", "1", "B", "0xF0 0x2C", "0x01")]
        [InlineData("600", "1", "B", "0xF1 0x58", "0x01")]
        [InlineData("1000", "1", "B", "0xF2 0xE8", "0x01")]
        // above 1023: F8 and two bytes
        [InlineData("1100", "1", "B", "0xF8 0x04 0x4C", "0x01")]
        // several numbers
        [InlineData("17 300", "1", "B", "0x11 0xF0 0x2C", "0x01")]
        // two-byte value, high byte first
        [InlineData("17", "300", "B", "0x11", "0x01 0x2c")]
        // type W: F4 before the param, a single value byte padded with 0x00
        [InlineData("17", "5", "W", "0xF4 0x11", "0x00 0x05")]
        [InlineData("17", "300", "W", "0xF4 0x11", "0x01 0x2c")]
        // type A: param wrapped in F6 … 01, the value led by its byte count
        [InlineData("17", "5", "A", "0xF6 0x11 0x01", "0x01 0x05")]
        [InlineData("17", "300", "A", "0xF6 0x11 0x01", "0x02 0x01 0x2c")]
        // empty value
        [InlineData("17", "", "B", "0x11", "")]
        public void AddParamAndValueMakesHexTokens(string param, string value, string type, string expectedParam, string expectedValue)
        {
            string[] output = Form1_Utilities.AddParamAndValue(param, value, (basicSetting.dataType)Enum.Parse(typeof(basicSetting.dataType), type));

            Assert.Equal(new[] { expectedParam, expectedValue }, output);
        }

        [Theory]
        // plain lead: 5 characters a group; a "-" between groups starts a new line
        [InlineData("11-01-12-05", "0x11 0x01\n0x12 0x05\n")]
        // F lead: 8 characters
        [InlineData("F0-2C-01", "0xF0 0x2C 0x01\n")]
        // F4 lead: 14 characters
        [InlineData("F4-00-11-00-05", "0xF4 0x00 0x11 0x00 0x05\n")]
        // F8 lead: 11 characters
        [InlineData("F8-04-4C-01", "0xF8 0x04 0x4C 0x01\n")]
        public void ParseParamDataSplitsGroupsByLead(string paramData, string expected)
        {
            Assert.Equal(expected, Form1_Utilities.ParseParamData(paramData));
        }
    }
}
