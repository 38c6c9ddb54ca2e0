/*
 * Base behaviour for a challenge placed in the world. Init stores the gameplay, the player car and
 * the manager, and hands them to the trigger. Play clears credit results, records the mode and
 * hides the trigger, and Exit shows it again. Subclasses override Play, Exit and the panel
 * methods.
 */
using UnityEngine;

public class Challenge : MonoBehaviour
{
	#region Properties
	public ChallengeManager challengeManager { get; set; }
	public Gameplay gameplay { get; private set; }
	public Car playerCar { get; private set; }
	public ChallengePlayMode playMode { get; private set; }
	/// <summary>
	/// Set by a subclass when a challenge ends and read by ChallengeManager.Exit to decide whether
	/// to add credits.
	/// </summary>
	public bool updateCredits { get; set; }
	public int earnedCredits { get; set; }
	public int index { get; set; }
	public int leveledReward { get; protected set; }
	public int leveledPrice { get; protected set; }
	#endregion

	#region Public fields
	[Header("General")]
	public ChallengeType type;
	public int price;
	public MapMarker mapMarker;
	public ChallengeTrigger trigger;
	#endregion

	#region Events
	public enum ChallengeType
	{
		Race,
	}

	public enum ChallengePlayMode
	{
		Compete,
		Practice
	}
	#endregion

	#region General methods
	public void Init(ChallengeManager challengeManager, Gameplay gameplay)
	{
		this.gameplay = gameplay;
		playerCar = gameplay.playerCar;

		this.challengeManager = challengeManager;

		trigger.Init(challengeManager, this, playerCar);
	}

	public virtual void Play(ChallengePlayMode playMode)
	{
		updateCredits = false;
		earnedCredits = 0;
		this.playMode = playMode;
		GameObjectHelper.Activate(trigger, false);
	}

	public virtual void Exit()
	{
		GameObjectHelper.Activate(trigger, true);
	}

	public virtual void PreparePanel()
	{
		// Base pricing, e.g. a price of 500 gives a reward of 1000 and a price of 500.
		leveledReward = price * 2;
		leveledPrice = price;
	}

	public virtual void SetGameplayLevelPanel()
	{

	}
	#endregion
}
