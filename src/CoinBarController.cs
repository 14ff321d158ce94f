/*
 * Runs a coin meter by sliding uiMask's local y between an empty height of -4.69 and a full height
 * of 0.35. Each picked-up coin is mapped from the main camera to the UI camera and taken from a
 * pool of 100 objects. Each pooled coin's CoinMoveToBarScript flies it to the bar and then calls
 * IncreaseCoinBar with its value. Crossing full height while the player is not rotating or moving
 * sideways marks the bar full and calls UIController.UseSpecialAbility. DecreaseCoinBar then
 * drains it each frame until it is near empty, and TurnOffCurrentAbility clears the flags for the
 * chosen ability number.
 */
using UnityEngine;

public class CoinBarController : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake and used by coin scripts to report back. If several bars exist, the last
	/// one to run Awake wins.
	/// </summary>
	public static CoinBarController Instance;
	
	public Transform positionForCoinsToMove, uiMask;
	public float increaseValue;
	public GameObject coinToMovePrefab;
	public Camera mainCamera, uiCamera;
	
	public Transform semenoVrch;
	
	public Color bronzeColor, silverColor, goldColor;
	
	private Vector3 _v3PositionOfEmptyCoinBar;
	private Vector3 _v3PositionOfFullCoinBar;
	
	private bool _bIsFull;
	
	public GameObject[] poolOfCoins;
	private int _iNextCoinIndex = 0;
	
	private bool _bDecreasing;
	private int _iCurrentAbility;
	
	public ParticleSystem invulnerabilityGlow, magnetGlow;
	public GameObject idolForMovingFromBarToPlayer;
	
	public GameObject fullBarEffektParticle;
	
	void Awake()
	{
		Instance = this;
		// Only y is fixed. x and z are copied from uiMask at Awake, so the bar moves only
		// vertically.
		_v3PositionOfEmptyCoinBar = new Vector3(uiMask.localPosition.x, -4.69f, uiMask.localPosition.z);
		_v3PositionOfFullCoinBar = new Vector3(uiMask.localPosition.x, 0.35f, uiMask.localPosition.z);
	}
	// Use this for initialization
	void Start () {
		uiMask.localPosition = _v3PositionOfEmptyCoinBar;
		fullBarEffektParticle.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(_bDecreasing)
		{
			// The drain is 0.015 per frame, not scaled by frame time. From full (0.35) to the stop
			// line at -4.59 it takes 4.94 / 0.015, about 330 frames.
			uiMask.localPosition = new Vector3(uiMask.localPosition.x, uiMask.localPosition.y - 0.015f, uiMask.localPosition.z);
			// The stop line sits 0.1 above the empty height, so the fixed 0.015 steps reliably
			// cross it before the ability is switched off.
			if(uiMask.localPosition.y <= _v3PositionOfEmptyCoinBar.y + 0.1f)
			{
				TurnOffCurrentAbility();
				
				_bDecreasing = false;
			}
			else if(uiMask.localPosition.y <= -4f && _iCurrentAbility == 2)
			{
				// Below y -4, the glow for ability 2 (and at 128 for ability 1) fades toward
				// transparent white. It does not fade if that power-up was also collected during
				// the run.
				if(!RunningScript.INVULNERABILITY_COLLECTED_IN_GAME)
					invulnerabilityGlow.startColor = Color.Lerp(invulnerabilityGlow.startColor, new Color(1, 1, 1, 0f), Time.deltaTime);
			}
			else if(uiMask.localPosition.y <= -4f && _iCurrentAbility == 1)
			{
				if(!RunningScript.MAGNET_COLLECTED_IN_GAME)
					magnetGlow.startColor = Color.Lerp(magnetGlow.startColor, new Color(1, 1, 1, 0f), Time.deltaTime);
			}
		}
	}
	
	public void InstantiatePoolOfCoins()
	{
		// Must run before any AddCoin call, since GetNextFreeCoin indexes this array directly.
		poolOfCoins = new GameObject[100];
		for(var i = 0; i < 100; i++)
		{
			poolOfCoins[i] = Instantiate(coinToMovePrefab);
		}
	}
	
	public void ResetBar()
	{
		uiMask.localPosition = _v3PositionOfEmptyCoinBar;
		UIController.Instance.currentActivePowerUp.canRotate = false;
		fullBarEffektParticle.SetActive(false);
		_bIsFull = false;
	}
	
	public void EmptyCoinBar(Vector3 starterPos)
	{
		idolForMovingFromBarToPlayer.SetActive(true);
		
		// This is the reverse of the AddCoin mapping. starterPos goes from UI-camera world space
		// to screen space, then into main-camera world space, so the idol starts where the bar
		// appears on screen.
		Vector3 pos = uiCamera.WorldToScreenPoint(starterPos);
		idolForMovingFromBarToPlayer.transform.position = mainCamera.ScreenToWorldPoint(pos);
		ResetBar();
		
		idolForMovingFromBarToPlayer.GetComponent<IdolMovingScript>().StartMoving();
	}
	
	public void DecreaseCoinBar(int currentAbility)
	{
		// The stored number picks the case in TurnOffCurrentAbility: 1 magnet, 2 invulnerability,
		// 3 immortality flag, 4 coin upgrade. Any other value clears only the shared effect and
		// rotation state.
		_iCurrentAbility = currentAbility;		
		_bDecreasing = true;
		_bIsFull = false;
	}
	
	public bool IsBarFull()
	{
		return _bIsFull;
	}
	
	public void TurnOffCurrentAbility()
	{
		switch(_iCurrentAbility)
		{
			case 1:
				// If the same power-up was also collected in the run, its active flag and sound
				// stay on. Only the player-ability flag is cleared.
				if(!RunningScript.MAGNET_COLLECTED_IN_GAME)
				{
					RunningScript.MAGNET_ACTIVE = false;
					AudioControllerScript.Instance.StopMagnetActive();	
				}
				RunningScript.MAGNET_PLAYER_ABILITY_ON = false;
				break;
			
			case 2:
				if(!RunningScript.INVULNERABILITY_COLLECTED_IN_GAME)
				{
					RunningScript.INVULNERABILITY_ACTIVE = false;
					RunningScript.ANIM.SetTrigger("run");
					RunningScript.ANIM.SetBool("InvulnerabilityOn", false);
					AudioControllerScript.Instance.StopInvulnerabilityActive();	
				}
				RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON = false;
				break;
			
			case 3:
				RunningScript.IMMORTALITY_PLAYER_ABILITY_ON = false;
				break;
			
			case 4:
				RunningScript.COIN_UPGRADE_ACTIVE = false;
				break;
		}
		fullBarEffektParticle.gameObject.SetActive(false);
		UIController.Instance.currentActivePowerUp.canRotate = false;
	}
	
	public GameObject GetNextFreeCoin()
	{
		// The index advances before use, so the first coin handed out is slot 1, and slot 0 is
		// reached only after wrapping. The 101st request reuses the oldest slot even if that coin
		// is still flying.
		_iNextCoinIndex++;
		if(_iNextCoinIndex >= 100)
		{
			_iNextCoinIndex = 0;
		}
		poolOfCoins[_iNextCoinIndex].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
		poolOfCoins[_iNextCoinIndex].SetActive(true);
		return poolOfCoins[_iNextCoinIndex];
	}
	
	public void AddCoinBronze(Vector3 coinPlace)
	{
		GameObject coin = GetNextFreeCoin();
		
		coin.GetComponent<tk2dSprite>().color = bronzeColor;
		
		// The pickup point goes from main-camera world space to screen space, and then into
		// UI-camera world space. This makes the coin appear over the pickup on the UI layer.
		// Bronze, silver and gold pass values 1, 2 and 3.
		Vector3 pos = mainCamera.WorldToScreenPoint(coinPlace);
		
		coin.transform.position = uiCamera.ScreenToWorldPoint(pos);
		
		coin.GetComponent<CoinMoveToBarScript>().MoveToBarPosition(positionForCoinsToMove.position, semenoVrch, 1);
	}
	
	public void AddCoinSilver(Vector3 coinPlace)
	{
		GameObject coin = GetNextFreeCoin();
		
		coin.GetComponent<tk2dSprite>().color = silverColor;
		
		Vector3 pos = mainCamera.WorldToScreenPoint(coinPlace);
		
		coin.transform.position = uiCamera.ScreenToWorldPoint(pos);
		
		coin.GetComponent<CoinMoveToBarScript>().MoveToBarPosition(positionForCoinsToMove.position, semenoVrch, 2);
	}
	
	public void AddCoinGold(Vector3 coinPlace)
	{
		GameObject coin = GetNextFreeCoin();
		
		coin.GetComponent<tk2dSprite>().color = goldColor;
		
		Vector3 pos = mainCamera.WorldToScreenPoint(coinPlace);
		
		coin.transform.position = uiCamera.ScreenToWorldPoint(pos);
		
		coin.GetComponent<CoinMoveToBarScript>().MoveToBarPosition(positionForCoinsToMove.position, semenoVrch, 3);
	}
	
	public void IncreaseCoinBar(float value)
	{
		// Once full, coins still landing add nothing until ResetBar or DecreaseCoinBar clears the
		// flag.
		if(_bIsFull)
			return;
		
		if(RunningScript.INVULNERABILITY_ACTIVE || RunningScript.MAGNET_ACTIVE)
		{
			// The value is halved while either power-up is active. For example, a gold coin (3)
			// counts as 1.5.
			value *= 0.5f;
		}
			
		// The rise is increaseValue × value. For example, with increaseValue 0.1 a silver coin
		// lifts y by 0.2, so filling from -4.69 to 0.35 (5.04) takes about 26 silver coins.
		uiMask.localPosition = new Vector3(uiMask.localPosition.x, uiMask.localPosition.y + increaseValue * value, uiMask.localPosition.z);
		// Reaching full height is not enough on its own. While the player rotates or moves left or
		// right, the full state is deferred until a later coin rechecks it.
		if(uiMask.localPosition.y >= _v3PositionOfFullCoinBar.y && !RunningScript.CAN_ROTATE && !RunningScript.MOVE_LEFT && !RunningScript.MOVE_RIGHT)
		{
			// During a drain the bar is not marked full. Later coins still pass the guard at the
			// top and can run this block again.
			if(!_bDecreasing)
				_bIsFull = true;
			
			UIController.Instance.currentActivePowerUp.canRotate = true;
			fullBarEffektParticle.SetActive(true);
			
			// The glows are reset to opaque colours, undoing any fade applied in Update.
			invulnerabilityGlow.startColor = new Color32(83, 102, 197, 255);
			magnetGlow.startColor = new Color32(255, 171, 146, 255);
			
			UIController.Instance.UseSpecialAbility();
			AudioControllerScript.Instance.PlayAbilityReady();
		}
	}
}
