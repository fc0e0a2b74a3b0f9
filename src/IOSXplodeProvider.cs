/*
 * Drives an ad service through PMXplodeBinding, showing fullscreen interstitials under a location
 * name and tracking ad and more-games requests separately. Initialize passes the first two ids to
 * the binding, and the show methods do nothing until XplodeInitSuccess marks the provider active.
 * Each show records its location and sets a showing flag. The close and fail handlers compare the
 * reported location with those records to choose the event to raise and the flag to clear. Both
 * banner overloads and HideBanner return false.
 */
using System;
using UnityEngine;
using ValvitixExtension;

public class IOSXplodeProvider : MonoBehaviour, IAdsProvider, ILocationAdsProvider
{

	private bool isBannerShow;
	private bool isAdShow;
	private bool isMoreGamesShow;
	private string id;
	private bool isSessionOpen = false;
	/// <summary>
	/// Only the init handlers change this, and a later XplodeInitFail turns the show methods off
	/// again.
	/// </summary>
	private bool isProviderActivated = false;
	private string adLocation;
	private string moreGamesLocation;
	private bool isCached;
	private bool isProviderEnable = true;
	private int bannerPos = -1;
	
	#region IProvider implementation

	public event AdAction FalseBackFromBackgroundEvent;

public event AdAction AdFailEvent;

public event AdAction EndOfAdEvent;

public event AdAction EndOfMoreGamesEvent;
	
	public event AdAction ShowAdEvent;
	
	public event AdAction ShowMoreGamesEvent;

public event AdAction BannerHideEvent;

public event AdAction BannerIsNotShownEvent;


public void XplodeInitFail(string empty)
{
	this.isProviderActivated = false;
}

public void XplodeInitSuccess(string empty)
{
	this.isProviderActivated = true;
}

/// <summary>
/// The ad is checked first and the method returns after the first match. If
/// ShowAdWithLocation("menu") and ShowMoreGamesWithLocation("menu") are both open, the first close
/// ends the ad and a second close is needed for more games.
/// </summary>
public void XplodeInterestitalClose(string location)
{
	if (this.isAdShow && location == this.adLocation)
	{
		this.OnEndOfAd();
		this.isAdShow = false;
		return;
	}
	if (this.isMoreGamesShow && location == this.moreGamesLocation)
	{
		this.OnEndOfMoreGames();
		this.isMoreGamesShow = false;
	}
}

/// <summary>
/// Both kinds of failure raise AdFailEvent, and a location matching neither record is ignored.
/// </summary>
public void XplodePromoFail(string location)
{
	if (this.isAdShow && location == this.adLocation)
	{
		this.OnAdFail();
		this.isAdShow = false;
		return;
	}
	if (this.isMoreGamesShow && location == this.moreGamesLocation)
	{
		this.OnAdFail();
		this.isMoreGamesShow = false;
		return;
	}
}

public void XplodePromoLoaded(string location)
{
	if (Logger.DEBUG)
	{
		Logger.Log("PM U XplodePromoLoaded with location=" + location);
	}
}
private void OnEndOfAd()
{
	if (this.EndOfAdEvent != null)
	{
		this.EndOfAdEvent();
	}
}

private void OnAdFail()
{
	if (this.AdFailEvent != null)
	{
		this.AdFailEvent();
	}
}

private void OnEndOfMoreGames()
{
	if (this.EndOfMoreGamesEvent != null)
	{
		this.EndOfMoreGamesEvent();
	}
}

private void OnShowAd()
{
	if (this.ShowAdEvent != null)
	{
		this.ShowAdEvent();
	}
}

private void OnShowMoreGames()
{
	if (this.ShowMoreGamesEvent != null)
	{
		this.ShowMoreGamesEvent();
	}
}

private void OnBannerHide()
{
	if (this.BannerHideEvent != null)
	{
		this.BannerHideEvent();
	}
}

private void OnBannerNotShown()
{
	if (this.BannerIsNotShownEvent != null)
	{
		this.BannerIsNotShownEvent();
	}
}

private void ShowBannerFail(string text)
{
	this.isBannerShow = false;
	this.OnBannerNotShown();
}

#endregion

#region IAdsProvider implementation
public void Initialize(Transform parent, string[] ids)
{
	if (Logger.DEBUG)
	{
		Logger.Log("Start Xplode Initialization");
	}
	
	if (parent != null)
	{
		this.transform.parent = parent;
	}

	// ids needs at least two entries; a shorter array throws IndexOutOfRangeException.
	PMXplodeBinding.Init(ids[0], ids[1]);
	
	if (Logger.DEBUG)
	{
		Logger.Log("Finish Xplode Initialization");
	}
}

public void Initialize(string[] ids)
{
	this.Initialize(null, ids);
}

public AdType[] GetAdTypes()
{
	return new AdType[] {AdType.fullscreen};
}

public bool ShowAd()
{
	return this.ShowAd(AdType.fullscreen);
}

public bool ShowAd(AdType type)
{
	if (this.isProviderActivated)
	{
		if (type == AdType.fullscreen)
		{
			// A request while an ad is flagged returns false instead of opening a second one.
			if (!this.isAdShow)
			{
				// The fixed location lets the close and fail handlers match this request.
				this.adLocation = "ad";
				PMXplodeBinding.ShowInterestital(this.adLocation);
				this.isAdShow = true;
				return true;
			}
		}
		return false;
	}
	return false;
}

public bool ShowMoreGames()
{
	if (this.isProviderActivated)
	{
		if (!this.isMoreGamesShow)
		{
			this.moreGamesLocation = "more_games";
			PMXplodeBinding.ShowInterestital(this.moreGamesLocation);
			this.isMoreGamesShow = true;
			return true;
		}
		return false;
	}
	return false;
}

public bool ShowBanner(BannerPosition bannerPosition, UnityEngine.Vector2 suggestedSize, bool showOnlyInSuggestedSize)
{
	// A strict size request is refused; otherwise the result comes from ShowBanner, which also
	// returns false.
	if (showOnlyInSuggestedSize)
	{
		return false;
	}
	return this.ShowBanner(bannerPosition);
}

public bool ShowBanner(BannerPosition bannerPosition)
{
	return false;
}

public bool HideBanner()
{
	return false;
}

public bool IsAdShowed
{
	get
	{
		return isAdShow;
	}
}

public bool IsBannerShowed
{
	get
	{
		return this.isBannerShow;
	}
}

public bool IsProviderEnable
{
	get
	{
		return isProviderEnable;
	}
	set
	{
		isProviderEnable = value;
	}
}

public bool IsCached
{
	get
	{
		return isCached;
	}
}
#endregion

#region ILocationAdsProvider implementation
public bool ShowAdWithLocation (string location)
{
	if (this.isProviderActivated)
	{
		if (!this.isAdShow)
		{
			// The location is checked as an installed-app identifier, and an installed one gives
			// false.
			if (!PluginManager.AppIsInstalled(location))
			{
				// "rest" or "All" match here as well, since both sides are upper-cased.
				if (location.ToUpper() == "REST" || location.ToUpper() == "ALL")
				{
					if (PluginManager.GetRemoteParameter("XPLODE_APPID_PROMOTION") != string.Empty)
					{
						// The parameter is read twice, once for the empty check and once to split
						// on ';'.
						string[] apps = PluginManager.GetRemoteParameter("XPLODE_APPID_PROMOTION").SplitWithoutEmpty(';');
						for (int i = 0; i != apps.Length; i++)
						{
							// The first listed app that is not installed triggers the ad, which is
							// shown under the requested location, not the app id. With "a;b" where
							// only a is installed, b triggers it; if every app is installed, the
							// result is false.
							if (!PluginManager.AppIsInstalled(apps[i]))
							{
								this.adLocation = location;
								PMXplodeBinding.ShowInterestital(this.adLocation);
								this.isAdShow = true;
								return true;
							}
						}
						return false;
					}
					else
					{
						return false;
					}
				}
				else
				{
					// Any other uninstalled location is shown directly without consulting the
					// remote parameter.
					this.adLocation = location;
					PMXplodeBinding.ShowInterestital(this.adLocation);
					this.isAdShow = true;
					return true;
				}
			}
		}
		return false;
	}
	return false;
}

public bool ShowMoreGamesWithLocation (string location)
{
	// Unlike ShowAdWithLocation, no install check is made, and the caller's location replaces the
	// previous record.
	if (this.isProviderActivated)
	{
		if (!this.isMoreGamesShow)
		{
			this.moreGamesLocation = location;
			PMXplodeBinding.ShowInterestital(this.moreGamesLocation);
			this.isMoreGamesShow = true;
			return true;
		}
		return false;
	}
	return false;
}
#endregion
}
