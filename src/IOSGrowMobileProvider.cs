/*
 * Implements IProvider by initializing the GrowMobile SDK and reporting an app open. The enable
 * flag is only stored.
 */
using UnityEngine;

public class IOSGrowMobileProvider : MonoBehaviour, IProvider {
	
	bool isProviderEnable = true;
	
	//EVENT
	public event AdAction FalseBackFromBackgroundEvent;
	
	public void Initialize (Transform parent, string[] ids)
	{
		if(parent != null) transform.parent = parent;
		
		if(Logger.DEBUG) Logger.Log("START GrowMobile INITIALIZE");
		// ids must hold at least two entries.
		GrowMobileSDK.init(ids[0],ids[1]);
		GrowMobileSDK.reportOpen();
		if(Logger.DEBUG) Logger.Log("END GrowMobile INITIALIZE");
	}
	
	public bool IsProviderEnable { get{return isProviderEnable;} set{isProviderEnable = value;}}
}
