// The start: does the host's part for one level, building its objects in code as its scene would, then plays it
// through with touches and hits, and prints what the scripts of src/ make of them.
using System;
using System.Linq;
using UnityEngine;
using QualatraLevelCompleted;

public class Level {
	public GameObject camera, pivot, exploder, rotate;
	public MainControl control;
	public CollisionEvents block, bomb, crystal;

	public Level () {
		Engine.Reset();
		pivot = new GameObject("Pivot");
		camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 3, -10);
		camera.AddComponent<Camera>();
		var ball = Prefab("Ball");
		ball.tag = "Ball";
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		control = camera.AddComponent<MainControl>();
		control.triesLeft = 3;
		control.proyectileVelocity = 3;
		control.levelCompleted = Prefab("Result");
		control.proyectile = ball;
		control.pivot = pivot.transform;
		control.scoreText = new GameObject("Score").AddComponent<tk2dTextMesh>();
		control.triesText = new GameObject("Tries").AddComponent<tk2dTextMesh>();
		control.bars = new[] { "Star 1", "Star 2", "Star 3" }.Select(n => new GameObject(n).AddComponent<tk2dClippedSprite>()).ToArray();
		control.objetiveScores = new[] { 100, 200, 300 };
		control.shootZoneSize = new Rect(0, 80, 0, 0);
		exploder = new GameObject("Exploder");
		exploder.AddComponent<ExploderObject>();
		rotate = new GameObject("Rotate");
		var button = rotate.AddComponent<RotateButtons>();
		button.pivot = pivot.transform;
		button.direction = 1;
		button.rotationVelocity = 45;
		block = Target("Block", new Vector3(-2, 0, 0));
		bomb = Target("Bomb", new Vector3(2, 0, 0));
		bomb.isBomb = true;
		bomb.bombForce = 10;
		bomb.bombRadius = 3;
		bomb.explosionPrefab = Prefab("Explosion");
		crystal = Target("Crystal", new Vector3(4, 0, 0));
		crystal.isCristal = true;
	}

	// A prefab is an inactive object: frames run only its copies.
	public static GameObject Prefab (string name) {
		var prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	public static CollisionEvents Target (string name, Vector3 position) {
		var target = new GameObject(name);
		target.transform.position = position;
		target.AddComponent<Rigidbody>();
		target.AddComponent<Collider>();
		return target.AddComponent<CollisionEvents>();
	}

	// Touches the screen at (x, y) for one frame and gives back the ball it shot, if any.
	public GameObject Touch (float x, float y, TouchPhase phase = TouchPhase.Began) {
		Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
		Engine.Frame();
		return GameObject.Find("Ball(Clone)");
	}

	// Delivers the ball's hit to the target, with the ball's velocity as the impact, and takes the ball away.
	public static void Hit (CollisionEvents target, GameObject ball) {
		var impact = new Collision { impactForceSum = ball.GetComponent<Rigidbody>().velocity, collider = ball.GetComponent<Collider>() };
		target.gameObject.SendMessage("OnCollisionEnter", impact);
		UnityEngine.Object.Destroy(ball);
	}

	void Print (string step) {
		var bars = string.Join(" ", control.bars.Select(b => b.ClipRect.width.ToString("F2")));
		var broken = string.Join(", ", new[] { block, bomb, crystal }.Where(t => !t.gameObject.activeInHierarchy).Select(t => t.gameObject.name));
		Console.WriteLine($"{step}: {control.triesText.text}, {control.scoreText.text}, stars {control.Stars} (bars {bars}), broken [{broken}], camera at {camera.transform.position}");
	}

	static void Main () {
		var level = new Level();
		Engine.Frame();
		level.Print("Started");
		level.rotate.SendMessage("OnButtonDown");
		Engine.Run(1);
		level.rotate.SendMessage("OnButtonUp");
		level.Print("Held the rotate button for 1 s");
		foreach (var target in new[] { level.block, level.block, level.bomb }) {
			Hit(target, level.Touch(500, 400));
			Engine.Run(0.5f);
			level.Print("Shot the " + target.gameObject.name);
		}
		while (level.control) Engine.Frame();
		level.Print($"Level over at {Time.time:F2} s, result at {GameObject.Find("Result(Clone)").transform.position}");
		Console.WriteLine($"LevelCompleted: stars {LevelCompleted.stars}, score {LevelCompleted.score}, success {LevelCompleted.success}");
	}
}
