using UnityEngine;
public class UpsightAdmanager : MonoBehaviour
{
    //android keys
    public string androidAppToken;
    public string androidAppSecret;


    //ios keys
    public string iosAppToken;
    public string iosAppSecret;
  
    void Start()
    {
        // Kept across scene loads so the tag lookup in AdManager keeps working.
        DontDestroyOnLoad(gameObject);
        // Initialised with the keys of the platform the game runs on.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            Upsight.init(iosAppToken, iosAppSecret, null);
        else
            Upsight.init(androidAppToken, androidAppSecret, null);
        Upsight.requestAppOpen();
    }
    public void SendContentRequest(string placement)
    {
        Upsight.sendContentRequest(placement, true, true, null);
        Debug.Log("+++++++++++++++++++++++++++++++++++++ showing UpSight Placement : " + placement);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Sent again whenever the app comes back from the background.
        if (!pauseStatus)
        {
            Upsight.requestAppOpen();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
