using UnityEngine;

/**
 * @class InGameConstants
 * 	InGameConstants class
 *
 *	function -
 * 	stores all the constants used in the game
 *
 * */
public class InGameConstants  {
    /// <summary>
    /// As const values they are compiled into every caller, so changing one needs a rebuild of
    /// every user.
    /// </summary>
    public const string PINCH_OF_HEARTS = "pinch_of_hearts";
    public const string HANDFUL_OF_HEARTS = "handful_of_hearts";
    public const string BOTTLE_OF_HEARTS = "bottle_of_hearts";
    public const string BASKET_OF_HEARTS = "basket_of_hearts";
    public const string CRATE_OF_HEARTS = "crate_of_hearts";
    public const string TRUCKLOAD_OF_HEARTS = "truckload_of_hearts";
}
