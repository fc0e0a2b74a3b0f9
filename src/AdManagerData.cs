/*
 * Holds a fixed array of nine purchase IDs in a public static field that any code can read or
 * replace.
 */
using IAP;

public static class AdManagerData
{
    public static IAPItemID[] adLockingIAP = new[] {
        IAPItemID.iap_deluxe,
        IAPItemID.iap_no_ads,
        IAPItemID.iap_car2, 
        IAPItemID.iap_car3,
        IAPItemID.iap_car4,
        IAPItemID.iap_car5,
        IAPItemID.iap_extraFuel,
        IAPItemID.iap_track2,
        IAPItemID.iap_track3
    };
}
