/*
 * Start sets up AppsFlyer with debug logging. PurchaseCount reports a purchase event whose
 * revenue, currency and content values are fixed, whatever the caller bought.
 */
using UnityEngine;
using System.Collections.Generic;
public class DataAnalysisManager : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        AppsFlyer.setIsDebug(true);
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
    }


    public void PurchaseCount()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_revenue", "0.99");
        eventValues.Add("af_content_type", "category_a");
        eventValues.Add("af_content_id", "工具礼包");
        eventValues.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }
}
