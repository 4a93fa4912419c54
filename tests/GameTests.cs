/*
 * Drives the game through Example's text commands and through PlayerLoop.Step directly, then reads
 * positions, angles, audio flags and text through Example's static fields. PlayerLoop, Time and
 * Input are static, so their state carries from one test to the next unless the constructor resets
 * it. Waves groups bird spawns by the time between them. AssertGameOver checks the state the game
 * is left in once a run ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds the example's scene and plays it as a player would, through the stand-in's loop. Random is
// seeded and the clock set back, so that each test plays the same birds every time.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every one; Example.Start
	/// reloads the scene but would leave time, timeScale and quit as the last test left them.
	/// </summary>
	public GameTests()
	{
		UnityEngine.Random.InitState(10);
		PlayerLoop.quit = false;
		Time.time = 0;
		Time.timeScale = 1;
		Example.Start();
	}

	/// <summary>
	/// The line is the assertion message, so a failure names the rejected command.
	/// </summary>
	static void Run(params string[] lines)
	{
		foreach (var line in lines)
			Assert.True(Example.Run(line), line);
	}

	static void Frames(int count, params KeyCode[] keys)
	{
		for (int i = 0; i < count; i++)
			PlayerLoop.Step(keys);
	}

	static List<GameObject> Birds() => PlayerLoop.scene.Where(o => o.name == "Bird(Clone)").ToList();

	static float CarX => Example.car.transform.position.x;
	static float GliderY => Example.glider.transform.position.y;
	static float Angle(GameObject gameObject) => gameObject.transform.rotation.eulerAngles.z;

	// Plays for that long and gives the number of birds in each wave: in the first minute's levels the birds of a
	// wave come at most 2 s apart, and the next wave's first bird over 3 s after the last.
	static List<int> Waves(float seconds)
	{
		var waves = new List<int>();
		// Starting from float.MinValue makes the first spawn always open a new wave.
		float last = float.MinValue;
		int birds = Birds().Count;
		for (int frame = 0; frame < seconds / PlayerLoop.frame; frame++)
		{
			PlayerLoop.Step();
			// Any frame in which the clone count changes is counted as one bird.
			if (Birds().Count == birds)
				continue;
			birds = Birds().Count;
			if (Time.time - last > 3)
				waves.Add(0);
			waves[waves.Count - 1]++;
			last = Time.time;
		}
		return waves;
	}

	static void AssertGameOver()
	{
		Assert.False(Example.car.start);
		Assert.True(Example.restartButton.activeSelf);
		Assert.Equal(0, Example.car.standby.volume);
		Assert.Equal(0, Example.car.breaking.volume);
		Assert.Equal(0, Example.car.wind.volume);
	}

	[Fact]
	public void StartScreenIsFrozenUntilPlayThenBirdsComeInWaves()
	{
		float time = Time.time;
		// Before play the time scale is 0, so these 60 frames add nothing to the clock and the car
		// does not move.
		Run("right 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(time, Time.time);
		Assert.Equal(0, CarX);
		Assert.Empty(Birds());

		Run("play");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Example.car.start);
		var waves = Waves(15);
		Assert.True(waves.Count >= 2);
		Assert.InRange(waves[0], 3, 4);
		Assert.All(Birds(), bird => Assert.Equal(0, bird.transform.position.x));
		Assert.All(Birds(), bird => Assert.InRange(bird.transform.position.y, -2, 3));
	}

	[Fact]
	public void LevelsMakeLaterWavesLarger()
	{
		Run("play");
		Assert.Contains(Waves(60), birds => birds > 4);
	}

	[Fact]
	public void RightDrivesUpToNineAheadLeftBrakesAndIdlingDriftsBack()
	{
		Run("play");
		float x = CarX;
		Frames(1, KeyCode.RightArrow, KeyCode.Space);
		// One frame of 1/60 s moves the car 0.05, or 3 units a second, and tilts the body 5°.
		Assert.Equal(x + 0.05f, CarX, 3);
		Assert.Equal(5, Angle(Example.car.body), 3);
		Frames(200, KeyCode.RightArrow, KeyCode.Space);
		Assert.InRange(CarX, 8.95f, 9.05f);
		float pitch = Example.car.standby.pitch;
		Assert.InRange(pitch, 2.9f, 3.1f);

		Frames(1, KeyCode.Space);
		Assert.Equal(0, Angle(Example.car.body), 3);
		Assert.True(Example.car.standby.pitch < pitch);

		x = CarX;
		Frames(5, KeyCode.LeftArrow, KeyCode.Space);
		Assert.True(Example.car.breaking.isPlaying);
		// A tilt of −3° reads as 357 because angles are kept in [0, 360); five frames of braking
		// take 1 unit, 0.2 per frame.
		Assert.Equal(357, Angle(Example.car.body), 3);
		Assert.Equal(x - 1, CarX, 3);

		Frames(5, KeyCode.Space);
		Assert.False(Example.car.breaking.isPlaying);
		Assert.Equal(0, Angle(Example.car.body), 3);
		// Five idle frames take a further 0.5, or 0.1 per frame.
		Assert.Equal(x - 1.5f, CarX, 3);
		Assert.True(Example.car.start);
	}

	[Fact]
	public void FallingSixBehindEndsTheRun()
	{
		// 24 frames of braking leave the run going; the 12 frames that follow end it.
		Run("play", "left 0.4");
		Assert.True(Example.car.start);
		Run("left 0.2");
		AssertGameOver();
		float x = CarX;
		Run("right 1");
		Assert.Equal(x, CarX);
	}

	[Fact]
	public void SpaceLiftsTheGliderAndSinkingToTheGroundEndsTheRun()
	{
		Run("play");
		float y = GliderY;
		Run("space 0.1");
		Assert.True(Example.car.wind.isPlaying);
		Assert.True(GliderY > y);

		y = GliderY;
		Frames(1);
		Assert.False(Example.car.wind.isPlaying);
		Frames(1);
		Assert.True(GliderY < y);
		Assert.True(Example.car.start);

		Run("none 0.8");
		AssertGameOver();
		// The glider's box, half height 0.25, meets the ground's box, whose top is −3.5 + 0.5 =
		// −3, once the glider's centre drops below −3 + 0.25 = −2.75.
		Assert.True(GliderY < -2.75f);
		Assert.Empty(Birds());
	}

	[Fact]
	public void PauseStopsTimeRestartBuildsTheSceneAgainAndExitQuits()
	{
		Run("play", "right+space 1", "pause");
		float time = Time.time;
		string score = Example.score.text;
		float x = CarX, y = GliderY;
		Run("right+space 1", "none 2");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(time, Time.time);
		Assert.Equal(score, Example.score.text);
		Assert.Equal(x, CarX);
		Assert.Equal(y, GliderY);
		Assert.True(Example.car.start);

		var car = Example.car;
		// The restart takes effect at the end of its frame, so the 6 frames after it run in the
		// rebuilt scene with a new car.
		Run("restart", "none 0.1");
		Assert.NotSame(car, Example.car);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("0", Example.score.text);
		Assert.Empty(Birds());
		Assert.False(PlayerLoop.quit);

		Run("exit");
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void ScoreAndSceneryFollowScaledTime()
	{
		var tree = Example.tree.GetComponent<RandomTree>();
		var leaf = Example.leaf.GetComponent<LeafControl>();
		Run("play");
		float fan = Angle(Example.fan), treeX = Example.tree.transform.position.x;
		bool wrapped = false, treeBack = false;
		for (int frame = 0; frame < 7 / PlayerLoop.frame; frame++)
		{
			float background = Example.background.transform.position.x;
			PlayerLoop.Step(KeyCode.RightArrow, KeyCode.Space);
			wrapped |= Example.background.transform.position.x < background;
			Assert.InRange(Example.background.transform.position.x, 0, 2);
			treeBack |= Example.tree.transform.position.x > treeX;
			treeX = Example.tree.transform.position.x;
			Assert.InRange(treeX, -12.1f, 12);
			Assert.Contains(tree.treeRenderer.sprite, tree.trees);
			float turn = Mathf.Repeat(Angle(Example.fan) - fan + 180, 360) - 180;
			// The fan's turn for a frame, wrapped into [−180, 180), must be at most 45° a second,
			// that is 0.75° per frame.
			Assert.InRange(Math.Abs(turn), 0, 45 * PlayerLoop.frame + 0.001f);
			fan = Angle(Example.fan);
		}
		Assert.True(wrapped);
		Assert.True(treeBack);

		float elapsed = Time.time;
		Assert.Matches("^[0-9]+$", Example.score.text);
		Assert.InRange(int.Parse(Example.score.text), 15 * elapsed - 0.5f, 15 * elapsed + 0.5f);

		Assert.Contains(leaf.leafRenderer.sprite, leaf.leafs);
		float speed = Angle(Example.leaf) / elapsed;
		// In about 7 s even 34° a second comes to only 238°, so the angle does not wrap and angle
		// divided by time is the spin rate; it must also be a whole number to one decimal place.
		Assert.InRange(speed, 19.9f, 34.1f);
		Assert.Equal(Math.Round(speed), speed, 1);

		Vector3 v = Example.glider.transform.position - Example.fan.transform.position;
		// A precision of 0 compares the two angles rounded to whole degrees.
		Assert.Equal(Mathf.Repeat(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 360), fan, 0);
	}
}
