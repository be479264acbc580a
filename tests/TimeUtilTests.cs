/*
 * Pins the text that TimeUtil's second and millisecond formatters are expected to produce,
 * including the cases where hours are left off.
 */
using Xunit;

public class TimeUtilTests {
	[Fact]
	public void SecondsPadMinutesAndSecondsAndShowHoursOnlyWhenAsked() {
		Assert.Equal("01 : 05", TimeUtil.FormatSecondToString(65));
		Assert.Equal("12 : 40", TimeUtil.FormatSecondToString(760));
		Assert.Equal("1 : 02 : 05", TimeUtil.FormatSecondToString(3725));
		// With hours turned off, a value of an hour or more is expected to give an empty string
		// rather than a clipped time.
		Assert.Equal("", TimeUtil.FormatSecondToString(3725, false));
	}

	[Fact]
	public void MilliSecondsShowTenthsHundredthsOrAllThreeDigits() {
		Assert.Equal("01 : 05:2", TimeUtil.FormatMilliSecondsToString(65230, 1));
		Assert.Equal("01 : 05:23", TimeUtil.FormatMilliSecondsToString(65230));
		Assert.Equal("01 : 05:07", TimeUtil.FormatMilliSecondsToString(65070));
		// At three digits, 5 ms is expected to be zero-padded to 005.
		Assert.Equal("01 : 05:005", TimeUtil.FormatMilliSecondsToString(65005, 3));
		Assert.Equal("01 : 05:050", TimeUtil.FormatMilliSecondsToString(65050, 3));
		Assert.Equal("01 : 05:230", TimeUtil.FormatMilliSecondsToString(65230, 3));
		// 3725000 ms is 1 h 2 min 5 s; with the hour flag left off, only the fraction part ":00"
		// is expected.
		Assert.Equal(":00", TimeUtil.FormatMilliSecondsToString(3725000));
		Assert.Equal("1 : 02 : 05:00", TimeUtil.FormatMilliSecondsToString(3725000, 2, true));
	}
}
