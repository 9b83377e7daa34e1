/*
 * Controls one Kahen: its Animator cycles through rituals and looks. While PlayerInSight is set, a
 * walking player triggers KahenManager.KillHim, which makes every Kahen play an attack, rush
 * toward the player and call GameManager.GameOver. RandomLookAround, started by KahenManager,
 * schedules RitualAgain after RitualTime. RitualAgain clears the sight flag and, after AwakenTime,
 * clears StartAwake, which tells KahenManager to pick the next round of looks.
 */
using UnityEngine;
using System;

public class Kahen : MonoBehaviour
{
	private GameManager GM;
	private Character Player;
    private KahenManager ManageKahens;
	private bool PlayerInSight;
	public enum Rituals { RightRit, LeftRit }
	public Rituals FirstRitual;
	public float KillRushSpeed;
	private bool KillHimbool;
	private Vector2 StartPosition;
	private Animator MyAnimator;

	void Awake()
	{
		MyAnimator = GetComponent<Animator>();
		Player = GameObject.Find("Player").GetComponent<Character>();
		GM = GameObject.Find("GameManagers").GetComponent<GameManager>();
		ManageKahens = GetComponentInParent<KahenManager>();
	}

	void OnEnable()
	{
		// Captured on each enable so ResetKahen can return the Kahen to where it stood.
		StartPosition = transform.position;
		MyAnimator.SetInteger("FirstRitual", (int)FirstRitual);
	}

	void Update()
	{
		// PlayerInSight is set only through ThePlayerInSight, and RitualAgain clears it, so
		// walking is punished only during a look, and only once, before the kill rush starts.
		if(Player.walking && PlayerInSight && !KillHimbool)
		{
			ManageKahens.KillHim();
		}

		if (KillHimbool)
		{
			transform.position = Vector2.MoveTowards(transform.position, Player.transform.position, Time.deltaTime * KillRushSpeed);
		}
	}

	public void RandomLookAround()
	{
		// R is 1, 2 or 3. A value of 3 matches no case, so the Kahen plays no look, but
		// RitualAgain is still scheduled.
		int R = UnityEngine.Random.Range(1, 4);
		MyAnimator.ResetTrigger("Ritual");

		switch (R)
		{
			case 1:
				MyAnimator.Play("EnemyAtten_Anim", 0, 0.01f);
				break;
			case 2:
				MyAnimator.Play("EnemyAtten_Anim 1", 0, 0.01f);
				MyAnimator.SetInteger("RoL", UnityEngine.Random.Range(0, 2));
				break;
		}

		if (GameManager.GameisOver == false)
		{
			Invoke(nameof(RitualAgain), ManageKahens.RitualTime);
		}
	}

	public void ThePlayerInSight()
	{
		PlayerInSight = true;
	}

	public void StartNewAwakenTimer()
	{
		ManageKahens.StartAwake = false;
	}

	public void RitualAgain()
	{
		MyAnimator.SetTrigger("Ritual");
		PlayerInSight = false;
		GetComponent<SpriteRenderer>().color = Color.white;
		Invoke(nameof(StartNewAwakenTimer), ManageKahens.AwakenTime);
	}

	public void FinalRitual()
	{
		MyAnimator.ResetTrigger("Ritual");
		MyAnimator.Play("EnemyStand_Anim 1", 0, 0.01f);
	}

	public void KillHim()
	{
		// Equal x plays neither attack but still starts the rush and ends the game.
		if(Player.transform.position.x < transform.position.x)
		{
			MyAnimator.Play("EnemyLeftAttack_Anim", 0, 0.01f);
		}
		else if(Player.transform.position.x > transform.position.x)
		{
			MyAnimator.Play("EnemyRightAttack_Anim", 0, 0.01f);
		}

		KillHimbool = true;
		GM.GameOver();
	}

	public void ResetKahen()
	{
		MyAnimator.Play("EnemyPray_Anim", 0, 0.01f);
		transform.position = StartPosition;
		KillHimbool = false;
		PlayerInSight = false;
	}

	public void SetGoingLorR()
	{
		MyAnimator.SetInteger("GoingLorR", 0);
	}

	public void SetGoingRorL()
	{
		MyAnimator.SetInteger("GoingLorR", 1);
	}
}
