/*
 * Plays the built scene by holding Space or setting touches and running frames, then checks the
 * player's path, gem delivery, the time bar, the guardians' looks and attacks, the quiz, game over
 * with the saved best score, restart and the caps. Tests run one at a time because the world,
 * Input, Time, Random, the game's static fields and the prefs file are all shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene that the start builds, from a cleared world and a fresh game's static
/// fields. Seed 1 has guardian 2 look at 3 s; seed 3 starts a quiz at 3 s once a gem is delivered.
/// </summary>
public class JobTests
{
	readonly GameManager GM;
	Character Player => GM.Player;
	KahenManager KM => GM.KahenManagerr;
	Quiz_Script Quiz => KM.quizScript;

	public JobTests()
	{
		// Clearing resets the objects, Time.time, touches and held keys left by an earlier test;
		// GameisOver is static and would otherwise carry over, and with the prefs file gone the
		// saved high score reads 0.
		Engine.Clear();
		GameManager.GameisOver = false;
		File.Delete(PlayerPrefs.FileName);
		// Seeded before Build, so any draws made while building, and those after, repeat from test
		// to test.
		Random.InitState(1);
		GM = Scene.Build();
	}

	void Walk(float seconds)
	{
		Input.held.Add(KeyCode.Space);
		Scene.Run(seconds);
		Input.held.Clear();
	}

	/// <summary>
	/// Checks done before each frame and gives up after 3600 frames without failing, so the
	/// assertions that follow must catch a condition that never came.
	/// </summary>
	void RunUntil(Func<bool> done)
	{
		for (int frame = 0; frame < 3600 && !done(); frame++)
		{
			Engine.Frame(Scene.FrameTime);
		}
	}

	Animator Guardian(int i) => KM.KahenHa[i].GetComponent<Animator>();

	/// <summary>
	/// Delivers a gem, then stands until just after the look or quiz at 3 s.
	/// </summary>
	void DeliverAndStandPastThreeSeconds()
	{
		// 1.9 s of walking delivers the gem; standing 1.15 s more brings Time.time to 3.05.
		Walk(1.9f);
		Scene.Run(1.15f);
	}

	/// <summary>
	/// With seed 1, walks into the look.
	/// </summary>
	void DeliverThenWalkIntoTheLook()
	{
		DeliverAndStandPastThreeSeconds();
		Walk(0.1f);
	}

	void Answer(int offset)
	{
		// Finds the goal's index in QuizChoices and presses the button at that index plus offset,
		// wrapping: offset 0 answers right, and offset 1 with k = 3 presses button 1.
		int k = Array.FindIndex(Quiz.QuizChoices, s => s.name == Quiz.CurrentGoal);
		new Action[] { Quiz.Btn1_Click, Quiz.Btn2_Click, Quiz.Btn3_Click, Quiz.Btn4_Click }[(k + offset) % 4]();
	}

	[Fact]
	public void WalkFollowsTheLoopingPathOnlyWhileSpaceOrTwoTouches()
	{
		// Reseeds after Build, so the draws during this walk follow seed 19 instead of continuing
		// seed 1.
		Random.InitState(19);
		Input.touchCount = 1;
		Scene.Run(0.5f);
		Assert.Equal(new Vector2(0, 0), Player.transform.position);
		Input.touchCount = 2;
		Scene.Run(0.5f);
		Input.touchCount = 0;
		// Two touches for 0.5 s move the player 1.5 along x.
		Assert.Equal(1.5f, Player.transform.position.x, 3);
		// Records each new target as it changes; 1, 2, 3, 0, 1 shows four points looping back, and
		// game over ends the wait early.
		List<int> targets = new List<int> { Player.CurrentTarget };
		Input.held.Add(KeyCode.Space);
		RunUntil(() =>
		{
			if (targets.Last() != Player.CurrentTarget)
			{
				targets.Add(Player.CurrentTarget);
			}
			return targets.Count == 5 || GameManager.GameisOver;
		});
		Assert.Equal(new[] { 1, 2, 3, 0, 1 }, targets);
	}

	[Fact]
	public void DeliveringTheGemScoresAddsTimeAndGoesToTheNextLevel()
	{
		// Starting at 50 leaves room below the cap, so the delivery's added time shows in the 80
		// to 90 range.
		GM.TimeBar.value = 50;
		Walk(0.5f);
		Assert.True(Player.haveGem);
		Assert.Equal(false, Player.GemAnimator.parameters["GemSpawn"]);
		Walk(1.4f);
		Assert.False(Player.haveGem);
		Assert.Equal(1, GM.CurrentCollectedGems);
		Assert.Equal("1", GM.GemCountGemText.text);
		Assert.Equal(1, KahenManager.CurrentLevel);
		Assert.Equal(true, Player.GemAnimator.parameters["GemSpawn"]);
		Assert.InRange(GM.TimeBar.value, 80, 90);
	}

	[Fact]
	public void TimeBarDrainsPerSecondAtAnyFrameRateAndEndsTheRunAtZero()
	{
		// A second of frames drains 3, from 100 to 97; 30 frames of 1/30 s then drain the same 3.
		Scene.Run(1);
		Assert.Equal(97, GM.TimeBar.value, 1);
		for (int frame = 0; frame < 30; frame++)
		{
			Engine.Frame(1f / 30);
		}
		Assert.Equal(94, GM.TimeBar.value, 1);
		// 32 s would drain 96, more than the 94 left, so the slider clamps at 0 and the run ends.
		Scene.Run(32);
		Assert.Equal(0, GM.TimeBar.value);
		Assert.True(GameManager.GameisOver);
	}

	/// <summary>
	/// A saved best of 0 is beaten by the one gem, so 1 is shown and saved; a saved 5 stays.
	/// </summary>
	[Theory]
	[InlineData(0, 1)]
	[InlineData(5, 5)]
	public void GameOverStopsTheRunAndShowsTheGemsAndTheBestScore(int savedBest, int best)
	{
		PlayerPrefs.SetInt("HighScore", savedBest);
		DeliverThenWalkIntoTheLook();
		// Right after the catch the run is stopped, but the game over screen only shows within the
		// next second.
		Assert.True(GameManager.GameisOver);
		Assert.False(Player.enabled);
		Assert.False(KM.enabled);
		Assert.False(GM.TimeBar.gameObject.activeSelf);
		Assert.False(GM.GameOverUI.activeSelf);
		Scene.Run(1);
		Assert.True(GM.GameOverUI.activeSelf);
		Assert.Equal("1", GM.GameOver_Score.text);
		Assert.Equal(best.ToString(), GM.GameOver_HighScore.text);
		Assert.Equal(best, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void GuardiansCatchAPlayerWhoWalksDuringALook()
	{
		Scene.Run(3.05f);
		Assert.Equal("EnemyAtten_Anim 1", Guardian(2).state);
		// Gives guardian 0's right attack clip an event naming Attacked, so each Play of that
		// state sends it to the AttackCount added next.
		Guardian(0).events["EnemyRightAttack_Anim"] = "Attacked";
		AttackCount attacks = KM.KahenHa[0].AddComponent<AttackCount>();
		Walk(0.1f);
		Assert.True(GameManager.GameisOver);
		Assert.Equal(new[] { "EnemyRightAttack_Anim", "EnemyLeftAttack_Anim", "EnemyLeftAttack_Anim" }, KM.KahenHa.Select(k => k.GetComponent<Animator>().state));
		Scene.Run(2);
		// The attack clip started once and was not played again over the next two seconds.
		Assert.Equal(1, attacks.count);
		Assert.All(KM.KahenHa, k => Assert.Equal(Player.transform.position, k.transform.position));
	}

	[Fact]
	public void StandingStillThroughALookTheGuardiansGoBackToTheirRitual()
	{
		Scene.Run(3.05f);
		Assert.Equal("EnemyAtten_Anim 1", Guardian(2).state);
		Scene.Run(2);
		Assert.False(GameManager.GameisOver);
		Assert.Equal("Ritual", Guardian(2).state);
		Walk(0.5f);
		Assert.False(GameManager.GameisOver);
	}

	void StartQuiz()
	{
		// Reseeded before the walk, so the draws from here on follow seed 3.
		Random.InitState(3);
		DeliverAndStandPastThreeSeconds();
		Assert.True(Quiz.Btns.activeSelf);
		Assert.False(Player.enabled);
		Assert.All(KM.KahenHa, k => Assert.Equal("EnemyStand_Anim 1", k.GetComponent<Animator>().state));
		Scene.Run(1);
	}

	[Fact]
	public void AnsweringEveryItemClosesTheQuizAndFreesThePlayer()
	{
		StartQuiz();
		var xs = Quiz.QuizItems.Where(g => g.GetComponent<ChoiceMove_Script>().enabled).Select(g => g.transform.position.x).ToList();
		Assert.All(xs.Zip(xs.Skip(1)), p => Assert.InRange(p.Second - p.First, 4, 6.01f));
		// Answers each goal once it is set, until the buttons hide; the game over check keeps a
		// failed answer from looping forever.
		while (Quiz.Btns.activeSelf && !GameManager.GameisOver)
		{
			RunUntil(() => !string.IsNullOrEmpty(Quiz.CurrentGoal));
			Answer(0);
		}
		Assert.False(GameManager.GameisOver);
		Assert.True(Player.enabled);
		Assert.Equal("Ritual", Guardian(0).state);
	}

	[Theory]
	[InlineData("early")]
	[InlineData("wrong")]
	[InlineData("late")]
	public void AWrongEarlyOrMissedAnswerEndsTheRun(string answer)
	{
		StartQuiz();
		if (answer == "early")
		{
			Quiz.Btn1_Click();
		}
		else
		{
			RunUntil(() => !string.IsNullOrEmpty(Quiz.CurrentGoal));
			if (answer == "wrong")
			{
				Answer(1);
			}
			// The late case presses nothing and just runs until the run ends.
			RunUntil(() => GameManager.GameisOver);
		}
		Assert.True(GameManager.GameisOver);
		Assert.False(Quiz.Btns.activeSelf);
		Assert.All(Quiz.QuizItems, g => Assert.Null(g.GetComponent<SpriteRenderer>().sprite));
		Assert.Equal("EnemyLeftAttack_Anim", Guardian(1).state);
	}

	[Fact]
	public void RestartStartsAFreshRun()
	{
		DeliverThenWalkIntoTheLook();
		Scene.Run(1);
		GM.RestartGame();
		Assert.False(GameManager.GameisOver);
		Assert.False(GM.GameOverUI.activeSelf);
		Assert.Equal(0, GM.CurrentCollectedGems);
		Assert.Equal(100, GM.TimeBar.value);
		Assert.True(GM.TimeBar.gameObject.activeSelf);
		Assert.Equal(new Vector2(0, 0), Player.transform.position);
		Assert.Equal(1, Player.CurrentTarget);
		Assert.True(Player.enabled);
		Assert.Equal(new Vector2(5, 1), KM.KahenHa[1].transform.position);
		Assert.Equal("EnemyPray_Anim", Guardian(1).state);
		Assert.True(KM.enabled);
		Assert.Equal(0, KahenManager.CurrentLevel);
	}

	[Fact]
	public void TheTargetScoresOnlyWithAGem()
	{
		Player.transform.position = new Vector2(1.5f, 2);
		Scene.Run(0.1f);
		Assert.Equal(0, GM.CurrentCollectedGems);
		Assert.Equal(0, KahenManager.CurrentLevel);
	}

	[Fact]
	public void TimeBarLevelAndItemSpeedAreCapped()
	{
		Input.held.Add(KeyCode.Space);
		RunUntil(() => GM.CurrentCollectedGems == 1);
		// The bar was full when the gem was delivered, so the added time stops at 100.
		Assert.Equal(100, GM.TimeBar.value);
		for (int i = 0; i < 5; i++)
		{
			KM.NextLevel();
		}
		// Delivery made it 1, and five more calls leave it at 2.
		Assert.Equal(2, KahenManager.CurrentLevel);
		KahenManager.CurrentLevel = 9;
		ChoiceMove_Script item = Quiz.QuizItems[0].GetComponent<ChoiceMove_Script>();
		item.enabled = true;
		Assert.Equal(1.5f, item.LevelSpeed);
	}
}

/// <summary>
/// Counts the attack clip's starts, through an event that the test puts on the clip.
/// </summary>
class AttackCount : MonoBehaviour
{
	public int count;

	/// <summary>
	/// Private is enough: Engine.Send finds non-public instance methods by name.
	/// </summary>
	void Attacked()
	{
		count++;
	}
}
