/*
 * Store item ids with explicit values and gaps (2–4, 7–8), so int casts depend on these exact
 * numbers.
 */
namespace IAP
{

public enum IAPItemID
{

	iap_no_ads			= 1,
	iap_deluxe			= 5,
    
    iap_level_all       = 6,

	iap_car2			= 9,
	iap_car3			= 10,
	iap_car4			= 11,
	iap_car5			= 12,
	
	iap_extraFuel		= 13,
	
	iap_track2			= 14,
    iap_track3          = 15
}

}// IAP
