/*
 * Runs the quiz phase that KahenManager starts. StartQuiz shows the buttons, waits a second,
 * activates the first QuizItems entry and each other one with even odds, spaces them to the right,
 * gives each a random sprite from QuizChoices and enables its ChoiceMove_Script. Each item
 * entering a trigger sets CurrentGoal and ItemToDelete, and the button whose QuizChoices index
 * matches that sprite's name removes it and decrements Clicks. At zero, DoneSequence restores the
 * rituals and the player; a wrong button kills the player and resets the items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Quiz_Script : MonoBehaviour
{
	public Character Player;
	public GameManager GM;
	public KahenManager KM;
	public GameObject Btns;
	public Animator QuizAnimator;
	public Sprite[] QuizChoices;
	public List<GameObject> QuizItems;
	public float Speed;
	public float MinSpeed;
	public float MaxSpeed;

	[HideInInspector]
	public string CurrentGoal;
	public SpriteRenderer Green;
	[HideInInspector]
	public GameObject ItemToDelete;
	int Clicks;

    public IEnumerator StartQuiz()
    {
        Btns.SetActive(true);
        QuizAnimator.SetTrigger("Qback_Trigger");

        yield return new WaitForSeconds(1f);

        //Choose Items
        GameObject[] ActiveItems = new GameObject[10];
        int n = 0;
        bool first = true;
        foreach (GameObject g in QuizItems)
        {
            // The first item is always used, so n is at least 1 whenever QuizItems is not empty.
            if (first)
            {
                g.SetActive(true);
                ActiveItems[n] = g;
                n++;
                first = false;
            }
            else
            {
                switch (UnityEngine.Random.Range(0, 2))
                {
                    case 0:
                        g.SetActive(true);
                        ActiveItems[n] = g;
                        n++;
                        break;
                    case 1:
                        break;
                }
            }
        }

        //Position them
        for (int i = 1; i < n; i++)
        {
            // Integer Range excludes 7, so each item sits 4, 5 or 6 units right of the one before;
            // the first keeps its current position.
            int distance = UnityEngine.Random.Range(4, 7);
            ActiveItems[i].transform.position = new Vector2(ActiveItems[i - 1].transform.position.x + distance, ActiveItems[i - 1].transform.position.y);
        }

        //Set Speed
        Speed = UnityEngine.Random.Range(MinSpeed, MaxSpeed);

        //Make the choices
        for (int i = 0; i < n; i++)
        {
            // Choices may repeat; the chosen sprite's name decides which button index is correct.
            ActiveItems[i].GetComponent<SpriteRenderer>().sprite = QuizChoices[UnityEngine.Random.Range(0, QuizChoices.Length)];
            ActiveItems[i].GetComponent<ChoiceMove_Script>().enabled = true;
        }
        
        // Counts correct answers still needed; each right button press subtracts one.
        Clicks = n;
        Player.RandomPlayerAnimation();
    }

	public void Btn1_Click()
	{
		// Button 1 answers for QuizChoices[0]; Btn2 to Btn4 repeat this for indices 1 to 3.
		if(QuizChoices[0].name == CurrentGoal)
		{
            Green.color = new Color32(0, 255, 86, 190);
            // The answered item is hidden, parked, stopped and cleared, and StartQuiz activates it
            // again in a later quiz.
            ItemToDelete.SetActive(false);
            ItemToDelete.transform.position = new Vector2(6f, -4.85f);
			ItemToDelete.GetComponent<ChoiceMove_Script>().enabled = false;
			ItemToDelete.GetComponent<SpriteRenderer>().sprite = null;
			CurrentGoal = string.Empty;
			Clicks--;
			Player.RandomPlayerAnimation();

			if (Clicks == 0)
			{
				DoneSequence();
			}
		}
		else
		{
            Green.color = new Color32(255, 0, 0, 190);
            GameOver();
		}  
	}

	public void Btn2_Click()
	{
		if (QuizChoices[1].name == CurrentGoal)
		{
			Green.color = new Color32(0, 255, 86, 100);
            ItemToDelete.SetActive(false);
            ItemToDelete.transform.position = new Vector2(6f, -4.85f);
            ItemToDelete.GetComponent<ChoiceMove_Script>().enabled = false;
			ItemToDelete.GetComponent<SpriteRenderer>().sprite = null;
			CurrentGoal = string.Empty;
			Clicks--;
			Player.RandomPlayerAnimation();

			if (Clicks == 0)
			{
				DoneSequence();
			}
		}
		else
		{
			Green.color = new Color32(255, 0, 0, 100);
			GameOver();
		}
	}

	public void Btn3_Click()
	{
		if (QuizChoices[2].name == CurrentGoal)
		{
			Green.color = new Color32(0, 255, 86, 100);
            ItemToDelete.SetActive(false);
            ItemToDelete.transform.position = new Vector2(6f, -4.85f);
			ItemToDelete.GetComponent<ChoiceMove_Script>().enabled = false;
			ItemToDelete.GetComponent<SpriteRenderer>().sprite = null;
			CurrentGoal = string.Empty;
			Clicks--;
			Player.RandomPlayerAnimation();

			if (Clicks == 0)
			{
				DoneSequence();
			}
		}
		else
		{
			Green.color = new Color32(255, 0, 0, 100);
			GameOver();
		}
	}

	public void Btn4_Click()
	{
		if (QuizChoices[3].name == CurrentGoal)
		{
			Green.color = new Color32(0, 255, 86, 100);
            ItemToDelete.SetActive(false);
            ItemToDelete.transform.position = new Vector2(6f, -4.85f);
			ItemToDelete.GetComponent<ChoiceMove_Script>().enabled = false;
			ItemToDelete.GetComponent<SpriteRenderer>().sprite = null;
			CurrentGoal = string.Empty;
			Clicks--;
			Player.RandomPlayerAnimation();

			if (Clicks == 0)
			{
				DoneSequence();
			}
		}
		else
		{
			Green.color = new Color32(255, 0, 0, 100);
			GameOver();
		}
	}

	private void DoneSequence()
	{
		Player.BackToNormalAnimation();

		QuizAnimator.SetTrigger("QbackRev_Trigger");
		Btns.SetActive(false);

		// Sets every Kahen's Ritual trigger and starts its awaken timer, which restarts the
		// KahenManager cycle.
		KM.ReRitual();
		KM.EnableCharacter();
	}

	public void GameOver()
	{
		Player.BackToNormalAnimation();

		QuizAnimator.SetTrigger("QbackRev_Trigger");
		Btns.SetActive(false);

		// Makes every Kahen attack and calls GameManager.GameOver.
		GM.KillPlayer();

		Btns.SetActive(false);

		ResetQuiz();
	}

	public void ResetQuiz()
	{
		Player.BackToNormalAnimation();

		Green.color = new Color32(255, 255, 255, 255);
		CurrentGoal = string.Empty;
		foreach (GameObject ChItems in QuizItems)
		{
			// Items are parked, stopped and cleared here but left active.
			ChItems.transform.position = new Vector2(6f, -4.85f);
			ChItems.GetComponent<ChoiceMove_Script>().enabled = false;
			ChItems.GetComponent<SpriteRenderer>().sprite = null;
		}
    }
}
