// Stand-ins for the game's wrappers of outside services (Flurry analytics, ads), which are not
// rebuilt here: they send nothing and show no ad, and say on the console what they were handed.
using System;

public class LANRIDORFlurry {
	public static LANRIDORFlurry Instance { get; } = new LANRIDORFlurry();
	public void pSetEventStr(string name) => Console.WriteLine("analytics stand-in: event \"" + name + "\" not sent");
}

public class GBNHZshow {
	public static GBNHZshow Instance { get; } = new GBNHZshow();
	public void Show(string placement) => Console.WriteLine("ad stand-in: no ad shown for \"" + placement + "\"");
}
