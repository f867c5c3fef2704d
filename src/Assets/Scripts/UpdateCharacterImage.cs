/*
 * Plays one shared pose, chosen by Current, on every TestCharacterAnimator under this object.
 */
using UnityEngine;

public class UpdateCharacterImage : MonoBehaviour {
	public enum State
	{
		StandIdle,
		StandIdleBack,
		Sit,
		SitBack,
		SitWork,
		SitWorkBack,
		SitYawn,
		SitYawnBack,
		SitFail,
		SitFailBack,
		SitSpeedUp,
		SitSpeedUpBack,
		SitSleep,
		SitSleepBack,
		StandWalk,
		StandWalkBack,
		StandWalkFail,
		StandWalkBackFail,
		StandWalkWounded,
		StandWalkBackWounded,
		SitWounded,
		SitWoundedBack,
		FightIdle,
		FightAttack
	}

	/// <summary>
	/// Setting this does not replay anything; call RefreshNow afterwards.
	/// </summary>
	public State Current { set; get; }

	public void Start()
	{
		RefreshNow ();
	}

	public void RefreshNow()
	{
		TestCharacterAnimator[] animators = GetComponentsInChildren<TestCharacterAnimator>();

		foreach (TestCharacterAnimator animator in animators) 
		{
			animator.UpdateAnimationDictionary (animator.CharacterId, animator.Body);
			// The enum member's name, such as "SitWorkBack", is the string passed to ForcePlay.
			animator.ForcePlay (Current.ToString(), true, 0);
		}
	}
}
