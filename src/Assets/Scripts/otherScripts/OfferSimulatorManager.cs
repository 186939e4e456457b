using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The offer simulator (an operator's balancing tool): renovation rows (OfferSimulatorRenoUnitManager: size, capability,
// material and their price) and buyer rows (OfferSimulatorOfferUnitManager: characteristics drawn from
// mockNeighborhood's weights) for a house bought at HousePrice in a market at MarketIdx; every buyer's offer and the
// profit it makes are worked out again each frame.
public class OfferSimulatorManager : MonoBehaviour
{
    public List<OfferSimulatorRenoUnitManager> renosBars = new List<OfferSimulatorRenoUnitManager>();
    public List<OfferSimulatorOfferUnitManager> offerBars = new List<OfferSimulatorOfferUnitManager>();
    public Neighborhood mockNeighborhood = new Neighborhood();
    public int HousePrice;
    public float MarketIdx = 1f;

    Transform renoList;
    Transform offerList;

    void Start()
    {
        renoList = transform.Find("Renovations");
        offerList = transform.Find("Offers");
        transform.Find("HousePrice").GetComponent<InputField>().onEndEdit.AddListener(text => int.TryParse(text, out HousePrice));
        transform.Find("MarketIndex").GetComponent<InputField>().onEndEdit.AddListener(text => float.TryParse(text, out MarketIdx));
        transform.Find("AddRenovation").GetComponent<Button>().onClick.AddListener(() =>
        {
            OfferSimulatorRenoUnitManager reno = Instantiate(Resources.Load<GameObject>("UI/OfferSimulatorRenoUnit"), renoList, false).GetComponent<OfferSimulatorRenoUnitManager>();
            renosBars.Add(reno);
            reno.AssignMaster(this);
        });
        transform.Find("AddOffer").GetComponent<Button>().onClick.AddListener(() =>
        {
            OfferSimulatorOfferUnitManager offer = Instantiate(Resources.Load<GameObject>("UI/OfferSimulatorOfferUnit"), offerList, false).GetComponent<OfferSimulatorOfferUnitManager>();
            offerBars.Add(offer);
            offer.AssignMaster(this);
        });
    }

    void Update()
    {
        foreach (OfferSimulatorOfferUnitManager offer in offerBars)
        {
            offer.RefreshValue();
        }
    }
}
