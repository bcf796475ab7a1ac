/*
 * Plays the example level through MainControl, RotateButtons and CullDistance with scripted
 * frames, touches, clicks and key presses, then checks shots, score bars, the end of the level and
 * the camera. xUnit makes a new instance for each test, so each test starts from a fresh Level
 * that resets the engine. Parallel runs are turned off because Engine, Input, Application and
 * LevelCompleted hold static state that all tests share.
 */
using UnityEngine;
using QualatraLevelCompleted;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests {
	readonly Level level = new Level();

	internal static void Near (Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");
	}

	/// <summary>
	/// The press lasts one frame, because Engine.Frame clears the input at its end.
	/// </summary>
	internal static void Click (float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButtonDown = true;
		Engine.Frame();
	}

	[Fact]
	public void TouchInTheZoneShootsAlongTheCameraRay () {
		Engine.Frame();
		Assert.Same(level.pivot.transform, level.camera.transform.parent);
		// On the 1000 by 800 screen this leaves 150 pixels on each side and 80 at the top and
		// bottom: x runs from 150 to 850 and y from 80 to 720. That is why the next test's touches
		// at x 100 and y 790 fall outside.
		Assert.Equal(new Rect(150, 80, 700, 640), level.control.shootZoneSize);
		Assert.Equal("Tries: 3", level.control.triesText.text);
		var ball = level.Touch(500, 400);
		// The camera sits at (0, 3, -10) and the pivot at the origin. The ball starts one unit
		// along that direction and moves along it at proyectileVelocity 3.
		var towardPivot = new Vector3(0, -3, 10).normalized;
		Near(new Vector3(0, 3, -10) + towardPivot, ball.transform.position);
		Near(towardPivot * 3, ball.GetComponent<Rigidbody>().velocity);
		Assert.Equal("Tries: 2", level.control.triesText.text);
	}

	[Fact]
	public void TouchesOutsideTheZoneNotBeganOrWithNoTriesShootNothing () {
		Engine.Frame();
		Assert.Null(level.Touch(100, 400));
		Assert.Null(level.Touch(500, 790));
		Assert.Null(level.Touch(500, 400, TouchPhase.Moved));
		level.control.triesLeft = 0;
		Assert.Null(level.Touch(500, 400));
	}

	[Fact]
	public void ScoreFillsTheStarBarsOneStarACycle () {
		level.control.score = 250;
		Engine.Run(0.25f);
		Assert.Equal("Score: 250", level.control.scoreText.text);
		Assert.Equal(1, level.control.Stars);
		Assert.Equal(0.75f, level.control.bars[1].ClipRect.width, 3);
		Engine.Run(1);
		Assert.Equal(1, level.control.Stars);
		level.control.score = 5000;
		Engine.Run(0.25f);
		Assert.Equal(2, level.control.Stars);
		Engine.Run(2);
		Assert.Equal(3, level.control.Stars);
	}

	[Fact]
	public void LastTryEndsTheLevelOnceWithTheResultAheadOfTheCameraAndFailsBelowTheFirstGoal () {
		level.control.triesLeft = 1;
		level.control.score = 50;
		level.Touch(500, 400);
		// Run(4.8f) is 96 frames of 0.05 s. The level must still exist then and be gone 0.3 s
		// later.
		Engine.Run(4.8f);
		Assert.True(level.control);
		Engine.Run(0.3f);
		Assert.False(level.control);
		Assert.Equal((0, 50, false), (LevelCompleted.stars, LevelCompleted.score, LevelCompleted.success));
		var result = GameObject.Find("Result(Clone)");
		Assert.Same(level.camera.transform, result.transform.parent);
		Near(Vector3.forward * 3, result.transform.localPosition);
		Engine.Run(6);
		Assert.Single(Engine.objects, o => o.name == "Result(Clone)");
	}

	[Fact]
	public void SecondGoalEndsTheLevelAfterTheCountdownThatAShotRestarts () {
		level.control.score = 200;
		Engine.Run(4);
		level.Touch(500, 400);
		Engine.Run(4);
		Assert.True(level.control);
		Engine.Run(1.5f);
		Assert.False(level.control);
		Assert.True(LevelCompleted.success);
	}

	[Fact]
	public void EscapeGoesBackUnlessAdsStarted () {
		Engine.Frame();
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Assert.Equal(new[] { "2" }, Application.loaded);
		MainControl.startedAds = true;
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		// The flag is reset before the assert, so a failure cannot leave the static flag set for
		// later tests.
		MainControl.startedAds = false;
		Assert.Single(Application.loaded);
	}

	[Fact]
	public void RotateButtonOrbitsTheCameraAndHoldsTheCountdownWhileHeld () {
		Engine.Frame();
		level.control.triesLeft = 0;
		level.control.secondsAfterLastTry = 2;
		level.rotate.SendMessage("OnButtonDown");
		Engine.Run(3);
		Assert.True(level.control);
		Assert.Equal(135, level.pivot.transform.eulerAngles.y, 1);
		// At 45 degrees a second for 3 s, the pivot turns 135 degrees, carrying the camera from
		// (0, 3, -10) to (-10 sin 135°, 3, -10 cos 135°).
		Near(new Vector3(-7.07f, 3, 7.07f), level.camera.transform.position);
		Near((level.pivot.transform.position - level.camera.transform.position).normalized, level.camera.transform.rotation * Vector3.forward);
		level.rotate.SendMessage("OnButtonUp");
		Engine.Run(3);
		Assert.False(level.control);
		Assert.Null(GameObject.Find("Rotate"));
	}

	[Fact]
	public void CullingCameraTakesTheLayerDistancesAndSpins () {
		var camera = new GameObject("Culling Camera");
		camera.AddComponent<Camera>();
		var cull = camera.AddComponent<CullDistance>();
		cull.distances = new float[32];
		Engine.Run(1);
		Assert.Same(cull.distances, camera.GetComponent<Camera>().layerCullDistances);
		Assert.Equal(10, camera.transform.eulerAngles.y, 2);
	}
}
