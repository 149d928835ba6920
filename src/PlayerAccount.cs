/*
 * Extends the engine's player account singleton with game flows that run server-side cloud
 * scripts: paying to enter events and free rides, reporting event results, and keeping the
 * spin-wheel state current. Each flow builds an argument dictionary, calls ExecuteCloudScript, and
 * maps the reply to the caller's callbacks. An "InsufficientFunds" key in the reply routes to the
 * insufficient-coins callback; otherwise the ready callback runs. spinConfigurations is shared
 * state that is replaced on every refresh, and every assignment leaves it non-null. Logins and
 * item purchases trigger a spin refresh, and account updates push guest status and league name to
 * analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.Json;
using System;
using PlayFab.ClientModels;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerAccount : GameEnginePlayerAccount<PlayerAccount>
{
	public PlayerAccountSpinConfigurations spinConfigurations;
	
	
	public override void Awake()
	{
		// Assigned before base.Awake so that SpinCanSpin and SpinGetSpinnable have a non-null
		// default, with neither configuration able to spin until the server answers.
		spinConfigurations = new PlayerAccountSpinConfigurations();
		
		base.Awake();
	}
	
    public override void OnPlayerLoggedIn(GameEnginePlayerAccountLoginResult loginResult)
    {
        base.OnPlayerLoggedIn(loginResult);
    }

    public override void OnPlayerLogin(GameEnginePlayerAccountLoginResult result)
    {
        base.OnPlayerLogin(result);
		
		// Refreshes the spin state right after the base login handling.
		SpinUpdateConfigurations();
    }

    public override void OnTitleDataReceived()
	{
        base.OnTitleDataReceived();
    }
	
	public override void OnAccountInfoUpdated()
	{
        base.OnAccountInfoUpdated();
        // Custom dimension 1 records the account type and dimension 2 the league for the current
        // XP. Both are set only while a user is logged in.
        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
        {
            if (GameEngineSingleton<PlayerAccount>.Instance.IsGuest())
            {
                GameEngineSingleton<GameEngineAnalytics>.Instance.SetCustomDimension(1, "Guest");
            }
            else
            {
				GameEngineSingleton<GameEngineAnalytics>.Instance.SetCustomDimension(1, @"Registered");
            }
            
            GameEngineSingleton<GameEngineAnalytics>.Instance.SetCustomDimension(2, GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp).league.name);
        }
    }



	/// <summary>
	/// Sends the event fee in "CN" and the checkFundsOnly flag to the PrepareStartEvent script. A
	/// success reply without an "InsufficientFunds" key counts as ready, including a null argument
	/// dictionary. onReadyToStart and onInsufficientCoins must be non-null; only _error may be
	/// null.
	/// </summary>
	public void PrepareStartEvent(EventDefinition eventDefinition, bool checkFundsOnly, Action onReadyToStart, Action onInsufficientCoins, Action _error)
	{
		ExecuteCloudScript("PrepareStartEvent", new Dictionary<string, object> {
			{ @"Fee", eventDefinition.fee },
			{ @"Currency", @"CN" },
			{ @"CheckFundsOnly", checkFundsOnly}
			
		}, 
		delegate(GameEnginePlayerAccountExecuteCloudScriptResult result, Dictionary<string, object> resultArguments) 
		{
			if (resultArguments != null && resultArguments.ContainsKey(@"InsufficientFunds"))
			{
                onInsufficientCoins();
			}
            else
            {
                onReadyToStart();
            }
        }, 
		delegate (GameEnginePlayerAccountErrorExecuteCloudScript error) 
		{
            if (_error != null)
            {
            	_error();
            }
        }
        );
	}
	
	/// <summary>
	/// Sends the fee, prize, event, XP amounts, opponent identity and reason to the StartEvent
	/// script. Only after a successful start is the fee reported to analytics, as a negative
	/// change: a fee of 100 is logged as -100.
	/// </summary>
	public void StartEvent(EventDefinition eventDefinition, NetworkPlayer opponentPlayer, EventReason eventReason, Action onReadyToStart, Action onInsufficientCoins, Action _error)
	{
        ExecuteCloudScript("StartEvent", new Dictionary<string, object> {
			{ @"Fee", eventDefinition.fee },
			{ @"Prize", eventDefinition.prize },
			{ @"Currency", @"CN" },
			{ @"Event", eventDefinition.eventID },
			{ @"XPWin", eventDefinition.xpWin },
			{ @"XPLose", eventDefinition.xpLose },
            { @"OpponentName", opponentPlayer.name },
            { @"OpponentID", opponentPlayer.playFabId },
			{ @"EventReason", eventReason.ToString() }
		}, delegate(GameEnginePlayerAccountExecuteCloudScriptResult result, Dictionary<string, object> resultArguments) {
			if (resultArguments != null && resultArguments.ContainsKey(@"InsufficientFunds"))
			{
                Debug.Log(@"InsufficientCoins");
                onInsufficientCoins();
			}
            else
            {
                GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged(-eventDefinition.fee, @"CN", null, @"Event", eventDefinition.eventName);
                onReadyToStart();
            }
	    }, delegate (GameEnginePlayerAccountErrorExecuteCloudScript error) {
            if (_error != null)
            {
            	_error();
            }
        });
	}

    /// <summary>
    /// Reuses the StartEvent script with a level name instead of event data. Analytics logs a
    /// currency change only when the level's fee is positive, so free levels log nothing.
    /// </summary>
    public void StartFreeRide(LevelDefinition levelDefinition, Action onReadyToStart, Action onInsufficientCoins, Action _error)
    {
        ExecuteCloudScript(@"StartEvent", new Dictionary<string, object>
        {
            {
                @"Fee",
                levelDefinition.fee
        },
        {
            @"Currency",
            @"CN"
            },
            {
                @"Level",
                levelDefinition.levelName
            }
        }
        , (result, resultArguments) =>
        {
            if (resultArguments != null && resultArguments.ContainsKey(@"InsufficientFunds"))
            {
                Debug.Log("InsufficientCoins");
                onInsufficientCoins();
            }else
            {
                if (levelDefinition.fee > 0)
                {
                GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged(-levelDefinition.fee, @"CN", null, @"Freeride", levelDefinition.levelName);
                }
                onReadyToStart();
            }
        }
        , (error) =>
        {
            if (_error != null)
            {
                _error();
            }
        }
        );
    }
	
	public void FinishedEvent(EventDefinition eventDefinition, MultiplayerResult multiplayerResult, Action _result, Action _error)
	{
		// Captured before the server call so the script receives the XP the player had before this
		// result.
		int lastXP = GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp;
		int pot = 0;
		int result = 0;
		int xp = 0;
		// A win earns xpWin and the prize as pot, with result 2. A draw earns xpLose and returns
		// the fee as pot, with result 1. A loss earns xpLose with no pot, with result 0. Win is
		// checked first, so a result flagged as both win and draw counts as a win.
		if (multiplayerResult.win)
		{
			xp = eventDefinition.xpWin;
			pot = eventDefinition.prize;
			result = 2;
		}else if (multiplayerResult.draw)
		{
			xp = eventDefinition.xpLose;
			pot = eventDefinition.fee;
			result = 1;
		}else
		{
			xp = eventDefinition.xpLose;
			pot = 0;
			result = 0;
		}
		
        // xpLoss overrides every outcome to award zero XP, which also means no rank change is
        // detected below.
        if (multiplayerResult.xpLoss)
        {
        	xp = 0;
        }
		
		bool rankedUp = false;
        // The rank change is predicted locally from current XP plus the award. For example, if 950
        // XP is rank 3 and rank 4 starts at 1000, an award of 100 sends RankedUp as true.
        RankInfo lastRankInfo = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp); 
        RankInfo rankInfo = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp + xp);
        
        if (lastRankInfo.rank != rankInfo.rank)
        {
        	rankedUp = true;
        }
		
		
		// Both scores are read through .Value, so they must be set on multiplayerResult before
		// this call.
		ExecuteCloudScript("FinishedEvent", new Dictionary<string, object> {
			{ @"XP", xp },
			{ @"Result", result },
			{ @"Event", eventDefinition.eventID },
			{ @"Score", multiplayerResult.score.Value },
			{ @"ScoreOpponent", multiplayerResult.opponentScore.Value },
            { @"Pot", pot },
			{ @"Currency", @"CN" },
            { @"Rank", rankInfo.rank },
			{ @"LastRank", lastRankInfo.rank },
            { @"LastXP", lastXP },
			{ @"RankedUp", rankedUp },
			{ @"LastLeague", lastRankInfo.league.name },
            { @"League", rankInfo.league.name },
			{ @"XPLoss", multiplayerResult.xpLoss },
			{ @"OpponentName", multiplayerResult.opponentName },
			{ @"OpponentID", multiplayerResult.opponentPlayerID },
			{ @"OpponentCountry", multiplayerResult.opponentCountry },
			{ @"OpponentAvatar", multiplayerResult.opponentAvatarURL },
		    { @"EventReason", GameEngineSingleton<PlayerProfile>.Instance.selectedEventReason.ToString() }
		}, delegate(GameEnginePlayerAccountExecuteCloudScriptResult cloudScriptResult, Dictionary<string, object> resultArguments) {
            // Only a positive pot is reported to analytics, as a gain in "CN".
            if (pot > 0)
            {
                GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged(pot, @"CN", null, @"Event", eventDefinition.eventName);
            }
			if (rankedUp)
			{
				// Stores are refreshed only after a predicted rank-up.
				UpdateStores();
			}
			
			// Uses the XP the profile reports when the reply arrives and unlocks that league's
			// achievement after every successful result, not only after rank-ups.
			RankInfo newRankInfo = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp);
			GameEngineSingleton<GameEngineGameCenter>.Instance.UnlockAchievement(newRankInfo.league.achievementIndex);
			
			if (_result != null)
			{
				_result();
			}
	    }, delegate (GameEnginePlayerAccountErrorExecuteCloudScript error) {
            if (_error != null)
            {
            	_error();
            }
        });
	}
	
    public override void OnCatalogItemsReceived()
    {
        base.OnCatalogItemsReceived();
        
        // Item min/max values are rebuilt after every catalog load.
        GameEngineSingleton<Items>.Instance.RebuildMinMax();
    }
	
	public override void ExecuteCloudScriptParseResultArguments(Dictionary<string, object> dictionary)
	{
        base.ExecuteCloudScriptParseResultArguments(dictionary);
	}
	
	public virtual void CheckNotifications()
	{
		// After the notification check, a refresh is requested only when no spin is available and
		// the "SF" balance is positive. OnInventoryUpdated then runs only if the refreshed state
		// allows a spin.
		CheckForNotifications(delegate
		{
			if (!SpinCanSpin() && GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance(@"SF", null) > 0)
			{
				SpinUpdateConfigurations(delegate
				{
					if (SpinCanSpin())
					{
						OnInventoryUpdated();
					}
				});
			}
		});
	}
	

    public override void OnItemPurchased(GameEngineItemDefinition item)
    {
        base.OnItemPurchased(item);
        
        // Passes empty callbacks, so the outcome of the post-purchase refresh is ignored.
        GameEngineSingleton<PlayerAccount>.Instance.SpinUpdateConfigurations(delegate()
        {
        },
        delegate(GameEnginePlayerAccountErrorExecuteCloudScript error)
        {
        });
    }


    // Misc
    
    public static event Action onSpinWheelConfigurationReceived;
    
    /// <summary>
    /// Resets spinConfigurations to defaults before the request, so SpinCanSpin returns false until
    /// the reply arrives. When no user is logged in, the defaults stay and neither callback is
    /// called.
    /// </summary>
    public void SpinUpdateConfigurations(Action _result = null, Action<GameEnginePlayerAccountErrorExecuteCloudScript> _error = null)
    {
		spinConfigurations = new PlayerAccountSpinConfigurations();
		
        if (IsUserLoggedIn())
        {

			GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript("UpdateSpins", null, delegate(GameEnginePlayerAccountExecuteCloudScriptResult result, Dictionary<string, object> resultArguments) {
				// The "Spins" value is passed on as a JSON string. Without that key, the defaults
				// set above remain.
				if (resultArguments.ContainsKey(@"Spins"))
				{
					SpinGotConfiguration(resultArguments[@"Spins"].ToString());
				}
				
				if (_result != null)
				{
					_result();
				}
			}, delegate (GameEnginePlayerAccountErrorExecuteCloudScript error) {
	            if (_error != null)
	            {
	            	_error(error);
	            }
	        });
        }
    }
    
    public void SpinWatchedVideo(Action _result = null, Action<GameEnginePlayerAccountErrorExecuteCloudScript> _error = null)
    {
		// Handles the reply the same way SpinUpdateConfigurations does, but keeps the current
		// configuration until the reply arrives and does not check login state.
		GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript("UpdateSpinsVideoWatched", null, delegate(GameEnginePlayerAccountExecuteCloudScriptResult result, Dictionary<string, object> resultArguments) {
			if (resultArguments.ContainsKey(@"Spins"))
			{
				SpinGotConfiguration(resultArguments[@"Spins"].ToString());
			}
			
			if (_result != null)
			{
				_result();
			}
		}, delegate (GameEnginePlayerAccountErrorExecuteCloudScript error) {
            if (_error != null)
            {
            	_error(error);
            }
        });
    }

	public void SpinGotConfiguration(string json)
	{
		// Empty input and JSON that deserializes to null both fall back to a fresh default object.
		if (string.IsNullOrEmpty(json))
		{
			spinConfigurations = null;
		}else
		{
			spinConfigurations = JsonWrapper.DeserializeObject<PlayerAccountSpinConfigurations>(json);
		}
		
		if (spinConfigurations == null)
		{
			spinConfigurations = new PlayerAccountSpinConfigurations();
		}
	}
	
	public bool SpinCanSpin()
	{
		if (spinConfigurations.Free.CanSpin)
		{
			return true;
		}
		if (spinConfigurations.Premium.CanSpin)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Premium is preferred over free when both can spin. Returns null when neither can, so callers
	/// must check the result.
	/// </summary>
	public PlayerAccountSpinConfiguration SpinGetSpinnable()
	{
		if (spinConfigurations.Premium.CanSpin)
		{
			return spinConfigurations.Premium;
		}
		if (spinConfigurations.Free.CanSpin)
		{
			return spinConfigurations.Free;
		}
		
		return null;
	}
}
