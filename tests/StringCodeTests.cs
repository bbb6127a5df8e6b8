/*
 * Checks the two encodings of the server codec. Each must round-trip its text, and each must
 * reject altered input in its own way. The random character table is initialised per test, before
 * anything is encoded.
 */
using Xunit;

// The server protocol's codec.
public class StringCodeTests
{
    /// <summary>
    /// xUnit constructs a new instance for each test, so the table is set up before every test.
    /// </summary>
    public StringCodeTests() => StringCode.initcharrndtable();

    [Fact]
    public void Base64TextRoundTripsAndRejectsChangedOrShortText()
    {
        string encoded = StringCode.encodebase64str("savevar&avg1&玩家&name&試玩玩家&1");
        Assert.Equal("savevar&avg1&玩家&name&試玩玩家&1", StringCode.decodebase64str(encoded));

        // Replaces one character with one guaranteed to differ, 'B' if it was 'A', otherwise 'A'.
        string changed = encoded.Substring(0, 10) + (encoded[10] == 'A' ? 'B' : 'A') + encoded.Substring(11);
        Assert.Equal("nodata", StringCode.decodebase64str(changed));
        Assert.Equal("nodata", StringCode.decodebase64str(encoded.Substring(0, 8)));
    }

    [Fact]
    public void CommandRoundTripsWithItsSendIdAndRejectsABrokenChecksum()
    {
        string encoded = StringCode.encodestr("loadvar&avg1&player&jomoney", 4021);
        Assert.Equal("loadvar&avg1&player&jomoney", StringCode.decodestr(encoded));
        Assert.Equal(4021, StringCode.decodesendid);

        // An altered character yields an empty string here, where the base64 path returns
        // "nodata".
        Assert.Equal(string.Empty, StringCode.decodestr(encoded.Substring(0, 20) + "@" + encoded.Substring(21)));
    }
}
