/*
 * Edits the neighborhood builder's characteristic weights and neighborhood data through one flat
 * list of input fields, found under the first child in hierarchy order. Setup copies the values of
 * NeighborhoodBuilderScript.S into the fields and Accept parses them back. Both depend on the same
 * field layout: four characteristic groups at the front and nine neighborhood values at the end.
 * Accept and Back both finish by calling NeighborhoodBuilderScript.S.Cancel and hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacteristicsToolUIScript : MonoBehaviour {
    /// <summary>
    /// Starts as an empty array instead of null; Awake replaces it with every InputField under
    /// child 0, in hierarchy order.
    /// </summary>
    private InputField[] inputFields = new InputField[0];

    void Awake() {
        inputFields = transform.GetChild(0).GetComponentsInChildren<InputField>();
    }

    public void Setup() {
        // CHaractersitics
       for(int i = 0; i < NeighborhoodBuilderScript.S.CharFamilySize.Length; i++) {
            inputFields[i].text = NeighborhoodBuilderScript.S.CharFamilySize[i].ToString();
        }
        for (int i = 0; i < NeighborhoodBuilderScript.S.CharJob.Length; i++) {
            inputFields[i+5].text = NeighborhoodBuilderScript.S.CharJob[i].ToString();
        }
        for (int i = 0; i < NeighborhoodBuilderScript.S.CharLifestyle.Length; i++) {
            inputFields[i+10].text = NeighborhoodBuilderScript.S.CharLifestyle[i].ToString();
        }
        for (int i = 0; i < NeighborhoodBuilderScript.S.CharAesthetics.Length; i++) {
            inputFields[i + 20].text = NeighborhoodBuilderScript.S.CharAesthetics[i].ToString();
        }

        // Neighborhood Data
        inputFields[inputFields.Length - 9].text = NeighborhoodBuilderScript.S.SchoolRating.ToString();
        inputFields[inputFields.Length - 8].text = NeighborhoodBuilderScript.S.AvgIncomeRating.ToString();
        inputFields[inputFields.Length - 7].text = NeighborhoodBuilderScript.S.GrowthRating.ToString();
        inputFields[inputFields.Length - 6].text = NeighborhoodBuilderScript.S.Architecture.ToString();
        inputFields[inputFields.Length - 5].text = NeighborhoodBuilderScript.S.NeighborhoodType.ToString();
        inputFields[inputFields.Length - 4].text = NeighborhoodBuilderScript.S.MedianRange.ToString();
        inputFields[inputFields.Length - 3].text = NeighborhoodBuilderScript.S.SecondPerHour.ToString();
        inputFields[inputFields.Length - 2].text = NeighborhoodBuilderScript.S.Level.ToString();
        inputFields[inputFields.Length - 1].text = NeighborhoodBuilderScript.S.MaxHousePrice.ToString();

    }

    public void Accept() {
        // Running offset into inputFields; after each group it advances by that group's length, so
        // the groups are read contiguously.
        int inputFieldsIndex = 0;
        
        // Set Characteristic values
        int[] size = new int[NeighborhoodBuilderScript.S.CharFamilySize.Length];
        // Each group is parsed into a new array sized like the current one and assigned only once
        // all its entries have parsed. int.Parse throws FormatException on empty or non-numeric
        // text, which stops Accept with the earlier groups already stored and the panel still
        // open.
        for (int i = 0; i < NeighborhoodBuilderScript.S.CharFamilySize.Length; i++) {
            size[i] = int.Parse(inputFields[i].text);
        }
        NeighborhoodBuilderScript.S.CharFamilySize = size;
        inputFieldsIndex += NeighborhoodBuilderScript.S.CharFamilySize.Length;
        
        int[] job = new int[NeighborhoodBuilderScript.S.CharJob.Length];
        for (int i = 0; i < NeighborhoodBuilderScript.S.CharJob.Length; i++) {
            job[i] = int.Parse(inputFields[i+inputFieldsIndex].text);
        }
        NeighborhoodBuilderScript.S.CharJob = job;
        inputFieldsIndex += NeighborhoodBuilderScript.S.CharJob.Length;

        int[] life = new int[NeighborhoodBuilderScript.S.CharLifestyle.Length];
        for (int i = 0; i < NeighborhoodBuilderScript.S.CharLifestyle.Length; i++) {
            life[i] = int.Parse(inputFields[i + inputFieldsIndex].text);
        }
        NeighborhoodBuilderScript.S.CharLifestyle = life;
        inputFieldsIndex += NeighborhoodBuilderScript.S.CharLifestyle.Length;

        int[] aest = new int[NeighborhoodBuilderScript.S.CharAesthetics.Length];
        for (int i = 0; i < NeighborhoodBuilderScript.S.CharAesthetics.Length; i++) {
            aest[i] = int.Parse(inputFields[i + inputFieldsIndex].text);
        }
        NeighborhoodBuilderScript.S.CharAesthetics = aest;
        // Set NeighborhoodData Values
        NeighborhoodBuilderScript.S.SchoolRating = int.Parse(inputFields[inputFields.Length - 9].text);
        NeighborhoodBuilderScript.S.AvgIncomeRating = int.Parse(inputFields[inputFields.Length - 8].text);
        NeighborhoodBuilderScript.S.GrowthRating = int.Parse(inputFields[inputFields.Length - 7].text);
        // Architecture, neighborhood type, median range and level are stored as raw text; the
        // other values go through int.Parse.
        NeighborhoodBuilderScript.S.Architecture = inputFields[inputFields.Length - 6].text;
        NeighborhoodBuilderScript.S.NeighborhoodType = inputFields[inputFields.Length - 5].text;
        NeighborhoodBuilderScript.S.MedianRange = inputFields[inputFields.Length - 4].text;
        NeighborhoodBuilderScript.S.SecondPerHour = int.Parse(inputFields[inputFields.Length - 3].text);
        NeighborhoodBuilderScript.S.Level = inputFields[inputFields.Length - 2].text;
        NeighborhoodBuilderScript.S.MaxHousePrice = int.Parse(inputFields[inputFields.Length - 1].text);

        NeighborhoodBuilderScript.S.Cancel();

        gameObject.SetActive(false);
    }

    public void Back() {
        // Cancel new values
        NeighborhoodBuilderScript.S.Cancel();
        gameObject.SetActive(false);
    }
}
