/*
 * Runs the program's console entry point on scripted input lines and checks the text it prints:
 * scene headers ("== scene"), lines marked + or - as objects come and go, field readouts, and "?"
 * for lines it can't read. Start swaps the console reader and writer around Program.Main.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest {
	// Runs the start on these lines of input; returns what it printed.
	static string Start(string input) {
		var output = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetIn(new StringReader(input));
		System.Console.SetOut(output);
		try {
			Program.Main();
		}
		finally {
			// Restoring the output in finally keeps the test runner's console usable even when
			// Main throws.
			System.Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void S1_TheStartRunsTheMenuIntoALevelAndPlaysOnThere() {
		// The script mixes keys, menu clicks and waits, plus one unreadable line that must come
		// back echoed after "?".
		string shown = Start("Space\n\nMouse0\nclick NewGame\nwait 30\nwait 45\nMouse0\n\nMouse0\nwait 200\nW\nW\nbogus line\nwait 60\nEscape\n");
		Assert.Contains("== scene Main Menu\n+ MainMenu\n- LogoScreen\n+ WaitingScreen", shown);
		Assert.Contains("+ Title\n+ PauseMenu", shown);
		Assert.Contains("+ LoadingScreen\n== scene PreLevel1", shown);
		Assert.Contains("+ DFELogo", shown);
		Assert.Contains("- DFELogo\n+ ROOTLogo\n- ROOTLogo", shown);
		Assert.Contains("healthText: 100", shown);
		Assert.Contains("? bogus line", shown);
		Assert.Contains("+ PauseMenu", shown.Substring(shown.IndexOf("PreLevel1")));
		Assert.Equal("PreLevel1", Play.Scene);
		Assert.Equal(0f, Time.timeScale);

		// A second run in the same test, this time asking the level menu for a scene that doesn't
		// exist: the error is printed, no scene header follows, and the menu scene stays loaded.
		shown = Start("Space\n\nMouse0\nclick OpenLevelMenu\nclick SetScene Nowhere\nclick LoadLevel\nwait 25\n");
		Assert.Contains("Level 'Nowhere' couldn't be loaded", shown);
		Assert.DoesNotContain("== scene Nowhere", shown);
		Assert.Equal("Main Menu", Play.Scene);
	}
}
