/*
 * Schedules the Kahens' actions per level. OnEnable resets to level 0 and calls
 * RandomTimeAndInvoke after three seconds. After that, a Kahen clearing StartAwake makes Update
 * call it again, so each cycle runs on the ritual and awaken times the previous cycle drew. It
 * also passes kill, ritual and reset calls to all Kahens and tracks CurrentLevel, a static also
 * read by GameManager and ChoiceMove_Script.
 */
using UnityEngine;
using System;

public class KahenManager : MonoBehaviour
{
    public Character Player;

    public static int CurrentLevel;
    [Serializable]
	public class Level
    {
        public float DecreaseTimeBy;

        public float MinSecToAwake;
        public float MaxSecToAwake;

        public float MinRitualTime;
        public float MaxRitualTime;

        public bool CanFinalRitual = false;
    }
	public Level[] Levels;

    public GameObject[] KahenHa;
	[HideInInspector]
	public float AwakenTime = 2f;
	[HideInInspector]
	public float RitualTime;
	[HideInInspector]
	public bool StartAwake;

	public Quiz_Script quizScript;

	void OnEnable()
	{
		AwakenTime = 3f;
		StartAwake = true;
		CurrentLevel = 0;
		
		Invoke(nameof(RandomTimeAndInvoke), AwakenTime);
	}

	void Update()
	{
		if (StartAwake == false)
		{
			RandomTimeAndInvoke();
			StartAwake = true;
		}
	}

	private void RandomTimeAndInvoke()
	{
        AwakenTime = UnityEngine.Random.Range(Levels[CurrentLevel].MinSecToAwake, Levels[CurrentLevel].MaxSecToAwake);
		RitualTime = UnityEngine.Random.Range(Levels[CurrentLevel].MinRitualTime, Levels[CurrentLevel].MaxRitualTime);
		// R runs from 1 to 4. Values 1 to 3 send that many looks to randomly chosen Kahens,
		// possibly the same one twice. A 4 starts the quiz when the level allows a final ritual,
		// and otherwise draws again.
		int R = UnityEngine.Random.Range(1, 5);

		if (R <= 3)
		{
			for (int i = R; i > 0; i--)
			{
				KahenHa[UnityEngine.Random.Range(0, KahenHa.Length)].GetComponent<Kahen>().RandomLookAround();
			}
		}
        else if(R == 4 && Levels[CurrentLevel].CanFinalRitual)
		{
			foreach(GameObject Kahen in KahenHa)
			{
				Kahen.GetComponent<Kahen>().FinalRitual();
			}

			// The player stays disabled until Quiz_Script's DoneSequence calls EnableCharacter.
			Player.enabled = false;
			if (GameManager.GameisOver == false)
			{
				quizScript.StartCoroutine(quizScript.StartQuiz());
			}
		}
        else if(R == 4 && !Levels[CurrentLevel].CanFinalRitual)
        {
            RandomTimeAndInvoke();
        }
	}

	public void KillHim()
	{
		foreach(GameObject Kahen in KahenHa)
		{
			Kahen.GetComponent<Kahen>().KillHim();
		}
	}

	public void EnableCharacter()
	{
		Player.enabled = true;
	}

	public void ReRitual()
	{
		foreach(GameObject Kahen in KahenHa)
		{
			Kahen.GetComponent<Kahen>().RitualAgain();
		}
	}

	public void NextLevel()
	{
		if(CurrentLevel < Levels.Length - 1)
		{
			CurrentLevel++;
		}
	}

	public void ResetKahens()
	{
		foreach(GameObject Kahen in KahenHa)
		{
			Kahen.GetComponent<Kahen>().ResetKahen();
		}
	}

}
