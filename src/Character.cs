/*
 * Moves the player along a looping path of PathPoints while more than one touch or the Space key
 * is held, and copies the walking and gem-carrying state into its Animator. Touching a Gem trigger
 * picks up a gem. Touching a Target trigger while carrying one scores it through the GameManager,
 * adds time to the bar and raises the KahenManager's level. Kahen reads walking each frame to
 * decide whether the player moved while watched.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	//--------------------------------------
	//Static
	//--------------------------------------
	private GameManager GM;
	private KahenManager KM;
	private Animator MyAnimator;

	//--------------------------------------
	//Info
	//--------------------------------------
	public float MoveSpeed;
	[HideInInspector]
	public bool walking;
	[HideInInspector]
	public bool haveGem;

	[HideInInspector]
	public int CurrentTarget;
	public Vector2[] PathPoints;
	public Animator GemAnimator;

	void Awake()
	{
		MyAnimator = GetComponent<Animator>();
	}

	void Start()
	{
		GM = GameObject.Find("GameManagers").GetComponent<GameManager>();
		KM = GameObject.Find("KahenManager").GetComponent<KahenManager>();
		// Starts at 1, the point after PathPoints[0], which is where RestartGame places the
		// player.
		CurrentTarget = 1;
	}

	void Update()
	{
		if (Input.touchCount > 1 || Input.GetKey(KeyCode.Space))
		{
			walking = true;
		}
		else
		{
			walking = false;
		}

		MyAnimator.SetBool("walking", walking);
		MyAnimator.SetBool("Gem", haveGem);

		if (walking)
		{
			transform.position = Vector2.MoveTowards(transform.position, PathPoints[CurrentTarget], MoveSpeed * Time.deltaTime);
		}

		// Runs even when the player is not walking. Within 0.5 units the target advances and
		// wraps, so with four points it goes 1, 2, 3, 0, 1.
		if (Vector2.Distance(transform.position, PathPoints[CurrentTarget]) <= 0.5f)
		{
			if (CurrentTarget < PathPoints.Length - 1)
			{
				CurrentTarget++;
			}
			else
			{
				CurrentTarget = 0;
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D Other)
	{
		if (Other.tag == "Gem" && haveGem == false)
		{
			haveGem = true;
			MyAnimator.Play("Down_Anim", 0, 0.01f);
			GemAnimator.SetBool("GemSpawn", false);
		}

		if (Other.tag == "Target" && haveGem == true)
		{
			haveGem = false;
			MyAnimator.Play("Up_Anim", 0, 0.01f);
			GM.CurrentCollectedGems++;
			GM.TimeBar.value += 40;
			KM.NextLevel();
			GemAnimator.SetBool("GemSpawn", true);
		}
	}

	public void RandomPlayerAnimation()
	{
		// Integer Range excludes the upper bound, so R is 1, 2 or 3 and each case plays one pose.
		int R = Random.Range(1, 4);

		switch (R)
		{
			case 1:
				MyAnimator.Play("RitRight_Anim", 0, 0.01f);
				break;
			case 2:
				MyAnimator.Play("RitUp_Anim", 0, 0.01f);
				break;
			case 3:
				MyAnimator.Play("RitLeft_Anim", 0, 0.01f);
				break;
		}
	}

	public void BackToNormalAnimation()
	{
		MyAnimator.Play("Pray_Anim", 0, 0.01f);
	}
}
