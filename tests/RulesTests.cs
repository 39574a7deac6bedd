/*
 * Checks the exact text of money formatting, big-integer arithmetic and the countdown.
 */
using SydaTia.Game;
using Xunit;

public class RulesTests
{
    [Theory]
    [InlineData("999", "999")]
    [InlineData("1999999", "1.99M")]
    [InlineData("1000000000000000", "1.00aa")]
    public void FormatBigMoney_IsPlainUnderAThousand_ElseCutToTwoDecimalsAndAUnit(string value, string text)
    {
        Assert.Equal(text, new BigInteger(value).FormatBigMoney());
    }

    [Fact]
    public void BigInteger_ReckonsBeyondLong_AndItsUnitsGoOnPastAz()
    {
        BigInteger big = new BigInteger("99999999999999999999");
        Assert.Equal("100000000000000000000", (big + 1).ToString());
        Assert.Equal("-99999999999999999999", (-big).ToString());
        Assert.Equal("33333333333333333333", (big / 3).ToString());
        Assert.Equal("199999999999999999998", (2 * big).ToString());
        Assert.True(big - big == 0);
        Assert.True(big > 5 && !(big <= 5));
        // Ten to the 93rd is 26 three-digit steps past aa at ten to the 15th, so the unit after az
        // is ba.
        Assert.Equal("1.00ba", new BigInteger("1" + new string('0', 93)).FormatBigMoney());
    }

    [Fact]
    public void CountDown_IsHoursMinutesSeconds()
    {
        // 3725 seconds is 3600 + 120 + 5: one hour, two minutes and five seconds, each padded to
        // two digits.
        Assert.Equal("01:02:05", DigitMgr.S.GetCountDownBySum(3725));
    }
}
