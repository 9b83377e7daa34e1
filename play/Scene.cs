/*
 * Builds in code the objects that a Unity scene would hold and wires the scripts to each other,
 * then steps the engine frame by frame. Build makes the game manager, a player that walks four
 * path points, a gem and a target, the UI, a guardian manager with three levels and three
 * guardians, and a quiz with three parked items. Nothing runs while Build works: each script gets
 * Awake, OnEnable and Start from the first Engine.Frame, so Build must finish before Run. Run then
 * advances game time in fixed 1/60 s frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that a Unity scene would hold: the objects that the scripts find or are handed,
/// built in code with plain values. Art is a blank placeholder: a sprite carries only its name.
/// </summary>
public static class Scene
{
	public const float FrameTime = 1f / 60;

	public static GameManager Build()
	{
		GameManager gm = Make("GameManagers").AddComponent<GameManager>();
		GameObject player = Make("Player", 0, 0, collider: true, body: true);
		player.AddComponent<Animator>();
		gm.Player = player.AddComponent<Character>();
		gm.Player.MoveSpeed = 3;
		gm.Player.PathPoints = new[] { new Vector2(0, 0), new Vector2(3, 0), new Vector2(3, 2), new Vector2(0, 2) };
		gm.Player.GemAnimator = Make("Gem", 1.5f, 0, "Gem", collider: true).AddComponent<Animator>();
		Make("Target", 1.5f, 2, "Target", collider: true);

		gm.TimeBar = Make("TimeBar").AddComponent<Slider>();
		// The slider's range is 0 to 1 by default, so maxValue has to be set first; otherwise the
		// value 100 would be clamped to 1.
		gm.TimeBar.maxValue = 100;
		gm.TimeBar.value = 100;
		gm.GemCountGemText = Make("GemCount").AddComponent<Text>();
		gm.GameOverUI = Make("GameOverUI");
		gm.GameOver_Score = Make("Score").AddComponent<Text>();
		gm.GameOver_HighScore = Make("HighScore").AddComponent<Text>();
		// While inactive, GameObject.Find skips it and its scripts get no Update.
		gm.GameOverUI.SetActive(false);

		KahenManager km = Make("KahenManager").AddComponent<KahenManager>();
		gm.KahenManagerr = km;
		km.Player = gm.Player;
		km.Levels = new[] { Level(3, false), Level(3.6f, true), Level(4.2f, true) };
		// Select passes each point's index, so the guardians are named Kahen0, Kahen1 and Kahen2.
		km.KahenHa = new[] { new Vector2(-2, 1), new Vector2(5, 1), new Vector2(1.5f, 4) }.Select((at, i) => Guardian(km, at, i)).ToArray();

		Quiz_Script quiz = Make("Quiz").AddComponent<Quiz_Script>();
		km.quizScript = quiz;
		quiz.Player = gm.Player;
		quiz.GM = gm;
		quiz.KM = km;
		quiz.QuizAnimator = quiz.gameObject.AddComponent<Animator>();
		quiz.Btns = Make("Btns");
		quiz.Btns.SetActive(false);
		quiz.QuizChoices = new[] { "Circle", "Square", "Triangle", "Star" }.Select(n => new Sprite { name = n }).ToArray();
		quiz.MinSpeed = 0.5f;
		quiz.MaxSpeed = 1;
		GameObject green = Make("Green", 0, -4.85f, "Green", collider: true);
		// At 2 by 1 around (0, -4.85), a parked item at x = 6 with the default 1 by 1 box is 6
		// apart in x, more than (2 + 1) / 2 = 1.5, so it does not touch.
		green.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
		quiz.Green = green.AddComponent<SpriteRenderer>();
		// Range(1, 3) yields 1, 2 and 3, making Item1 to Item3.
		quiz.QuizItems = Enumerable.Range(1, 3).Select(i => Item(quiz, i)).ToList();
		return gm;
	}

	/// <summary>
	/// Runs frames of 1/60 s for the given game time.
	/// </summary>
	public static void Run(float seconds)
	{
		// Rounded, so 2 s gives 120 frames and anything under 1/120 s gives none.
		for (int i = (int)System.Math.Round(seconds / FrameTime); i > 0; i--)
		{
			Engine.Frame(FrameTime);
		}
	}

	static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", bool collider = false, bool body = false)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector2(x, y);
		if (collider)
		{
			g.AddComponent<BoxCollider2D>();
		}
		if (body)
		{
			g.AddComponent<Rigidbody2D>();
		}
		return g;
	}

	static KahenManager.Level Level(float decreaseTimeBy, bool canFinalRitual)
	{
		return new KahenManager.Level { DecreaseTimeBy = decreaseTimeBy, MinSecToAwake = 2, MaxSecToAwake = 4, MinRitualTime = 1, MaxRitualTime = 2, CanFinalRitual = canFinalRitual };
	}

	static GameObject Guardian(KahenManager km, Vector2 at, int i)
	{
		GameObject g = Make("Kahen" + i, at.x, at.y);
		// GetComponentInParent from a guardian walks up to this parent, so it reaches the
		// KahenManager.
		g.transform.parent = km.transform;
		Animator animator = g.AddComponent<Animator>();
		// The look clips' animation event, as the guardians' animator holds it.
		animator.events["EnemyAtten_Anim"] = animator.events["EnemyAtten_Anim 1"] = nameof(Kahen.ThePlayerInSight);
		g.AddComponent<SpriteRenderer>();
		Kahen kahen = g.AddComponent<Kahen>();
		// Guardians 0 and 2 get the enum's value 0 and guardian 1 gets value 1.
		kahen.FirstRitual = (Kahen.Rituals)(i % 2);
		kahen.KillRushSpeed = 4;
		return g;
	}

	/// <summary>
	/// A quiz item, parked at (6, -4.85) with its script disabled until a quiz picks it.
	/// </summary>
	static GameObject Item(Quiz_Script quiz, int i)
	{
		GameObject g = Make("Item" + i, 6, -4.85f, collider: true, body: true);
		g.AddComponent<SpriteRenderer>();
		ChoiceMove_Script item = g.AddComponent<ChoiceMove_Script>();
		// Awake still comes on the first frame, but OnEnable waits until the script is enabled.
		item.enabled = false;
		item.GM = quiz.GM;
		item.quizScript = quiz;
		item.Green = quiz.Green;
		item.Btns = quiz.Btns;
		return g;
	}
}
