/*
 * Turns millisecond or second counts into zero-padded clock strings; FormatMilliSecondsToString
 * splits off the fraction and hands whole seconds to FormatSecondToString.
 */
using System;

public class TimeUtil

{
	private TimeUtil()
	{
	}

	private const string ZERO = "0";
	private const string DOUBLE_ZERO = "00";
	
	/// <summary>
	/// For 65432 with defaults, second is 65 and the fraction 432 drops to 43, giving "01 : 05:43".
	/// </summary>
	public static string FormatMilliSecondsToString(int time, int milliSecondsDigitNum = 2,bool isShowHour = false)
	{
		int second = time / 1000;
		int milliSecond = time % 1000;
		if (milliSecondsDigitNum == 1)
		{
			milliSecond = milliSecond/100;
			return String.Format("{0}:{1}",FormatSecondToString(second,isShowHour),milliSecond);
		}

		if (milliSecondsDigitNum == 2)
		{
			milliSecond = milliSecond/10;
			return String.Format("{0}:{1}", FormatSecondToString(second,isShowHour), milliSecond < 10 ? ZERO+ milliSecond : milliSecond.ToString());
		}

		// Any digit count other than 1 or 2 keeps all three digits, padded so 5 becomes "005".
		return String.Format("{0}:{1}", FormatSecondToString(second,isShowHour),
		                     milliSecond < 10 ? DOUBLE_ZERO+ milliSecond : (milliSecond < 100) ?  ZERO+ milliSecond : milliSecond.ToString());
	}

	/// <summary>
	/// 格式化时间
	/// </summary>
	/// <param name="seconds"></param>
	/// <param name="isShowHour">是否显示小时</param>
	/// <returns></returns>
	public static string FormatSecondToString(int seconds,bool isShowHour = true)
	{
		int minute = seconds / 60;
		int second = seconds - minute * 60;
		// Stays empty when the minute count reaches 60 and isShowHour is false.
		string formatStr = string.Empty;
		if (minute < 60)
		{
			formatStr = String.Format("{0} : {1}", minute < 10 ? ZERO+ minute : minute.ToString(),
			                          second < 10 ? ZERO+ second : second.ToString());
		}
		else if(isShowHour)
		{
			// For 3725 seconds, hour is 1 and minute drops from 62 to 2, giving "1 : 02 : 05".
			int hour = seconds / (3600);
			minute = minute - hour * 60;
			formatStr = String.Format("{0} : {1} : {2}", hour, minute < 10 ? ZERO+ minute : minute.ToString(),
			                          second < 10 ? ZERO+ second : second.ToString());
		}

		return formatStr;
	}
}
