// Stands in for the Cytaren ads SDK: shows no ad, only logs the call.
using UnityEngine;

public class CytarenSdk
{
    private static CytarenSdk _instance= new CytarenSdk();
    public static CytarenSdk Instance
    {
        get { return _instance; }
    }

    public void ShowInterstitial()
    {
        Debug.Log("CytarenSdk: interstitial");
    }
}
