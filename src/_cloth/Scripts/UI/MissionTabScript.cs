using UnityEngine;
using UnityEngine.UI;

// A tab of the missions menu ("UI/MissionTab", filled by MissionMenuUIScript): a mission's description, progress and
// reward, its claim button, and an info popup with the full description that its info button opens (UICloserScript
// closes the open ones when the list scrolls).
public class MissionTabScript : MonoBehaviour
{
    public Text description;
    public Text progress;
    public Text reward;
    public Button claimButton;
    public Button infoButton;
    public GameObject InfoPopup;
    public Text fullDescription;

    void Awake()
    {
        infoButton.onClick.AddListener(() => InfoPopup.SetActive(!InfoPopup.activeSelf));
    }

    // claim: null for a mission under way; the claim button shows only for one to claim.
    public void Setup(string description, string fullDescription, string progress, string reward, System.Action claim)
    {
        this.description.text = description;
        this.fullDescription.text = fullDescription;
        this.progress.text = progress;
        this.reward.text = reward;
        InfoPopup.SetActive(false);
        claimButton.gameObject.SetActive(claim != null);
        claimButton.interactable = true;
        claimButton.onClick.RemoveAllListeners();
        if (claim != null)
        {
            claimButton.onClick.AddListener(() =>
            {
                claimButton.interactable = false;
                claim();
            });
        }
    }
}
