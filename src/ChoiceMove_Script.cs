/*
 * Drives one quiz item. When enabled, it slides left toward x = -6 at the quiz's random Speed plus
 * a level bonus. On entering any trigger, it reports its sprite name to Quiz_Script as the current
 * goal and itself as the item to remove. Leaving the Green zone closes the quiz, paints the zone
 * red, kills the player, and parks and clears every quiz item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoiceMove_Script : MonoBehaviour
{
    public GameManager GM;

    //------------------------------------
    //Move Data
    //------------------------------------
    [HideInInspector]
    public Vector2 StartPoint;
    public Vector2 target;
    public Quiz_Script quizScript;
    public SpriteRenderer Green;
    public float LevelSpeed;
    public GameObject Btns;

    void Awake()
    {
        StartPoint = transform.position;
    }

    void OnEnable()
    {
        target = new Vector2(-6, transform.position.y);
        // Level 0 gives 0.2 and each level adds 0.2, so level 6 gives 1.4 and level 7 would give
        // 1.6, which is capped to 1.5.
        LevelSpeed = (KahenManager.CurrentLevel + 1) * 0.2f;

        if(LevelSpeed > 1.5f)
        {
            LevelSpeed = 1.5f;
        }
    }

    void Update()
    {
        if(GameManager.GameisOver == false)
        {
            transform.position = Vector2.MoveTowards(transform.position, target, (quizScript.Speed + LevelSpeed) * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        quizScript.CurrentGoal = gameObject.GetComponent<SpriteRenderer>().sprite.name;
        quizScript.ItemToDelete = gameObject;
        Debug.Log(gameObject.GetComponent<SpriteRenderer>().sprite.name);

        if (other.tag == "Green")
        {
            Debug.Log("Green");
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Green")
        {
            quizScript.QuizAnimator.SetTrigger("QbackRev_Trigger");
            Btns.SetActive(false);

            quizScript.CurrentGoal = string.Empty;
            Green.color = new Color32(255, 0, 0, 190);
            GM.KillPlayer();

            foreach (GameObject ChItems in quizScript.QuizItems)
            {
                ChItems.transform.position = new Vector2(6f, -4.85f);
                ChItems.GetComponent<ChoiceMove_Script>().enabled = false;
                ChItems.GetComponent<SpriteRenderer>().sprite = null;
            }
        }
    }
}
