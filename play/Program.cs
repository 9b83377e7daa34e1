// The start: does the host's part of Unity. It builds the scene, then runs frames on commands typed
// one a line, and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Builds the scene, then reads commands from standard input until it ends. Each command becomes
// held keys, touches, frames of game time, a quiz button press or a restart. A command that is
// unknown, badly formed or not allowed right now prints the usage line and skips the status. Every
// other command is followed by a status line built from the game's current state.
GameManager gm = Scene.Build();
Quiz_Script quiz = gm.KahenManagerr.quizScript;
Action[] buttons = { quiz.Btn1_Click, quiz.Btn2_Click, quiz.Btn3_Click, quiz.Btn4_Click };
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Parses word i with the invariant culture, so 0.5 reads the same everywhere; a missing word
	// throws IndexOutOfRangeException and a non-number FormatException, both caught below.
	float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
	try
	{
		switch (words.FirstOrDefault())
		{
			case "walk":
				Input.held.Add(KeyCode.Space);
				Scene.Run(Number(1));
				// Releases the key so a later wait or touch does not keep walking.
				Input.held.Clear();
				break;
			case "touch":
				// The count is truncated, so touch 2.9 1 gives two touches for one second.
				Input.touchCount = (int)Number(1);
				Scene.Run(Number(2));
				Input.touchCount = 0;
				break;
			case "wait":
				Scene.Run(Number(1));
				break;
			// Hidden buttons or a number outside 1 to 4 fail the guard and fall through to
			// default.
			case "button" when quiz.Btns.activeSelf && Number(1) is 1 or 2 or 3 or 4:
				buttons[(int)Number(1) - 1]();
				break;
			case "restart" when gm.GameOverUI.activeSelf:
				gm.RestartGame();
				break;
			default:
				throw new FormatException();
		}
	}
	catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
	{
		Console.WriteLine("commands: walk S | touch N S | wait S | button K (1 to 4, while the buttons show) | restart (on the game over screen)");
		continue;
	}
	Console.WriteLine(Status());
}

string At(Component c) => FormattableString.Invariant($"({c.transform.position.x:0.00}, {c.transform.position.y:0.00})");

string Status()
{
	Character p = gm.Player;
	string status = FormattableString.Invariant($"t={Time.time:0.00} player={At(p)} walking={p.walking} gem={p.haveGem} gems={gm.CurrentCollectedGems} time={gm.TimeBar.value:0.0} level={KahenManager.CurrentLevel} |");
	foreach (GameObject k in gm.KahenManagerr.KahenHa)
	{
		status += $" {k.name}: {k.GetComponent<Animator>().state} {At(k.transform)};";
	}
	status += $" | buttons={quiz.Btns.activeSelf} goal={quiz.CurrentGoal}";
	foreach (ChoiceMove_Script item in quiz.QuizItems.Select(g => g.GetComponent<ChoiceMove_Script>()).Where(i => i.enabled))
	{
		status += FormattableString.Invariant($" {item.GetComponent<SpriteRenderer>().sprite?.name}@{item.transform.position.x:0.00}");
	}
	status += $" | over={GameManager.GameisOver}";
	return gm.GameOverUI.activeSelf ? status + $" score={gm.GameOver_Score.text} best={gm.GameOver_HighScore.text}" : status;
}
