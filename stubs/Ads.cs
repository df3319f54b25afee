// Stand-ins for the ad and analytics SDK wrappers, services that are not rebuilt here: no ad is shown and
// no event is sent; each call writes one line on the console instead.
using System;

/// <summary>The interstitial ad.</summary>
public class GBNHZshow
{
	public static GBNHZshow Instance = new GBNHZshow ();

	public void Show (string placement)
	{
		Console.WriteLine ("ad: none shown at " + placement);
	}
}

/// <summary>The ad SDK's start-up; this one is loaded at once.</summary>
public static class GBNHZinit
{
	public static void AddOnLoadListener (Action<bool> listener)
	{
		listener (true);
	}

	public static void RemoveOnLoadListener (Action<bool> listener)
	{
	}
}

/// <summary>The analytics service.</summary>
public class LANRIDORFlurry
{
	public static LANRIDORFlurry Instance = new LANRIDORFlurry ();

	public void pSetEventStr (string name)
	{
		Console.WriteLine ("event: " + name);
	}
}
