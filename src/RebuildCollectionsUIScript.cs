/*
 * Lists every template file name as a toggle button and rebuilds the chosen templates' collections
 * on Accept. Each toggle flips its entry in templatesChosen and moves numChosen, so Accept is
 * usable only while at least one entry is chosen. The rebuild loads each chosen template unless it
 * is already current, waits for loading to finish, rebuilds its collections and saves, then closes
 * the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RebuildCollectionsUIScript : MonoBehaviour { //Sets
    public GameObject content;
    public Button accept;

    private int numChosen = 0;
    private List<bool> templatesChosen = new List<bool>();

    private void OnDisable() {
        accept.interactable = false;
    }

    public void Setup(int roomID) {
        templatesChosen.Clear();

        numChosen = 0;
        accept.interactable = false;

        //destroy all old sets
        foreach (Transform child in content.transform) {
            // Destroy takes effect at the end of the frame, so the old buttons briefly sit beside
            // the new ones.
            Destroy(child.gameObject);
        }

        List<string> allTemplateNames = ManagerScript.S.FileNames;

        int index = 0;
        // Each entry gets 50 units of content height.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 50 * allTemplateNames.Count);

        for (int i = 0; i < allTemplateNames.Count; i++) {
            templatesChosen.Add(false);
            GameObject selection = Instantiate(Resources.Load<GameObject>("UI/SetButton"));
            selection.transform.SetParent(content.transform, false);
            selection.transform.Find("Text").GetComponent<Text>().text = allTemplateNames[i];
            // The name carries the entry's position, pairing the button with templatesChosen[i]
            // and FileNames[i] at Accept time.
            selection.name = index.ToString();
            selection.GetComponent<Button>().onClick.AddListener(
               delegate {
                   int id = int.Parse(selection.name);
                   templatesChosen[id] = !templatesChosen[id];

                   if (templatesChosen[id]) {
                       numChosen++;

                       accept.interactable = true;

                       selection.GetComponent<Image>().color = Color.grey;
                   } else {
                       numChosen--;
                       selection.GetComponent<Image>().color = Color.white;
                       if (numChosen == 0) {
                           accept.interactable = false;
                       }
                   }
               });

            index++;
        }
    }

    IEnumerator RebuildAllSelectedTemplateCollections() {
        List<string> files = ManagerScript.S.FileNames;
        for (int i = 0; i < templatesChosen.Count; i++) {
            if (templatesChosen[i]) {
                Debug.Log(ManagerScript.S.CurrentTemplate + " == " + files[i]);
                // Loading is skipped for the template already open, and the rebuild waits frame by
                // frame until TemplateLoaded is set.
                if (ManagerScript.S.CurrentTemplate != files[i]) {
                    GridSystemScript.S.LoadTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, files[i]);

                    while (!GridSystemScript.S.TemplateLoaded) {
                        yield return new WaitForEndOfFrame();
                    }
                }
                GridSystemScript.S.RebuildAllCollections();
                MainUIScript.S.Save();
            }
        }
        MainUIScript.S.Cancel();
    }

    public void Accept() {
        StartCoroutine(RebuildAllSelectedTemplateCollections());
    }

    public void Cancel() {
        MainUIScript.S.Cancel();
    }
}
