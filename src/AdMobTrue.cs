/*
 * Unity component that forwards ad calls to the static AdMobClass and tracks whether an
 * interstitial has finished. Start passes the background texture and timeout to AdMobClass_disp
 * and clears the flags. Update sets InterstitialDone on a network error or when AdMobClass.loading
 * equals 4. Unity does not call OnGUI_ by itself, so some caller must invoke it for
 * AdMobClass.Update to run when needUpdate is set.
 */
using UnityEngine;




public class AdMobTrue: MonoBehaviour{

    public Texture darkBackground;

    string lastError;

    string lastError1;

    bool first = false;

        public bool InterstitialDone = false;

    public float timeout = 3.0f;

    private void Start()
    {
        cosoleData.txtout = "BANNER_Init 00";
         AdMobClass_disp.SetParams(darkBackground, timeout);
        first = false;
        InterstitialDone = false;
    }

    #region ad_Functions
    void OnDestroy()
    {
        AdMobClass.destroyAll();
    }
    void Update()
    {
        if (AdMobClass.netErr || AdMobClass.loading == 4) InterstitialDone = true;
    }
    public void OnGUI_()
    {
        if (AdMobClass.needUpdate) AdMobClass.Update();
    }
    #endregion

    #region ad_Implementation

    //Interstitial part
    public void InterstitialAd()
    {
        Debug.Log("InterstitialAd");
        cosoleData.txtout = "InterstitialAd";
        AdMobClass.InterstitialAdCreate();
        // Cleared after the request so that Update sets it again only once AdMobClass reports an
        // error or loading state 4.
        InterstitialDone = false;
    }
    public int bannerCnt() { return AdMobClass.bannerCnt(); }
    public uint bannerAncs() { return AdMobClass.bannerAncs(); }
    public void Bannerkill(BannerAncor anchor)
    {
        AdMobClass.Bannerkill(anchor);
    }
    public void destroyAll()
    {
        AdMobClass.destroyAll();
    }
    public TextAnchor bannerTxtAncs(BannerAncor ba) { return AdMobClass.bannerTxtAncs(ba); }
    public void AddBanner(TextAnchor anchor, GADBannerSize bannerSIZE)
    {
        Debug.Log("AddBanner");
        AdMobClass.AddBanner( anchor, bannerSIZE);
    }
    #endregion
}
