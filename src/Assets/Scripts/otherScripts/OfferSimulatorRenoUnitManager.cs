/*
 * One renovation row of the offer simulator, with size, capability and material dropdowns, a price
 * label and a RenovationType component added in Awake. AssignMaster fills the capability dropdown
 * from ManagerScript.S.TableRCToBC. It then limits the material dropdown to materials that have a
 * positive price for the first capability at the selected size, and prices the row. Changing size
 * or material reprices the row; changing capability rebuilds the material list first. The price
 * goes into myFurniture.costCurrency, which offer rows read through the master's renosBars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OfferSimulatorRenoUnitManager : MonoBehaviour
{
    public OfferSimulatorManager masterManager;
    private Dropdown sizeDropdown;
    private Dropdown renoDropdown;
    private Dropdown materialDropdown;
    private Text currencyText;
    public RenovationType myFurniture;
    #region REQUIRED UNITY MEHTOD

    void Awake()
    {
        // The component is added here so each row has its own RenovationType.
        this.gameObject.AddComponent<RenovationType>();
        myFurniture = this.GetComponent<RenovationType>();
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

    public void AssignMaster(OfferSimulatorManager myMaster)
    {
        masterManager = myMaster;
        sizeDropdown = transform.Find("Size").GetComponent<Dropdown>();
        renoDropdown = transform.Find("RenoCapability").GetComponent<Dropdown>();
        materialDropdown = transform.Find("material").GetComponent<Dropdown>();
        currencyText = transform.Find("CurrencyText").GetComponent<Text>();
       
        GenerateOption();
        GetCurrency();
    }

    public void SizeDropDownChanged()
    {
        GetCurrency();
    }
    public void MaterialDropDownChanged()
    {
        GetCurrency();
    }

    public void RenoDropDownChanged()
    {
        // CheckMaterial runs first so GetCurrency reads the material caption after the list is
        // rebuilt.
        CheckMaterial();
        GetCurrency();
    }

    /// <summary>
    /// delete myself when remove reno
    /// </summary>
    public void SelfDestory()
    {
        // Once a master is set the row is destroyed whether or not it was in renosBars; without a
        // master nothing happens.
        if (masterManager != null)
        {
            if (masterManager.renosBars.Contains(this))
            {
                masterManager.renosBars.Remove(this);

            }
            Destroy(this.gameObject);
        }
      

    }

    #region Private method
/// <summary>
/// A size caption matching none of the four cases leaves myFurniture.size as it was.
/// </summary>
private void GetCurrency()
    {
        switch (sizeDropdown.captionText.text)
        {
            case "Small":
                myFurniture.size = RenovationType.Size.Small;
                break;
            case "Medium":
                myFurniture.size = RenovationType.Size.Medium;
                break;
            case "Large":
                myFurniture.size = RenovationType.Size.Large;
                break;
            case "XLarge":
                myFurniture.size = RenovationType.Size.XLarge;
                break;
        };
        myFurniture.RenoCapabilityString = renoDropdown.captionText.text;
        myFurniture.BaseMaterial = materialDropdown.captionText.text;
        if (currencyText != null)
        {
            // The label shows the price as returned, while costCurrency stores it truncated to
            // int, so any fractional part appears only on screen.
            currencyText.text = ManagerScript.S.AppraiseManagerGetRenoPrice(myFurniture.requiredUnlockedID,myFurniture.size, myFurniture.RenoCapabilityString,myFurniture.BaseMaterial).ToString();
            myFurniture.costCurrency = (int)ManagerScript.S.AppraiseManagerGetRenoPrice(myFurniture.requiredUnlockedID, myFurniture.size, myFurniture.RenoCapabilityString, myFurniture.BaseMaterial);
        }
  
    }
    /// <summary>
    /// Rebuilds the material options for the currently selected capability and size.
    /// </summary>
    private void CheckMaterial()
    {
        List<string> baseMaterialList = new List<string>();
        List<string> baseMaterialListOptions = new List<string>();
        // Keys are copied out, and each distinct material is collected in table order.
        string[] keyArray = new string[ManagerScript.S.TableRCToBC.Keys.Count];
        ManagerScript.S.TableRCToBC.Keys.CopyTo(keyArray, 0);
        foreach (string key in keyArray)
        {
            string baseMateial = ManagerScript.S.TableRCToBC[key].Material;
            if (!baseMaterialList.Contains(baseMateial))
            {
                baseMaterialList.Add(baseMateial);
            }
        }
        // The empty string is also tried as a material, so it becomes an option if it prices above
        // zero.
        baseMaterialList.Add(string.Empty);

        RenovationType.Size curSize = RenovationType.Size.Small;
        string currRC = string.Empty;
        string currBM = string.Empty;
        int renoCost = 0;
        switch (sizeDropdown.captionText.text)
        {
            case "Small":
                curSize = RenovationType.Size.Small;
                break;
            case "Medium":
                curSize = RenovationType.Size.Medium;
                break;
            case "Large":
                curSize = RenovationType.Size.Large;
                break;
            case "XLarge":
                curSize = RenovationType.Size.XLarge;
                break;
        };
        currRC = renoDropdown.captionText.text;
        for (int i = 0; i < baseMaterialList.Count;i++)
        {
            currBM = baseMaterialList[i];
            // An empty unlock ID is passed here, whereas GetCurrency passes
            // myFurniture.requiredUnlockedID.
            renoCost = (int)ManagerScript.S.AppraiseManagerGetRenoPrice(string.Empty, curSize, currRC, currBM);
            // Only materials with a positive price are kept; one that prices at 0 for this
            // capability and size is left out.
            if (renoCost > 0)
            {
                if (!baseMaterialListOptions.Contains(currBM))
                {
                    baseMaterialListOptions.Add(currBM);
                }
            }
        }
        // Sorting puts an empty-string option, if present, first.
        baseMaterialListOptions.Sort();
        materialDropdown.ClearOptions();
        materialDropdown.AddOptions(baseMaterialListOptions);
    }
    /// <summary>
    /// generate the rc and bm options
    /// </summary>
    private void GenerateOption()
    {
        List<string> rcList = new List<string>();
        List<string> baseMaterialList = new List<string>();

        List<string> baseMaterialListOptions = new List<string>();
        string[] keyArray = new string[ManagerScript.S.TableRCToBC.Keys.Count];
        ManagerScript.S.TableRCToBC.Keys.CopyTo(keyArray, 0);
        foreach (string key in keyArray)
        {
            string reno = ManagerScript.S.TableRCToBC[key].RenoCapability;
            if (!rcList.Contains(reno))
            {
                rcList.Add(reno);
            }

        }
        // With an empty table both dropdowns are cleared and this returns, but AssignMaster still
        // calls GetCurrency afterwards.
        if (rcList.Count <= 0)
        {
            renoDropdown.ClearOptions();
            materialDropdown.ClearOptions();
            Debug.LogError("no renovation available");
            return;
        }

        // After sorting, rcList[0] is the first option in the capability dropdown, and it is used
        // below to pick the initial materials.
        rcList.Sort();
        renoDropdown.ClearOptions();
        renoDropdown.AddOptions(rcList);

        foreach (string key in keyArray)
        {
            string baseMateial = ManagerScript.S.TableRCToBC[key].Material;
            if (!baseMaterialList.Contains(baseMateial))
            {
                baseMaterialList.Add(baseMateial);
            }
        }
        baseMaterialList.Add(string.Empty);

        RenovationType.Size curSize = RenovationType.Size.Small;
        string currRC = string.Empty;
        string currBM = string.Empty;
        int renoCost = 0;
        // The size is read from the dropdown caption as it stands when AssignMaster runs.
        switch (sizeDropdown.captionText.text)
        {
            case "Small":
                curSize = RenovationType.Size.Small;
                break;
            case "Medium":
                curSize = RenovationType.Size.Medium;
                break;
            case "Large":
                curSize = RenovationType.Size.Large;
                break;
            case "XLarge":
                curSize = RenovationType.Size.XLarge;
                break;
        };
        currRC = rcList[0];
        for (int i = 0; i < baseMaterialList.Count; i++)
        {
            currBM = baseMaterialList[i];
            renoCost = (int)ManagerScript.S.AppraiseManagerGetRenoPrice(string.Empty, curSize, currRC, currBM);
            if (renoCost > 0)
            {
                if (!baseMaterialListOptions.Contains(currBM))
                {
                    baseMaterialListOptions.Add(currBM);
                }
            }
        }
        baseMaterialListOptions.Sort();
        materialDropdown.ClearOptions();
        materialDropdown.AddOptions(baseMaterialListOptions);
    }
    #endregion
}
