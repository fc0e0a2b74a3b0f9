/*
 * Static lookup tables for the store: an integer threshold for each car and track item, an empty
 * table of consumable pack sizes, and popup wording for each purchasable item. The popup table is
 * keyed by the enum name string, not the enum value, so callers must look it up with
 * IAPItemID.ToString(). All three tables are built once, when the class is first used.
 */
using System.Collections.Generic;

namespace IAP
{
    public static class IAPStoreData
    {
        /// <summary>
        /// Only six items have entries. Looking up any other ID, such as iap_deluxe, with the
        /// indexer throws KeyNotFoundException, so use TryGetValue or ContainsKey for those.
        /// </summary>
        public static readonly Dictionary<IAPItemID, int> starRequirements = new Dictionary<IAPItemID, int>()
		{
            {IAPItemID.iap_car2, 15},
            {IAPItemID.iap_car3, 32},
            {IAPItemID.iap_car4, 50},
            {IAPItemID.iap_car5, 68},
			{IAPItemID.iap_track2, 26},
            {IAPItemID.iap_track3, 56},
		};

        /// <summary>
        /// This table has no entries, so every indexer lookup throws until entries are added.
        /// </summary>
        public static readonly Dictionary<IAPItemID, int> consumablePackSize = new Dictionary<IAPItemID, int>()
		{
		};

        /// <summary>
        /// Each PopupContent takes a title, a message and button labels, here always No then Yes. A
        /// repeated key would make the initializer throw when the class is first touched.
        /// iap_level_all has a popup here but isn't in AdManagerData.adLockingIAP.
        /// </summary>
        public static readonly Dictionary<string, PopupContent> popupQuestions = new Dictionary<string, PopupContent>()
		{
            {IAPItemID.iap_no_ads.ToString(), new PopupContent(
				"Want to REMOVE ADS?", 
				"Buy this pack to REMOVE ALL ADS from your game!", 
				new string[] {"No", "Yes"})},
            {IAPItemID.iap_deluxe.ToString(), new PopupContent(
				"Want to UNLOCK EVERYTHING?", 
				"Buy to get VIP Access to ALL CONTENT. You will get ALL Cars, ALL Levels opened & Removed ADS!", 
				new string[] {"No", "Yes"})},


            {IAPItemID.iap_car2.ToString(), new PopupContent(
				"Want to get the BLUE FLAME Car?", 
				"Get Early Access to this Higher Perfomance car and take on the World of Drift! This will also Remove ADS.", 
				new string[] {"No", "Yes"})},
            {IAPItemID.iap_car3.ToString(), new PopupContent(
				"Want to get the SKY THUNDER Car?", 
				"Get Early Access to this Higher Perfomance car and take on the World of Drift! This will also Remove ADS.", 
				new string[] {"No", "Yes"})},
            {IAPItemID.iap_car4.ToString(), new PopupContent(
				"Want to get the STREET HEAT Car?", 
				"Get Early Access to this Higher Perfomance car and take on the World of Drift! This will also Remove ADS.", 
				new string[] {"No", "Yes"})},
            {IAPItemID.iap_car5.ToString(), new PopupContent(
                "Want to get the EAGLE EYE Car?", 
                "Get Early Access to this Higher Perfomance car and take on the World of Drift! This will also Remove ADS.", 
                new string[] {"No", "Yes"})},
            {IAPItemID.iap_extraFuel.ToString(), new PopupContent(
                "Get EXTRA FUEL for all your Cars!", 
                "Buy to Permanently get some EXTRA FUEL for every Car and Level. More Drifting Time = More Score! This will also Remove ADS.", 
                new string[] {"No", "Yes"})},
			{IAPItemID.iap_track2.ToString(), new PopupContent(
                "Want to start your STUNTS Career now?", 
                "Get Early Access to the STUNTS Career! This will also Remove ADS.", 
                new string[] {"No", "Yes"})},
			{IAPItemID.iap_track3.ToString(), new PopupContent(
                "Want to start your CIRCUITS Career now?", 
                "Get Early Access to the CIRCUITS Career! This will also Remove ADS.", 
                new string[] {"No", "Yes"})},
            {IAPItemID.iap_level_all.ToString(), new PopupContent(
				"Want to access ALL LEVELS now?", 
				"Buy this Pack to immediately open ALL LEVELS in all Careers, so you can start driving on any track! This will also Remove ADS.", 
				new string[] {"No", "Yes"})},
		};
    }
}
