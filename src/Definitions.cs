/*
 * Declares the shared enums for game flow, board items, level limits, boosters and ads. It also
 * declares the interfaces that data, currency, friends, login, avatar and map-progress services
 * implement. Most reads on these services hand their result to a callback instead of returning it,
 * so the value can arrive after the call returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// States of the level flow; the reward checker polls the server only while the state is Map.
/// </summary>
[Serializable()]
public enum GameState
{
	Map,
	PrepareGame,
	Playing,
	Highscore,
	GameOver,
	Pause,
	PreWinAnimations,
	Win,
	WaitForPopup,
	WaitAfterClose,
	BlockedGame,
	Tutorial,
	PreTutorial,
	WaitForPotion,
	PreFailed,
	RegenLevel
}

[Serializable()]
public enum FindSeparating
{
	NONE,
	HORIZONTAL,
	VERTICAL
}

[Serializable()]
public enum ItemsTypes
{
	NONE,
	VERTICAL_STRIPPED,
	HORIZONTAL_STRIPPED,
	PACKAGE,
	BOMB,
	INGREDIENT
}

[Serializable()]
public enum LIMIT
{
	MOVES,
	TIME
	
}

[Serializable()]
public enum CombineType
{
	LShape,
	VShape

}

[System.Serializable()]
public enum Ingredients
{
	None,
	Ingredient1,
    Ingredient2
}

[System.Serializable()]
public enum CollectItems
{
	None,
	Item1,
    Item2,
    Item3,
    Item4,
    Item5,
    Item6
}

/// <summary>
/// Booster kinds passed to BuyBoost by the daily reward, spin wheel and promo code; None is the
/// last member.
/// </summary>
[System.Serializable()]
public enum BoostType{

	ExtraMoves,
	Packages,
    Stripes,
	ExtraTime,
    Bomb,
	Colorful_bomb,
	Hand,
	Random_color,
	None
}

[System.Serializable()]
public enum AdType{

	AdmobInterstitial,
	ChartboostInterstitial,
	UnityAdsVideo

}

[System.Serializable()]
public enum ButtonTypes{
	NotDefined,
	Previous,
	Next

}

/// <summary>
/// Button results carry fixed negative values: Positive -1, Negative -2 and Neutral -3.
/// </summary>
public enum DialogInterface
{
	Positive = -1,
	Negative = -2,
	Neutral = -3
}

public interface IDataManager
{
	void SetPlayerScore(int level , int score );

	void SetPlayerLevel(int level );
	
	void GetPlayerLevel(System.Action<int> Callback);
	
	void GetPlayerScore(System.Action<int> Callback);
	
	void SetStars(int Stars , int Level);
	
	void GetStars(System.Action< Dictionary<string , int> > Callback);
	
	void SetTotalStars();
	
	void SetBoosterData( Dictionary<string,string> dic);

	void GetBoosterData(System.Action< Dictionary<string , int> >  Callback);
	
	void Logout();
}

public interface ICurrencyManager
{
	void IncBalance(int amount);
	
	void DecBalance(int amount);
	
	void SetBalance(int newbalance);
	
	void GetBalance(System.Action< int > Callback);
	
}


public interface IFriendsManager
{
	void GetFriends(System.Action< Dictionary< string,string> > Callback);
	
	void PlaceFriendsPositionsOnMap(System.Action< Dictionary< string,int> > Callback);
	
	void GetLeadboardOnLevel(int LevelNumber, System.Action< List<LeadboardPlayerData> > Callback);
	
	void Logout();
}



public interface IAvatarLoader
{
	void ShowPicture();
}


public interface ILoginManager
{
	void LoginWithFB(string accessToken, string titleId);
	
	void UpdateName( string userName);
	
	bool IsYou(string playFabId);
}

/// <summary>
/// Values are explicit, so 0, 1 and 2 stay tied to these members whatever their order.
/// </summary>
[Serializable()]
public enum OSNotificationPermission
{
	NotDetermined = 0,
	Denied = 1,
	Authorized = 2
}


/// <summary>
/// LoadLevelStarsCount returns the stars count directly, unlike the callback-based getters above.
/// </summary>
public interface  IMapProgressManager
{
	int LoadLevelStarsCount(int level);
	
	void SaveLevelStarsCount(int level , int starsCount);
	
	void ClearLevelProgress(int level);
}
