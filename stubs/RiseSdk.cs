// Stand-in for the ad SDK: shows no ad and prints what was asked.
using System;

public class RiseSdk {
	public static readonly RiseSdk Instance = new RiseSdk();
	public void CloseBanner() { Console.WriteLine("ad: banner closed"); }
	public void ShowAd(string tag) { Console.WriteLine("ad: " + tag); }
}
