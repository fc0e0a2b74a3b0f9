/*
 * Presents a link prompt through PluginManager.ShowValvitixPrompt as this provider's only ad type,
 * small. Initialize subscribes to PluginManager.PopupButtonClickEvent, and either known button
 * label ends the shown ad with EndOfAdEvent. More-games and banner calls return false, and
 * IsCached is always true.
 */
using UnityEngine;

public class IOSLinkPopupProvider : MonoBehaviour, IAdsProvider {
	
	bool isAdShow = false;
	bool haveContent = false;
	
	bool isProviderEnable = true;
	
	/// <summary>
	/// Clicked labels are compared against these strings; both labels end the ad the same way.
	/// </summary>
	string[] buttons = new string[]{"No, thanks","Get it now!"};	
	bool isCached = true;
	
	//EVENT
	public event AdAction FalseBackFromBackgroundEvent;
	public event AdAction ProviderMakePauseEvent;
	public event AdAction AdFailEvent;
	public event AdAction EndOfAdEvent;
	public event AdAction EndOfMoreGamesEvent;
	public event AdAction BannerHideEvent;
	public event AdAction BannerIsNotShownEvent;
	
	void CheckPopupContent()
	{
		// haveContent becomes true only when the title, text and URL parameters are all non-empty.
		// Nothing in this class sets it back to false.
		if((PluginManager.GetRemoteParameter("LINK_POPUP_TITLE") != string.Empty) &&
		  (PluginManager.GetRemoteParameter("LINK_POPUP_TEXT") != string.Empty ) &&
		  (PluginManager.GetRemoteParameter("LINK_POPUP_URL") != string.Empty)){
			haveContent = true;
		}
	}
	
	void ClickButton(string button)
	{
		// Clicks are ignored unless an ad is showing; an unrecognized label leaves isAdShow set.
		if(isAdShow){
			if(button == buttons[0]){
				// EndOfAdEvent fires before the flag is cleared, so listeners still see IsAdShowed
				// as true.
				OnEndOfAd();
				isAdShow = false;
			}else if(button == buttons[1]){
				OnEndOfAd();
				isAdShow = false;
			}
		}
	}
	
	void OnFalseBackFromBackground()
	{	if (FalseBackFromBackgroundEvent != null) FalseBackFromBackgroundEvent();}

	void OnAdFail()
	{if(AdFailEvent != null) AdFailEvent();}
	
	void OnEndOfAd()
	{if(EndOfAdEvent != null) EndOfAdEvent();}
	
	void OnEndOfMoreGames()
	{if(EndOfMoreGamesEvent != null) EndOfMoreGamesEvent();}
	
	void OnBannerHide()
	{if(BannerHideEvent != null) BannerHideEvent();}
	
	void OnBannerNotShown()
	{if(BannerIsNotShownEvent != null) BannerIsNotShownEvent();}
	
	
	public void Initialize (Transform parent, string[] ids)
	{
		if(Logger.DEBUG) Logger.Log("Start LinkPopup Initialization");
		
		if(parent != null) transform.parent = parent;
		// PopupButtonClickEvent is static, so the handler is taken off before it is added, and
		// again when this provider is destroyed.
		PluginManager.PopupButtonClickEvent -= ClickButton;
		PluginManager.PopupButtonClickEvent += ClickButton;
			
		if(Logger.DEBUG) Logger.Log("Finish LinkPopup Initialization");
	}
	
	void OnDestroy()
	{
		PluginManager.PopupButtonClickEvent -= ClickButton;
	}
	
	public void Initialize (string[] ids)
	{
		Initialize(null, ids);
	}
	
	public AdType[] GetAdTypes()
	{
		return new AdType[1]{AdType.small};	
	}
	
	public bool ShowAd()
	{
		return ShowAd(AdType.small);
	}
	/// <summary>
	/// The type argument is ignored, and isAdShow mirrors whatever the prompt call returns.
	/// </summary>
	public bool ShowAd (AdType type)
	{
		bool showOut = PluginManager.ShowValvitixPrompt();
		isAdShow = showOut; 
		return showOut; 
	}
	
	public bool ShowMoreGames(){
		return false;
	}
	
	public bool ShowBanner(BannerPosition bannerPosition,Vector2 suggestedSize, bool showOnlyInSuggestedSize)
	{
		return false;
	}
	public bool ShowBanner (BannerPosition bannerPosition)
	{
		return false;
	}
	
	public bool HideBanner()
	{
		return false;
	}
	
	public bool IsAdShowed{ get { return isAdShow; } }
	public bool IsBannerShowed{ get { return false; } }
	public bool IsProviderEnable{ get { return isProviderEnable; } set { isProviderEnable = value;} }
	/// <summary>
	/// Always true, because nothing in this class changes isCached.
	/// </summary>
	public bool IsCached{get{ return isCached;}} 
}
