using TouchAlarm;
using Xunit;

namespace TouchAlarm.Tests
{
    public class LicenceStorageTests
    {
        // The licence state is kept in the registry as hex text; reading it back must give the same bytes.
        [Fact]
        public void HexTextRoundTripsTheStoredBytes()
        {
            byte[] data = { 0x00, 0x0A, 0x7F, 0xFF };
            string hex = ByteConverter.BytesToStrHexBytes(data);
            Assert.Equal("000A7FFF", hex);
            Assert.Equal(data, ByteConverter.StrHexBytesToBytes(hex));
            Assert.Equal(new byte[] { 0x00, 0x0A }, ByteConverter.StrHexBytesToBytes(hex, 2));
        }
    }
}
