/*
 * Checks that a file-name format fills its date, time, ID and serial tokens from the given time
 * and device, with the slashes removed from both device values.
 */
using System;
using VelleNix;
using Xunit;

namespace CalvaRa.Tests
{
    public class FileNameParseTests
    {
        [Fact]
        public void DeviceAndDateTokensAreFilledAndInvalidCharactersStripped()
        {
            Device device = new MiWiDevice { ID = "Lab/Room", SerialNumber = "10/02" };
            string name = FileNameParse.ParseFileName("[yyyy-m-d]_[DeviceID]_[SerialNumber]_[h-n-s]", device, new DateTime(2026, 3, 5, 14, 7, 9));
            Assert.Equal("2026-3-5_LabRoom_1002_14-7-9", name);
        }
    }
}
