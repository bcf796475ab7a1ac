/*
 * Tests the house-ad banner on a screen 480 pixels wide. Each test builds the banner from an
 * inactive prefab, so its inspector values are in place before the copy's Awake runs. It then
 * drives the banner with frames and clicks and reads back its rectangle, GUI labels, opened links
 * and log lines.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HouseAdTests {
	readonly QualatraHouseAd ad;

	// The banner object as its scene has it, with its inspector values set before Awake.
	public HouseAdTests () {
		Engine.Reset();
		// This is set after Engine.Reset, which puts the width back to 1000.
		Screen.width = 480;
		var prefab = Level.Prefab("House Ad");
		var banner = prefab.AddComponent<QualatraHouseAd>();
		banner.bannerAndroid = new[] { new Texture2D(320, 50), new Texture2D(320, 50) };
		banner.bannerAndroidLink = new[] { "com.first", "com.second" };
		banner.myGuiStyle = new GUIStyle();
		ad = UnityEngine.Object.Instantiate(prefab).GetComponent<QualatraHouseAd>();
		Engine.Frame();
	}

	Rect Banner () {
		return (Rect)typeof(QualatraHouseAd).GetField("rectBanner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad);
	}

	[Fact]
	public void ShownBannerAnswersUntilRemoved () {
		Assert.Equal("adNotOK", ad.CheckAd());
		ad.ShowAd();
		Assert.Equal("adOK", ad.CheckAd());
		ad.RemoveAd();
		Assert.Equal("adNotOK", ad.CheckAd());
		ad.testBannerOnStart = true;
		var shownOnStart = UnityEngine.Object.Instantiate(ad.gameObject).GetComponent<QualatraHouseAd>();
		Engine.Frame();
		Assert.Equal("adOK", shownOnStart.CheckAd());
	}

	[Fact]
	public void BannerIsScaledToTheScreenAndPlaced () {
		ad.ShowAd();
		Engine.Frame();
		// This fits the 320 by 50 art scaled by 480 / 320 = 1.5 to 75 pixels high, with 800 - 75 =
		// 725 placing it at the bottom of the screen.
		Assert.Equal(new Rect(0, 725, 480, 75), Banner());
		Assert.Equal(("kha", 787f), (GUI.labels[0].text, GUI.labels[0].position.y));
		ad.SetPosition("top");
		Engine.Frame();
		Assert.Equal(new Rect(0, 0, 480, 75), Banner());
		Assert.Equal(0, GUI.labels[0].position.y);
		Screen.dpi = 10;
		Engine.Frame();
		Assert.Equal(480 / 2.3f, Banner().width, 3);
		Application.platform = RuntimePlatform.WindowsEditor;
		Screen.width = 600;
		Engine.Frame();
		// 600 / 320 × 50 = 93.75.
		Assert.Equal(new Rect(0, 0, 600, 93.75f), Banner());
	}

	[Fact]
	public void ClickOnTheBannerOpensItsStorePageOnce () {
		ad.ShowAd();
		// Mouse y 30 counts from the bottom; GUI.Button turns it into 800 - 30 = 770, which lies
		// inside the banner's 725 to 800.
		LevelTests.Click(240, 30);
		var link = ad.myGuiStyle.normal.background == ad.bannerAndroid[0] ? "com.first" : "com.second";
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=" + link }, Application.opened);
		LevelTests.Click(240, 400);
		ad.RemoveAd();
		LevelTests.Click(240, 30);
		Assert.Single(Application.opened);
	}

	[Fact]
	public void DebugLinesGoToTheLogAndTheStreamer () {
		ad.debug = ad.printDebugLog = ad.printDebugStreamer = true;
		// Debug.Log writes to Console.Out, so swapping the writer captures the log lines; the
		// original writer is restored before the asserts.
		TextWriter output = Console.Out, log = new StringWriter();
		Console.SetOut(log);
		ad.ShowAd();
		Console.SetOut(output);
		Assert.Contains("Qualatra House Ad - Create House Ad Banner", DebugStreamer.messages);
		Assert.Contains("Qualatra House Ad - Create House Ad Banner", log.ToString());
	}
}
