/*
 * Runs the round clock and the game-over flow: each frame the TimeBar drains by the current
 * level's DecreaseTimeBy, and reaching zero ends the game. The static GameisOver flag lets
 * GameOver act once per round. It freezes the player and the KahenManager, stores a high score in
 * PlayerPrefs and shows the result panel a second later. RestartGame puts the player, bar, Kahens
 * and flags back to their starting state, and KillPlayer passes a failure to the KahenManager,
 * whose Kahens call GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Character Player;
	[HideInInspector]
	public static bool GameisOver = false;
    public KahenManager KahenManagerr;
	public Slider TimeBar;
	public GameObject GameOverUI;
	public Text GameOver_Score;
	public Text GameOver_HighScore;

	[HideInInspector]
	public int CurrentCollectedGems;
	public Text GemCountGemText;

    void Update()
    {
        if (GameisOver == false)
        {
            // DecreaseTimeBy is taken per second of elapsed time, whatever the frame rate.
            TimeBar.value -= KahenManagerr.Levels[KahenManager.CurrentLevel].DecreaseTimeBy * Time.deltaTime;
        }

        if (TimeBar.value == 0)
        {
            GameOver();
        }

	    GemCountGemText.text = CurrentCollectedGems.ToString();
    }

    public void GameOver()
    {
        if (GameisOver == false)
        {
			Player.haveGem = false;
			Debug.Log("GameOver");
            Player.enabled = false;
            KahenManagerr.enabled = false;
            GameisOver = true;

            TimeBar.gameObject.SetActive(false);
            Invoke(nameof(ActiveGameOverUI), 1f);

			GameOver_Score.text = CurrentCollectedGems.ToString();
            // GetInt returns 0 when no HighScore key exists yet, so the first round with any gems
            // sets it.
            if(CurrentCollectedGems > PlayerPrefs.GetInt("HighScore"))
            {
                PlayerPrefs.SetInt("HighScore", CurrentCollectedGems);
            }
            GameOver_HighScore.text = PlayerPrefs.GetInt("HighScore").ToString();
            // Leaves StartAwake set so KahenManager.Update schedules no new cycle until a Kahen
            // clears it.
            KahenManagerr.StartAwake = true;
        }
    }

    public void ActiveGameOverUI()
    {
        GameOverUI.SetActive(true);
    }

    public void RestartGame()
    {
		Player.haveGem = false;
		Player.GemAnimator.SetTrigger("GemSpawn");
		CurrentCollectedGems = 0;
		Player.CurrentTarget = 1;
		Player.transform.position = Player.PathPoints[0];
	    Player.enabled = true;
	    TimeBar.value = 100;
		KahenManagerr.ResetKahens();
	    KahenManagerr.enabled = true;
	    GameisOver = false;
	    TimeBar.gameObject.SetActive(true);
	    GameOverUI.SetActive(false);
    }

    public void KillPlayer()
    {
        KahenManagerr.KillHim();
    }
}
