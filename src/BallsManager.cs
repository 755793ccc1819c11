/*
 * Creates the two balls and switches between them as turns change. Awake builds the player's ball
 * from the saved skin and aim pointer. CreateEnemyBall can replace the opponent's ball. On every
 * MatchManager turn change, and once in Start, only the active player's ball keeps its collider,
 * arrow and visibility. The idle ball is made kinematic and hidden, and inactiveBall is placed
 * where that ball stands. Static helpers map balls to owner ids and back.
 */
using System;
using UnityEngine;

public class BallsManager : MonoBehaviour {

	[Serializable]
	class BallToLoad
	{
		public BallBehaviour.BallType ballType;
		public GameObject ballPrefab;
	}

	[SerializeField]
	BallToLoad[] ballsToLoad;

	[SerializeField]
	BallBehaviour myBall;

	[SerializeField]
	BallBehaviour otherBall;

	[SerializeField]
	Transform inactiveBall;

	public static BallBehaviour MyBall;
	public static BallBehaviour OtherBall;
	public static BallsManager Instance;

	void Awake () {
		Instance = this;
		CreateMyBall();
		OtherBall = otherBall;
	}

	void OnEnable()
	{
		MatchManager.onTurnChanged += TurnWasChanged;
	}	

	void Start () {
		TurnWasChanged();
	}

	void CreateMyBall()
	{
		// The saved int is cast to BallType, and a type missing from ballsToLoad falls back to the
		// first prefab.
		myBall = Instantiate(GetBallByType((BallBehaviour.BallType)UserInfo.CurrentBallSkin)).GetComponent<BallBehaviour>();
		myBall.aimPointerType = (BallBehaviour.AimPointerType)UserInfo.CurrentAimPointer;
		MyBall = myBall;
	}

	public void CreateEnemyBall(int ballSkin, int aimPointer)
	{
		// The previous enemy ball is destroyed first so only one exists, and the new ball is shown
		// only when it is not the player's turn.
		if(otherBall != null && otherBall.gameObject != null)
			DestroyImmediate(otherBall.gameObject);

		otherBall = Instantiate(GetBallByType((BallBehaviour.BallType)ballSkin)).GetComponent<BallBehaviour>();
		otherBall.aimPointerType = (BallBehaviour.AimPointerType)aimPointer;
		otherBall.gameObject.SetActive(!MatchManager.ItIsMyTurn);
		OtherBall = otherBall;
	}

	GameObject GetBallByType(BallBehaviour.BallType bType)
	{
		for(int i = 0 ; i < ballsToLoad.Length ; i++)
		{
			if(bType == ballsToLoad[i].ballType)
				return ballsToLoad[i].ballPrefab;
		}

		// An empty ballsToLoad array throws here.
		return ballsToLoad[0].ballPrefab;
	}

	void OnDisable()
	{
		MatchManager.onTurnChanged -= TurnWasChanged;
	}

	void TurnWasChanged()
	{
		if(MatchManager.ItIsMyTurn)
		{
			myBall.cachedCollider.enabled = true;
			myBall.ShowArrow(true);
			myBall.gameObject.SetActive (true);

			otherBall.cachedRigidbody.isKinematic = true;
			otherBall.cachedCollider.enabled = false;
			otherBall.ShowArrow (false);
			otherBall.gameObject.SetActive (false);

			if(MatchInfo.ItIsSingleplayer)
			{
				inactiveBall.gameObject.SetActive(false);
			}
			else
			{
				inactiveBall.position = otherBall.cachedTransform.position;
				inactiveBall.gameObject.SetActive (true);
			}
		}
		else
		{
			myBall.cachedRigidbody.isKinematic = true;
			myBall.cachedCollider.enabled = false;
			myBall.ShowArrow(false);
			myBall.gameObject.SetActive (false);

			inactiveBall.position = myBall.cachedTransform.position;
			inactiveBall.gameObject.SetActive (true);

			otherBall.cachedCollider.enabled = true;
			otherBall.ShowArrow (true);
			otherBall.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// In singleplayer every ball is attributed to the local user.
	/// </summary>
	public static int GetOwnerId(BallBehaviour ball)
	{
		if(MatchInfo.ItIsSingleplayer || ball == MyBall)
			return UserInfo.ID;

		return MatchManager.Instance.OtherPlayer.playerServerId;
	}

	public static BallBehaviour GetBall(int ownerId)
	{
		// Any id other than the local user's maps to OtherBall.
		if(MatchInfo.ItIsSingleplayer || ownerId == UserInfo.ID)
			return MyBall;

		return OtherBall;
	}
}
