/*
 * Runs the menu scripts inside the test engine. Each constructor calls Engine.Reset before it
 * builds its scene, because xUnit creates a new instance of the class for every test. The tests
 * then drive clicks, touches or OnClick messages through frames. They check the clips each
 * AudioSource played and the scene names recorded in Application.loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	readonly MainButton play;
	readonly GameObject button;

	// A menu as its scene has it: an orthographic camera and the play button on layer 8 ahead of it.
	public MenuTests () {
		Engine.Reset();
		var camera = new GameObject("Menu Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographic = true;
		play = Menu();
		button = play.gameObject;
		// Only layer 8 counts: the second test moves the button to layer 0, and a click that lands
		// on it then loads nothing.
		button.layer = 8;
		button.AddComponent<Collider>();
		Engine.Frame();
	}

	MainButton Menu () {
		var menu = new GameObject("Play");
		menu.AddComponent<AudioSource>();
		var main = menu.AddComponent<MainButton>();
		main.clickClip = new AudioClip();
		main.bgMusic = Level.Prefab("Music");
		return main;
	}

	[Fact]
	public void ClickOnThePlayButtonStartsTheFirstLevel () {
		// A second menu is built, run for a frame and destroyed. Exactly one BGMusic object must
		// remain afterwards, so repeated menus never duplicate the music.
		var again = Menu();
		Engine.Frame();
		Object.Destroy(again.gameObject);
		Assert.Single(Engine.objects, o => o.name == "BGMusic");
		// The point (500, 400) lands on the button, while (100, 400) in the next test misses it.
		LevelTests.Click(500, 400);
		Assert.Equal(new[] { play.clickClip }, button.GetComponent<AudioSource>().played);
		Assert.Equal(new[] { "1" }, Application.loaded);
	}

	[Fact]
	public void ClicksOffTheButtonOrOnAnotherLayerDoNothingAndTouchesCount () {
		LevelTests.Click(100, 400);
		button.layer = 0;
		LevelTests.Click(500, 400);
		Assert.Empty(Application.loaded);
		button.layer = 8;
		// A touch in the Moved phase loads nothing; only a Began touch at the same point does.
		Input.touches = new[] { new Touch { position = new Vector2(500, 400), phase = TouchPhase.Moved } };
		Engine.Frame();
		Assert.Empty(Application.loaded);
		Input.touches = new[] { new Touch { position = new Vector2(500, 400), phase = TouchPhase.Began } };
		Engine.Frame();
		Assert.Equal(new[] { "1" }, Application.loaded);
	}

	[Fact]
	public void LevelButtonsAskForTheirScenes () {
		var select = new GameObject("Level 3");
		select.AddComponent<SelectLevelButtons>().level = 3;
		select.SendMessage("OnClick");
		// With loadedLevel set to 4, the "4" in the expected list shows that one button reloads
		// the current scene.
		Application.loadedLevel = 4;
		var buttons = new[] { 0, 1 }.Select(id => new GameObject("Button " + id).AddComponent<GUIButtons>()).ToArray();
		buttons[1].buttonID = 1;
		MainControl.startedAds = true;
		foreach (var b in buttons) b.gameObject.SendMessage("OnClick");
		MainControl.startedAds = false;
		foreach (var b in buttons) b.gameObject.SendMessage("OnClick");
		// The five OnClick messages produce only three loads, so some of the clicks made while ads
		// were started load nothing.
		Assert.Equal(new[] { "3", "4", "Level_Manager" }, Application.loaded);
	}
}
