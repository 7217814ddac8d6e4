/*
 * Builds the Main Menu scene in code and gives settings colour tabs their swatches. MainMenu puts
 * MainMenuControl and MainMenuVariables on one object and points each at the other. It shares one
 * AudioSource between them and fills both from menuLengths. It then hides every listed panel and
 * each level lock and labels the first ten level name texts. Swatches is also called when the
 * Player's GUIControl is built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static readonly Dictionary<string, int> menuLengths = new Dictionary<string, int> {
		{ "KeyText", 25 }, { "levelNameText", 10 }, { "LevelLocks", 10 }, { "levelScreenshot", 11 },
		{ "levelHostiles", 10 }, { "levelThreat", 10 }, { "levelDetection", 10 }, { "levelTime", 10 },
	};

	// The Main Menu: one object holding MainMenuControl and MainMenuVariables, joined, with the panels and widgets.
	public static MainMenuControl MainMenu() {
		GameObject menu = Node("MenuControl");
		var control = menu.AddComponent<MainMenuControl>();
		var variables = menu.AddComponent<MainMenuVariables>();
		// The two scripts are cross-linked: control reaches the variables through pcscr, and the
		// variables reach the control through GUIscr.
		control.pcscr = variables;
		variables.GUIscr = control;
		control.MusicLoop = Node("MusicLoop", menu.transform).AddComponent<AudioSource>();
		// The same AudioSource serves as the control's MusicLoop and the variables' LoopMusic.
		variables.LoopMusic = control.MusicLoop;
		variables.LevelGeo = Node("LevelGeo").AddComponent<Renderer>();
		variables.LevelGeo.material = new Material { name = "LevelGeo" };
		Fill(control, menuLengths);
		Fill(variables, menuLengths);
		foreach (Text key in variables.KeyText) key.transform.parent = control.GameplayTab.transform;
		Swatches(control.PrimSwatches, control.SecSwatches, control.ColorTab);
		foreach (GameObject panel in new[] { control.MainMenu, control.Title, control.QuitMenu, control.SettingsMenu, control.PauseMenu,
			control.GameplayTab, control.AudioTab, control.RenderingTab, control.ColorTab, control.BindPopUp, control.SaveChangesPopUp,
			control.SaveColorsPopUp, control.TabsWindow, control.LevelMenu, control.LoadingScreen, control.Credits,
			control.TutorialPropmtMenu, control.TutorialMenu, control.WaitingScreen, variables.blackTheme, variables.classicTheme })
			panel.SetActive(false);
		foreach (GameObject levelLock in control.LevelLocks) levelLock.SetActive(false);
		// Needs levelNameText to hold at least ten entries, as menuLengths gives. Slot 0 reads
		// "Level 1" and slot 9 reads "Level 10".
		for (int i = 0; i < 10; i++) control.levelNameText[i].text = "Level " + (i + 1);
		return control;
	}

	static readonly Color[] swatchColors = {
		new Color(0, 0, 0), new Color(1, 1, 1), new Color(1, 0, 0), new Color(1, 0.5f, 0),
		new Color(1, 1, 0), new Color(0, 1, 0), new Color(0, 1, 1), new Color(0, 0, 1),
	};

	// The colour swatches of a settings menu's colour tab: children "0" to "7", each an Image of its preset colour.
	static void Swatches(GameObject primary, GameObject secondary, GameObject tab) {
		// Both swatch sets are moved under the tab. Each gets eight children named 0 to 7,
		// coloured from swatchColors in order, black at 0 through blue at 7.
		foreach (GameObject swatches in new[] { primary, secondary }) {
			swatches.transform.parent = tab.transform;
			for (int i = 0; i < 8; i++) Node("" + i, swatches.transform).AddComponent<Image>().color = swatchColors[i];
		}
	}
}
