// Stands in for the native platform calls: only logs them.
using UnityEngine;

public static class StaticInterop
{
    public static void CallOpenFacebookProfile()
    {
        Debug.Log("StaticInterop: open Facebook profile");
    }

    public static void CallShowDetailStorePage()
    {
        Debug.Log("StaticInterop: show store page");
    }
}
