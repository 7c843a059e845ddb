/*
 * Connects the game's gem balance and two ad placements to the Tapjoy SDK through a single
 * component that other code reaches with Inst. Start subscribes the handlers to SDK events and
 * OnDisable removes them. On a successful connect it asks for the balance, then creates and
 * requests the placements. Balance, spend and award responses overwrite csData.Inst.Gem with the
 * server balance and refresh the gem display when a csGameController exists. Closing the
 * Announcement placement also runs the daily reset of rewards and quests.
 */
using UnityEngine;
using TapjoyUnity;
public class csTapjoy : MonoBehaviour {
	

	TJPlacement InsufficientCurrency;
	TJPlacement Announcement;

	const string gemStr = "redgem";
	private static csTapjoy inst;
	/// <summary>
	/// Starts as CHECK, and only the balance response handlers set it to SUCCESS or FAIL, so it
	/// reports the result of the last balance query.
	/// </summary>
	public CASH_CHECK cashCheck = CASH_CHECK.CHECK;
	public static csTapjoy Inst
	{
		get{return inst;}
	}
	public enum CASH_CHECK
	{
		SUCCESS,
		FAIL,
		CHECK
	}
	public bool IsTapjoyConneted()
	{
		return Tapjoy.IsConnected;
	}
	// Use this for initialization
	void Awake () {
		// Set in Awake so that other components can use Inst in their own Start.
		inst = this;
	}
	void Start () {

		// Subscribe for Connect notifications (from types of Connect calls)
		Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
		Tapjoy.OnConnectFailure += HandleOnConnectFailure;
		

		// Subscribe for video notifications (from types of videos offered by Tapjoy)
		Tapjoy.OnVideoStart += HandleOnVideoStart; 
		Tapjoy.OnVideoError += HandleOnVideoError;
		Tapjoy.OnVideoComplete += HandleOnVideoComplete;
		Tapjoy.OnEarnedCurrency += HandleOnEarnedCurrency;

		
		
		// Subscribe for currency response notifications (from calls to GetCurrencyBalance(), SpendCurrency(), and AwardCurrency())
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;	
		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
		Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;

		//Placement

		TJPlacement.OnRequestSuccess += HandleOnPlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandleOnPlacementRequestFailure;
		TJPlacement.OnContentReady += HandleOnPlacementContentReady;
		TJPlacement.OnContentShow += HandleOnPlacementContentShow;
		TJPlacement.OnContentDismiss += HandleOnPlacementContentDismiss;

		
	}

	void OnDisable()
	{

		TJPlacement.OnContentDismiss -= HandleOnPlacementContentDismiss;
		TJPlacement.OnContentReady -= HandleOnPlacementContentReady;
		TJPlacement.OnContentShow -= HandleOnPlacementContentShow;
		TJPlacement.OnRequestFailure -= HandleOnPlacementRequestFailure;
		TJPlacement.OnRequestSuccess -= HandleOnPlacementRequestSuccess;


		Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
		
		
		// Unsubscribe from video notifications
		Tapjoy.OnVideoStart -= HandleOnVideoStart; 
		Tapjoy.OnVideoError -= HandleOnVideoError;
		Tapjoy.OnVideoComplete -= HandleOnVideoComplete;
		Tapjoy.OnEarnedCurrency -= HandleOnEarnedCurrency;
		
		
		
		// Unsubscribe from currency response notifications
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;	
		Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
		Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
	}

	//Placements
	public void ShowOffer()
	{
		// Stays null until HandleOnConnectSuccess creates it, so before the first connect this
		// does nothing.
		if(InsufficientCurrency == null)
		{
			return;
		}

		if(InsufficientCurrency.IsContentReady())
		{
			InsufficientCurrency.ShowContent();
		}
		else
		{
			// If the offer is not loaded yet, the player gets a message instead.
			csGameController.Inst.ShowInfoMessege(StringUID.READY_TO_AD);
		}
	}

	void ShowAnnouncement()
	{
		if(Announcement == null)
		{
			return;
		}
		
		if(Announcement.IsContentReady())
		{
			Announcement.ShowContent();
		}
	}
	public void GetCurrencyBalance()
	{
		// When offline, no request is sent, so no response handler runs and cashCheck keeps its
		// earlier value.
		if(csInternet.isConnected){
			Tapjoy.GetCurrencyBalance();
		}
	}
	
	public void SpendCurrency(int c)
	{
		if(csInternet.isConnected){
			Tapjoy.SpendCurrency(c);
		}
	}
	
	public void AwardCurrency(int c)
	{
		if(csInternet.isConnected){
			Tapjoy.AwardCurrency(c);
		}
	}
	// The name of the currency and current balance are available in the parameters.
	void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		csData.Inst.Gem = balance;
		if(csGameController.Inst)
		{
			csGameController.Inst.GemUpdate();
		}
		cashCheck = CASH_CHECK.SUCCESS;
		
	}
	
	
	// An error message is provided.
	void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		cashCheck = CASH_CHECK.FAIL;
		
	}

	
	void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		csData.Inst.Gem = balance;
		if(csGameController.Inst)
		{
			csGameController.Inst.GemUpdate();
		}
		
	}
	
	void HandleSpendCurrencyResponseFailure(string error)
	{
		
	}
	
	void HandleAwardCurrencyResponse(string currencyName, int balance)
	{
		
		// Must be worked out before Gem is overwritten: with a local 50 and a server balance of
		// 80, a 30-gem award is shown.
		int aw = balance - csData.Inst.Gem ;
		if(csGameController.Inst && aw > 0)
		{
			csGameController.Inst.DisplayAward (1, aw);
		}
		csData.Inst.Gem = balance;
		if(csGameController.Inst)
		{
			csGameController.Inst.GemUpdate();
		}
		
	}
	
	void HandleAwardCurrencyResponseFailure(string error)
	{
		
	}
	
	
	void HandleEarnedCurrency(string currencyName, int amount)
	{	
		// The local Gem is raised at once for display, and the balance response requested here
		// later replaces it with the server value. For example, 50 plus 10 earned shows 60 until
		// that response arrives.
		GetCurrencyBalance();

		csData.Inst.Gem += amount;
		if(csGameController.Inst)
		{
			csGameController.Inst.DisplayAward (1, amount);
		}

		
	}
	
	
	// The notification returns as parameter the number of virtual currency items earned.
	
	void HandleOnEarnedCurrency(string currencyName, int amount)
	{
		
	}
	
	
	void HandleOnVideoComplete()
	{
		
	}
	
	
	// An error message is provided.
	void HandleOnVideoError(string error)
	{
		
	}

	void HandleOnVideoStart()
	{
		
	}
	
	
	// Notification called when Tapjoy has successfully connected to the server.
	void HandleOnConnectSuccess()
	{
		GetCurrencyBalance();
		// The null checks create each placement only once, but content is requested again on every
		// connect.
		if(InsufficientCurrency == null)
		{
			InsufficientCurrency = TJPlacement.CreatePlacement("InsufficientCurrency");
		}
		
		if(Announcement == null)
		{
			Announcement = TJPlacement.CreatePlacement("Announcement");
		}
		
		InsufficientCurrency.RequestContent();
		Announcement.RequestContent();

		
	}
	
	
	void HandleOnConnectFailure()
	{
		
	}
	
	void HandleOnPlacementRequestSuccess(TJPlacement placement)
	{
		
	}
	
	void HandleOnPlacementRequestFailure(TJPlacement placement, string error)
	{
		
	}
	
	
	void HandleOnPlacementContentReady(TJPlacement placement)
	{
		
		
	}
	
	void HandleOnPlacementContentShow(TJPlacement placement)
	{
		
	}
	
	void HandleOnPlacementContentDismiss(TJPlacement placement)
	{

		// These names must match the strings passed to CreatePlacement.
		if(placement.GetName() == "Announcement")
		{
			if(csDailyReward.Inst)
			{
				csDailyReward.Inst.chest.SetActive (true);
			}
			if(csAchievement.Inst)
			{
				csAchievement.Inst.InitMinute();
			}
			csData.Inst.Set(csWords.DAILY,true);

			csData.Inst.Set(csWords.QUEST_PROGRESS + 12,0);
			
			csData.Inst.Set(csWords.QUEST_BTN_PRESSED + 12,0);

			
			System.DateTime d = csTimer.Inst.GetCurrentTime();
			// The parts are joined with colons and are not zero-padded, so a minute of 5 is
			// written as 5, not 05.
			csData.Inst.Set (csWords.TODAY_PLAY_TIME, d.Year+":"+d.Month+":"+d.Day+":"+d.Hour+":"+d.Minute+":"+d.Second);
		
		}

		if(placement.GetName() == "InsufficientCurrency")
		{
			// Loads the next offer so that a later ShowOffer can show it at once.
			InsufficientCurrency.RequestContent();
		}
		GetCurrencyBalance();
		
		
	}
}
