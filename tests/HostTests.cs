/*
 * Drives the command-line host: Program.Run takes a frame count and an optional direction, then
 * returns a status line. Frames add up across calls (30 then 60 gives 90), holding right moves the
 * player over 5 units, and bad input throws FormatException.
 */
using Xunit;

public class HostTests {
	[Fact]
	public void CommandsRunFramesAndPrintStatus() {
		TestScene.Empty();
		GameScene.Build();
		string first = Program.Run("30");
		string second = Program.Run("60 right");
		Assert.Contains("frame=30 level=0 ", first);
		Assert.Contains("frame=90 level=0 ", second);
		Assert.True(X(second) > X(first) + 5, first + "\n" + second);
		Assert.Throws<System.FormatException>(() => Program.Run("run"));
		Assert.Throws<System.FormatException>(() => Program.Run("5 sideways"));
	}

	/// <summary>
	/// Reads the number after "player=(" up to the next comma, using the invariant culture.
	/// </summary>
	static float X(string status) {
		int i = status.IndexOf("player=(") + 8;
		return float.Parse(status.Substring(i, status.IndexOf(',', i) - i), System.Globalization.CultureInfo.InvariantCulture);
	}
}
