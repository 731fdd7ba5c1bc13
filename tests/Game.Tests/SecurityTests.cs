// The rules 002_lormevex's jobs rest on: scrambled values (Sint/Slong/Sfloat) and the server hashing/encryption helpers.
using Xunit;

public class SecurityTests
{
    [Fact]
    public void ScrambledValuesReadBackAndReadZeroOnceAltered()
    {
        Sint i = 12345;
        Slong l = 9876543210L;
        Sfloat f = 2.5f;
        Assert.Equal(12345, (int)i);
        Assert.Equal(9876543210L, (long)l);
        Assert.Equal(2.5f, (float)f);

        // Changing any one stored word must make the read give 0, not a wrong value.
        i._value[0]++;
        l._value[1]++;
        f._value[0]--;
        Assert.Equal(0, (int)i);
        Assert.Equal(0L, (long)l);
        Assert.Equal(0f, (float)f);
    }

    [Fact]
    public void EncryptDataAndShaMatchTheServerFormulas()
    {
        Assert.Equal("lAvAco+wplM=", SecurityData.EncryptData("", "YOUR_ENCRYPTION_KEY_HERE", "PWIV409f"));
        // This is the standard SHA-1 vector for "abc", given as lowercase hex.
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", SecurityData.SHAstring("abc"));
    }

    [Fact]
    public void DecryptDataReadsBackWhatEncryptDataWrote()
    {
        // The round trip must return the exact text, separator included.
        string sealedText = SecurityData.EncryptData("12345@_@0", "YOUR_ENCRYPTION_KEY_HERE", "PWIV409f");
        Assert.Equal("12345@_@0", SecurityData.DecryptData(sealedText, "YOUR_ENCRYPTION_KEY_HERE", "PWIV409f"));
    }
}
