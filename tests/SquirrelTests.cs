/*
 * Builds a squirrel with a disabled NavMeshAgent, an Animator, an AudioSource and a nut at (0, 0,
 * 5). The tests read the animator parameters from animator.values, the agent's enabled flag and
 * destination, and the clips played.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class SquirrelTests {
	readonly Squirrel squirrel;
	readonly NavMeshAgent agent;
	readonly Animator animator;
	readonly AudioSource sound;
	readonly GameObject nut;

	public SquirrelTests () {
		Engine.Reset();
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(10, 5, 0);
		camera.AddComponent<Camera>();
		var body = new GameObject("Squirrel");
		agent = body.AddComponent<NavMeshAgent>();
		// The agent starts disabled; a walk enables it, and arriving disables it again.
		agent.enabled = false;
		animator = body.AddComponent<Animator>();
		sound = body.AddComponent<AudioSource>();
		squirrel = body.AddComponent<Squirrel>();
		squirrel.eatSound = new AudioClip();
		squirrel.cheerSounds = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		squirrel.eatParticle = body.AddComponent<ParticleSystem>();
		nut = new GameObject("Nut");
		nut.transform.position = new Vector3(0, 0, 5);
		squirrel.nut = nut;
		Engine.Frame();
	}

	[Fact]
	public void WalksToTheNutAndEatsIt () {
		squirrel.GoToPoint(nut.transform);
		// Setting isOnOffMeshLink makes the next frame set "jump" as well as "walking".
		agent.isOnOffMeshLink = true;
		Engine.Frame();
		Assert.Equal((true, true, true), (animator.values["walking"], animator.values["jump"], agent.enabled));
		Assert.False(animator.values.ContainsKey("eat"));
		// The loop stops once the agent disables itself on arrival; the 100-frame cap ends the
		// test if it never arrives.
		for (int frame = 0; frame < 100 && agent.enabled; frame++) Engine.Frame();
		Assert.Equal((true, false, false), (animator.values["eat"], animator.values["walking"], agent.enabled));
		Assert.True((squirrel.transform.position - nut.transform.position).magnitude < 0.5f);
		Assert.Equal(new[] { squirrel.eatSound }, sound.played);
		// One simulated second lets waitTime reach about 1, checked to one decimal place.
		Engine.Run(1);
		Assert.Equal(1f, (float)animator.values["waitTime"], 1);
		squirrel.DestroyNut();
		// Unity's bool conversion of an object is false once the object is destroyed.
		Assert.False(nut);
	}

	[Fact]
	public void CelebratesOnceUntilIdleAndWalksWhenItChecksForTheNut () {
		squirrel.Celebrate();
		// The squirrel sits at the origin and the camera at (10, 5, 0). Facing the camera with
		// height ignored gives a yaw of 90 and a pitch of 0.
		Assert.Equal(90, squirrel.transform.eulerAngles.y, 2);
		Assert.Equal(0, squirrel.transform.eulerAngles.x, 2);
		Assert.Contains((float)animator.values["cheerType"], new[] { 0f, 1f });
		// Once the values are cleared, a second Celebrate and a GoToPoint record nothing. Only
		// CheckForNut starts a walk, and only ReturnIdle allows cheering again.
		animator.values.Clear();
		squirrel.Celebrate();
		squirrel.GoToPoint(nut.transform);
		Assert.Empty(animator.values);
		squirrel.CheckForNut();
		Assert.Equal(true, animator.values["walking"]);
		Assert.Equal(nut.transform.position, agent.destination);
		squirrel.ReturnIdle();
		squirrel.Celebrate();
		Assert.Equal(true, animator.values["cheers"]);
	}

	[Fact]
	public void AnimationEventsShowTheNutAndPlayTheirEffects () {
		squirrel.Eating();
		Assert.True(squirrel.eatParticle.isPlaying);
		Assert.Equal(90, squirrel.transform.eulerAngles.y, 2);
		squirrel.DisappearNut();
		Assert.False(nut.activeInHierarchy);
		squirrel.AppearNut();
		Assert.True(nut.activeInHierarchy);
		squirrel.Applause();
		squirrel.Continue();
		squirrel.Joy();
		var cheers = squirrel.cheerSounds;
		// The three calls play four clips in this order, so one of them plays two.
		Assert.Equal(new[] { cheers[0], cheers[2], cheers[2], cheers[1] }, sound.played);
	}
}
