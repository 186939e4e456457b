/*
 * Builds a scrollable leaderboard of MAX_ENTRIES rows. Awake clones the first row and keeps each
 * row's username and score text helpers in two parallel lists, where the list index is the rank
 * minus one. Display shows the row panel, hides the category selection and disables the top
 * button. HideLeaderboard reverses this and resets the header text. HideAll toggles the whole
 * object and then does the same reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LeaderboardUIScript : MonoBehaviour
{
    const int MAX_ENTRIES = 25;  // 25 total, a boat load
    private GameObject contentPanel;
    private GameObject entry; // Leaderboard entry
    private GameObject leaderboardSelection;
    private Text activeLeaderboard;
    private Button topButton;
    private List<HFTextUIHelper> usernames; // Store usernames here
    private List<HFTextUIHelper> scores; // Store scores here
    private List<LeaderboardEntry> leaderboard;

    void Awake ()
    {
        // Cache game objects and components
        contentPanel = transform.GetComponent<ScrollRect>().content.gameObject;
        // Child 1 of the content is the rank-one row; it is both the first list entry and the
        // template for every clone.
        entry = contentPanel.transform.GetChild(1).gameObject;
        leaderboardSelection = transform.GetChild(1).gameObject;
        activeLeaderboard = transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<Text>();
        topButton =  transform.GetChild(2).GetChild(1).GetComponent<Button>();
        usernames = new List<HFTextUIHelper>();
        scores = new List<HFTextUIHelper>();

        usernames.Add(entry.transform.GetChild(1).GetComponent<HFTextUIHelper>());
        scores.Add(entry.transform.GetChild(2).GetComponent<HFTextUIHelper>());

        // Generate all the leaderboard entries
        Vector3 y = new Vector3(0,50,0);
        // Each clone sits 50 units below the previous one, so rank 2 is at the template's y minus
        // 50, rank 3 at minus 100, and rank 25 at minus 1200.
        Vector3 position = entry.transform.localPosition - y;
        // Starts at 2 because the template already fills rank 1, which gives 24 clones.
        for (int i = 2; i <= MAX_ENTRIES; i++)
        {
            GameObject copy = (GameObject)Instantiate(entry);
            copy.transform.parent = contentPanel.transform;
            copy.transform.localPosition = position;
            position -= y;
            copy.transform.GetChild(0).GetComponent<Text>().text = "#" + i;
            usernames.Add(copy.transform.GetChild(1).GetComponent<HFTextUIHelper>());
            scores.Add(copy.transform.GetChild(2).GetComponent<HFTextUIHelper>());
        }
    }

    private void Display()
    {
        for (int i = 0; i < MAX_ENTRIES; i++)
        {
        }
        leaderboardSelection.SetActive(false);
        contentPanel.SetActive(true);
        topButton.enabled = false;
    }

    public void DisplayMostHousesFlipped()
    {
    }

    public void DisplayTotalCapitalCurrency()
    {
    }

    public void DisplayMostProfitableFlip()
    {
    }

    public void DisplayHighestSalePrice()
    {
    }

    public void HideLeaderboard()
    {        
        contentPanel.SetActive(false);
        activeLeaderboard.text = "Most Houses Flipped";
        leaderboardSelection.SetActive(true);
        topButton.enabled = true;
    }
    
    // We need this weird function to be able to hide the text on the screen
    public void HideAll (bool hide)
    {
        // HideLeaderboard runs whether the object is being shown or hidden, so the panel always
        // comes back on the category selection.
        gameObject.SetActive(!hide);
        HideLeaderboard();
    }
}
