/*
 * Checks how the targets of a built level react to collisions. Hit sends OnCollisionEnter with an
 * impact force along x and a striker carrying the given tag. The tests then check the score, which
 * objects are deactivated, and where the explosion and the exploder end up. The last test checks
 * that CoolExplosion fades its material while a sound or animation plays.
 */
using UnityEngine;
using Xunit;

public class TargetTests {
	/// <summary>
	/// A field initializer, so every test gets its own Level.
	/// </summary>
	readonly Level level = new Level();

	static void Hit (CollisionEvents target, float force, string tag = "Untagged") {
		var by = new GameObject("Stone") { tag = tag }.AddComponent<Collider>();
		target.gameObject.SendMessage("OnCollisionEnter", new Collision { impactForceSum = new Vector3(force, 0, 0), collider = by });
		// The stone is destroyed right after the message, so a hit leaves no object behind.
		Object.Destroy(by.gameObject);
	}

	[Fact]
	public void HitsWearTheBlockDownUntilItBreaks () {
		Engine.Frame();
		// A force of 3 adds 30 and leaves the block standing. A further 2.5 adds 100 and breaks
		// it, so wear builds up across hits.
		Hit(level.block, 3);
		Assert.Equal(30, level.control.score);
		Assert.True(level.block.gameObject.activeInHierarchy);
		Hit(level.block, 2.5f);
		Assert.Equal(130, level.control.score);
		Assert.False(level.block.gameObject.activeInHierarchy);
	}

	[Fact]
	public void BallHitExplodesTheBombAndFiresTheExploder () {
		Engine.Frame();
		// The crate sits at (2, 0, 1.5), in front of the explosion point (2, 0, 0), so it should
		// be pushed along +z only.
		var crate = Level.Target("Crate", new Vector3(2, 0, 1.5f)).GetComponent<Rigidbody>();
		Hit(level.bomb, 1, "Ball");
		Assert.Equal(110, level.control.score);
		Assert.Equal(new Vector3(2, 0, 0), GameObject.Find("Explosion(Clone)").transform.position);
		Assert.True(crate.velocity.z > 0 && crate.velocity.x == 0);
		Assert.Equal(new Vector3(2, 0, 0), level.exploder.transform.position);
		// The ball hit takes out the bomb, the crystal and the crate together.
		Assert.False(level.bomb.gameObject.activeInHierarchy || level.crystal.gameObject.activeInHierarchy || crate.gameObject.activeInHierarchy);
	}

	[Fact]
	public void BreakingHitExplodesTheBombEvenWithNoExploder () {
		// With no exploder, a force-6 hit still spawns the explosion, scores 100 and leaves the
		// crystal standing.
		Object.Destroy(level.exploder);
		Engine.Frame();
		Hit(level.bomb, 6);
		Assert.Equal(100, level.control.score);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.False(level.bomb.gameObject.activeInHierarchy);
		Assert.True(level.crystal.gameObject.activeInHierarchy);
	}

	[Fact]
	public void CrystalShattersOnABallHitOrABreakingHit () {
		Engine.Frame();
		// The exploder starts inactive; the ball hit on the crystal reactivates it, sets its
		// radius to 0.5 and its force to 2, and moves it to the crystal.
		level.exploder.SetActive(false);
		Hit(level.crystal, 1, "Ball");
		Assert.Equal(110, level.control.score);
		var exploder = level.exploder.GetComponent<ExploderObject>();
		Assert.Equal((0.5f, 2f, true), (exploder.Radius, exploder.Force, level.exploder.activeInHierarchy));
		Assert.Equal(level.crystal.transform.position, level.exploder.transform.position);
		Assert.False(level.crystal.gameObject.activeInHierarchy);
		Assert.True(level.bomb.gameObject.activeInHierarchy);
		level.crystal.gameObject.SetActive(true);
		// The reactivated crystal breaks on a force-6 hit, which adds 100: 110 becomes 210.
		Hit(level.crystal, 6);
		Assert.Equal(210, level.control.score);
		Assert.False(level.crystal.gameObject.activeInHierarchy);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void ExplosionFadesWhileItsSoundOrAnimationPlays (int soundsActive) {
		// SoundsActive picks what keeps the effect alive: with 1 the AudioSource is playing, with
		// 0 the Animation is.
		PlayerPrefs.SetInt("SoundsActive", soundsActive);
		var effect = new GameObject("Effect");
		var sound = effect.AddComponent<AudioSource>();
		var animation = effect.AddComponent<Animation>();
		sound.isPlaying = soundsActive == 1;
		animation.isPlaying = soundsActive == 0;
		var material = effect.AddComponent<Renderer>().material;
		effect.AddComponent<CoolExplosion>();
		Engine.Run(0.5f);
		// After 0.5 seconds of simulated time the material's _Cutoff stands at 0.5.
		Assert.Equal(0.5f, material.GetFloat("_Cutoff"), 3);
		sound.isPlaying = animation.isPlaying = false;
		Engine.Frame();
		// Once neither the sound nor the animation plays, one frame is enough to destroy the
		// effect.
		Assert.False(effect);
	}
}
