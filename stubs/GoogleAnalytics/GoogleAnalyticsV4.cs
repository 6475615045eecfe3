// Stand-in for the Google Analytics v4 plug-in (GoogleAnalyticsV4): the scene's tracker object; accepts sessions and transactions and writes them to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        instance = this;
    }

    public void StartSession()
    {
        Debug.Log("[GoogleAnalytics] session start");
    }

    public void StopSession()
    {
        Debug.Log("[GoogleAnalytics] session stop");
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
    {
        Debug.Log(string.Format("[GoogleAnalytics] transaction {0} {1} revenue={2} tax={3} shipping={4}", transID, affiliation, revenue, tax, shipping));
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity)
    {
        Debug.Log(string.Format("[GoogleAnalytics] item {0} {1} sku={2} category={3} price={4} quantity={5}", transID, name, sku, category, price, quantity));
    }
}
