using System.Collections.Generic;

// The on-screen debug lines; QualatraHouseAd adds its own when printDebugStreamer is set.
public class DebugStreamer {
	public static List<string> messages = new List<string>();
}
