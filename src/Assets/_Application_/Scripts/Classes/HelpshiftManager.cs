using UnityEngine;
using Helpshift;
using System.Collections.Generic;

/**
 * @class HelpshiftManager
 * 	HelpshiftManager class
 *
 *	function -
 * 	shows the helpshift faqs and conversation screens.
 * 
 * */
public class HelpshiftManager : MonoBehaviour 
{
    /// <summary>
    /// Holds the first instance that wakes; later instances leave it unchanged.
    /// </summary>
    public static HelpshiftManager S;

    HelpshiftSdk helpshift;

    /// <summary>
    /// Options handed to the FAQ and conversation screens. Keys are set by index on each prepare,
    /// so it only ever holds these two entries.
    /// </summary>
    Dictionary<string, object> configMap = new Dictionary<string, object>();

    /**
     * Start
     * 	initializes the helpshift asset on starting
     * */
    void Start()
    {
        helpshift = HelpshiftSdk.getInstance();
        helpshift.install("YOUR_HELPSHIFT_API_KEY", "YOUR_HELPSHIFT_DOMAIN",
        "YOUR_HELPSHIFT_APP_ID");
	// ManagerScript.S must be assigned before this runs, or reading PlayerPlayfabID throws.
	helpshift.login (ManagerScript.S.PlayerPlayfabID, string.Empty, string.Empty);
    }

    /**
     * Awake
     * 	assigns this instance to static variable if its not assigned already.
     **/

    private void Awake()
    {
        // Only the first instance is stored; any later one still runs but is not reachable through
        // S.
        if (S == null)
        {
            S = this;
        }
    }

    /**
     * PrepareHelpshiftData
     * 	Preparing helphift data
     * 	things like -> capital, elbow grease, hearts etc.
     **/

    private void PrepareHelpshiftData()
    {
	// Fetched again so the show methods work even if called before Start has run.
	helpshift = HelpshiftSdk.getInstance ();

        Debug.Log(DebugInfo.ColorString("ManagerScript.S.PlayerPlayfabID !! : " + ManagerScript.S.PlayerPlayfabID, Color.green));

	helpshift.login(ManagerScript.S.PlayerPlayfabID,string.Empty,string.Empty);

        // A new dictionary each call, because Add throws on a duplicate key if a map were reused.
        Dictionary<string, object> configMapTemp = new Dictionary<string, object>();
        configMapTemp.Add("Capital", ManagerScript.S.CapitalCurrency);
        configMapTemp.Add("Elbow Grease", ManagerScript.S.Sweat);
        configMapTemp.Add("Hearts", ManagerScript.S.Blood);
        Debug.Log(DebugInfo.ColorString("ShowHelpshiftFAQ ManagerScript.S.Monetizer !! : " + ManagerScript.S.Monetizer, Color.green));
        // Monetizers may contact support at once; others must view the FAQs first. The value goes
        // into the metadata and into configMap, which the screens read.
        if (ManagerScript.S.Monetizer)
        {
            Debug.Log(DebugInfo.ColorString("CONTACT_US_ALWAYS Monetizer: " + ManagerScript.S.Monetizer, Color.green));
            configMapTemp.Add("enableContactUs", "always");
            configMap["enableContactUs"] = "always";
        }
        else
        {
            Debug.Log(DebugInfo.ColorString("CONTACT_US_AFTER_VIEWING_FAQS Monetizer: " + ManagerScript.S.Monetizer, Color.green));
            configMapTemp.Add("enableContactUs", "after_viewing_faqs");
            configMap["enableContactUs"] = "after_viewing_faqs";
        }
        // The path segment follows the current server type: dev or production.
        configMapTemp.Add("Player Profile","http://players-admin.example/players/"+(HFServerClient.Instance.CurrentServerType== HFServerClient.ServerType.Dev ? "dev" : "production" )+"/"+ManagerScript.S.PlayerPlayfabID);
        configMapTemp.Add("Monetizer", ManagerScript.S.Monetizer ? "Monetizer" : "F2P");
        configMapTemp.Add ("showSearchOnNewConversation", "yes");
        configMap["showSearchOnNewConversation"] = "yes";
        // Metadata is sent before any screen opens, so the screen sees current values.
        helpshift.updateMetaData(configMapTemp);
    }

    /**
     * ShowHelpshiftFAQ
     * 	Show Helpshift faqs to the player to help
     * 	when they tabs help button.
     * 
     **/

    public void ShowHelpshiftFAQ()
    {
        AnalyticsManager.S.PlayerTapSupport();
	// Must run before showFAQs because it sets helpshift and fills configMap.
	PrepareHelpshiftData();
	helpshift.showFAQs(configMap);
    }
	
	public void ShowHelpshiftConversation()
	{
		PrepareHelpshiftData ();
		helpshift.showConversation (configMap);
	}

    /**
     * helpshiftSessionBegan
     * 	calls when the helpshif session begin.
     * */
    public void helpshiftSessionBegan() { }

    /**
     * helpshiftSessionEnded
     * 	called when the helpshift session ends
     * */
    public void helpshiftSessionEnded() { }

    /**
     * newConversationStarted
     * 	called when new conversation started
     * 
     * */
    public void newConversationStarted(string newConversationMessage) { }

    /**
     * conversationEnded
     * 	called when the conversation ends.
     * */
    public void conversationEnded() { }

    /**
     * userRepliedToConversation
     * 	when user replied to conversation calls this to give the user reply.
     * */
    public void userRepliedToConversation(string newMessage) { }

    /**
     * userCompletedCustomerSatisfactionSurvey
     * 	calls when user complete satisfaction survey
     * 
     **/
    public void userCompletedCustomerSatisfactionSurvey(string json) { }

    /**
     * didReceiveUnreadMessagesCount
     * 	calls when received unread messages.
     * */
    public void didReceiveUnreadMessagesCount(string count) { }

    /**
     * didCheckIfConversationActive
     * 	checks wether the conversation is active or not.
     **/
    public void didCheckIfConversationActive(string isActive) { }

    /**
     * displayAttachmentFile
     * 	give the user attachment to display.
     * */
    public void displayAttachmentFile(string path) { }
}
