// Stand-in for the Swrve analytics SDK: logs the events, sends nothing.
using UnityEngine;

public class SwrveComponent
{
    public static SwrveComponent Instance = new();

    public SwrveSDK SDK = new();
}

public class SwrveSDK
{
    public void NamedEvent(string name) => Debug.Log("Swrve event " + name);

    public void CurrencyGiven(string givenCurrency, double givenAmount) => Debug.Log("Swrve currency " + givenAmount + " " + givenCurrency);

    public void Purchase(string item, string currency, int cost, int quantity) => Debug.Log("Swrve purchase " + item + " " + cost + " " + currency);
}
