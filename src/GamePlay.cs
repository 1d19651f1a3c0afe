/*
 * Keeps game-wide static state for level progress, purchase flags and the in-app store. init runs
 * its setup once: it sets the ObscuredPrefs key, restores the FPSTm flags from the stored purchase
 * list and, on Android, starts billing. Billing then runs as an event chain: setup, product
 * retrieval, then UpdateStoreData, which rebuilds the owned-SKU list, stores it, recomputes the
 * flags and refreshes the level manager. Purchases enter through Purchase and end in
 * OnProcessingPurchasedProductCross. lm, lmsub and levelloaded are shared with the UI, and store
 * callbacks touch the managers only while levelloaded is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Store SKUs. AD_FREE or ALL_FREE in the stored list sets FPSTm.FULLVERSIONa, and TM_FREE or
    /// ALL_FREE sets FPSTm.FULLVERSIONt.
    /// </summary>
    public const string AD_FREE = "adfree";
    public const string TM_FREE = "timelimitfree";
    public const string ALL_FREE = "alllimitsfree";

    public static Version version = Version.full;
    public static int level;
    public static int maxlevel;
    public static int subLevel;
    public static bool isTesting = false;
    public static string versionNumber = "1.0.0";
	public static bool firsttime = true;
    public static int[] NomMaterials = null;
	public static System.Random rand = new System.Random();
	public static bool runaferload = false;
	static int numberOfStar = 0;
    public static bool inited;
    /// <summary>
    /// Encoded digit string that mkkk turns into the ObscuredPrefs crypto key in init.
    /// </summary>
    public static string eK = "107000200000168001144003064007032007128025000053104000228000208000144001048003128012128026128057101000228000152001176003048007128012128028128051115000200000132001192003192006160012192026000027056000096000148001168001144003064013064026128055104000200000136001";
    /// <summary>
    /// Parses the comma-separated "Matirials" pref into NomMaterials once. While the pref is empty,
    /// NomMaterials stays null and the next call tries again; a non-numeric entry makes int.Parse
    /// throw.
    /// </summary>
    public static void mkMaterials()
        {
        if(NomMaterials == null)
            {
            string matstr = ObscuredPrefs.GetString("Matirials");
            if (!string.IsNullOrEmpty(matstr))
                {
                string[] SS = matstr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                NomMaterials = new int[SS.Length];
                for (int i = 0; i < SS.Length; i++)
                    {
                    NomMaterials[i] = int.Parse(SS[i]);
                    }
                }
            }
        }
    public static LevelManagerNgui lm = null;
    public static LevelManager lmsub = null;
    public static bool billing = false, billingIniting = false, billingRestoring = false;
    public static bool billingNetAvalible = false;
    /// <summary>
    /// Countdown used by updateown; -1 means idle.
    /// </summary>
    public static int needupdate = -1;
    public static Action updatecallback = () => { };
    public static bool levelloaded = false;

    /// <summary>
    /// Meant to be called repeatedly: a value N put in needupdate fires updatecallback on call N+1,
    /// then drops to -1 and stops. For example, with 2, the calls leave 1, then 0, then the third
    /// call runs the callback and leaves -1.
    /// </summary>
    public static void updateown()
        {
        if (needupdate < 0) return; //ничего не делаем;
        if (needupdate == 0 && updatecallback != null) updatecallback();
        needupdate--;
        }

    /// <summary>
    /// On iPhone starts the store through PaymentManagerExample.init; on Android nothing happens
    /// here.
    /// </summary>
    public static void Billing_initIOS(string k)
        {
        string platform = AdMobClass.GetPlatform();
        switch (platform)
            {
            case "ANDROID": break;
            case "IPHONE":
                    PaymentManagerExample.init();
                break;
            }
        }
    /// <summary>
    /// On Android, attaches the purchase, consume and setup handlers before loadStore, so the setup
    /// event already has a handler when it arrives. The setup handler then continues the chain to
    /// product retrieval.
    /// </summary>
    public static void Billing_init(string k)
        {
        string platform = AdMobClass.GetPlatform();

        switch (platform)
            {
            case "ANDROID":
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore(k);
                break;

            case "IPHONE": break;
            }
        }

    /// <summary>
    /// On success the SKU is added to the stored list through OnProcessingPurchasedProduct; on
    /// failure the managers' buying state is reset.
    /// </summary>
    private static void OnProductPurchased(CEvent e)
        {
        cosoleData.txtout = "OnProductPurchased ";

        BillingResult result = e.data as BillingResult;
        cosoleData.cosoleBillingResult(result);

        cosoleData.txtout = "OnProductPurchased rez=" + result.isSuccess.ToString();
        if (result.isSuccess)
            {
            OnProcessingPurchasedProduct(result.purchase);
            }
        else
            {
            cosoleData.txtout = "OnProductPurchased Failed!!!!";
            ReSetBuyingnow();
            }
        Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
        }

    /// <summary>
    /// On success the purchase goes to OnProcessingConsumeProduct; on failure an Android message
    /// dialog shows the response.
    /// </summary>
    private static void OnProductConsumed(CEvent e)
        {

        cosoleData.txtout = "OnProductConsumed";
        BillingResult result = e.data as BillingResult;
        cosoleData.cosoleBillingResult(result);

        if (result.isSuccess)
            {
            OnProcessingConsumeProduct(result.purchase);
            }
        else
            {
            AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
            }

        Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
        }


    private static void OnBillingConnected(CEvent e)
        {
        cosoleData.txtout = "OnBillingConnected";
        Debug.Log("OnBillingConnected");
        BillingResult result = e.data as BillingResult;
        cosoleData.cosoleBillingResult(result);
        // Removes itself so a later setup event cannot restart the chain. billing records whether
        // setup succeeded.
        SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
        cosoleData.txtout = "result.isSuccess="+ result.isSuccess.ToString();
        Debug.Log("result.isSuccess=" + result.isSuccess);
        if (result.isSuccess)
            {
            // The retrieve listener is attached before the request so its completion event is
            // handled.
            SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
            billing = true;
            }
        else
            {
            billing = false;
            }

        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
        }

    private static void OnRetriveProductsFinised(CEvent e)
        {

        cosoleData.txtout = "OnRetriveProductsFinised";
        Debug.Log("OnRetriveProductsFinised");

        BillingResult result = e.data as BillingResult;
        cosoleData.cosoleBillingResult(result);

        SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);

        cosoleData.txtout = "OnRetriveProductsFinised isSuccess=" + result.isSuccess.ToString();
        Debug.Log("OnRetriveProductsFinised isSuccess="+result.isSuccess.ToString());
        // Buying state is reset whether or not retrieval succeeded; only on success are the owned
        // SKUs rebuilt from the inventory.
        ReSetBuyingnow();
        if (result.isSuccess)
            {
            cosoleData.txtout = "Billing init complete inventory contains: " + SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products";
            Debug.Log("Billing init complete inventory contains: " + SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products");
            UpdateStoreData();
            }
        else
            {
            billing = false;
            }
        }

    /// <summary>
    /// Forwards only while a level is loaded. GoToNextLevel and ReturnToMenu clear levelloaded and
    /// lmsub before a scene load.
    /// </summary>
    public static void ReSetBuyingnow()
        {
        Debug.Log("ReSetBuyingnow levelloaded=" + levelloaded);
        if (!levelloaded) return;
        if (lm != null) lm.ReSetBuyingnow();
        if (lmsub != null) lmsub.ReSetBuyingnow();
        }

    /// <summary>
    /// Rebuilds the owned-SKU list, stores it as "InAppPhrases" and recomputes both flags; it is
    /// skipped entirely when FULLVERSION is set. The UI refresh runs only if a flag changed or show
    /// is true, and only with a level loaded. On a platform other than ANDROID or IPHONE the list
    /// is empty and both flags become false.
    /// </summary>
    public static void UpdateStoreData(bool show = false, bool showanyway = false, bool showanyway2 = false)
        {
        if (FPSTm.FULLVERSION == true) return;
        string InAppPhrases = string.Empty;
        string platform = AdMobClass.GetPlatform();

        switch (platform)
            {
            case "ANDROID": InAppPhrases = GetAllInAppPhrases(); break;
            case "IPHONE": InAppPhrases = GetAllInAppPhrasesIOS(); break;
            }
        cosoleData.txtout = "InAppPhrases="+InAppPhrases;
        Debug.Log("InAppPhrases=" + InAppPhrases);
        ObscuredPrefs.SetString("InAppPhrases", InAppPhrases);
        billingIniting = false;
        // The list always starts with a random number and a comma, so a SKU is never at index 0
        // and "> 0" means found. For example, "-517,adfree," gives IndexOf("adfree") = 5, so a is
        // true and t is false.
        bool t = InAppPhrases.IndexOf(TM_FREE) > 0 || InAppPhrases.IndexOf(ALL_FREE) > 0;
        bool a = InAppPhrases.IndexOf(AD_FREE) > 0 || InAppPhrases.IndexOf(ALL_FREE) > 0;
        if (FPSTm.FULLVERSIONt != t || a != FPSTm.FULLVERSIONa || show)
            {
            // The flags are set before the levelloaded check, so they update even with no level
            // loaded.
            FPSTm.FULLVERSIONt = t;
            FPSTm.FULLVERSIONa = a;
		
            Debug.Log("UpdateStoreData levelloaded=" + levelloaded);
            if(!levelloaded) return;
            if(lm != null)
                {
                lm.LoadSubLevelExt();
                lm.ShowStoreDialog(false, showanyway, showanyway2);
                }
            if(lmsub != null)
                {
                }
            }
        }

    static string GetAllInAppPhrases()
        {
        // Starts with a random number from -32768 to 32767 and a comma, then appends each owned
        // SKU with a comma, e.g. "1204,adfree,alllimitsfree,".
        string InAppPhrases = UnityEngine.Random.Range(-32768, 32768).ToString() + ",";
        cosoleData.txtout = "UpdateStoreData()";
        Debug.Log("UpdateStoreData()");
        foreach (var product in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products)
            {
            // owned is refreshed from the inventory's purchase records before it is read below.
            product.owned = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(product.SKU);
            cosoleData.txtout = "products =" + product.title.ToString() + " , " + product.price.ToString() + " : " + (product.owned ? "owned" : "NOowned");
            cosoleData.txtout = "products =" + product.description.ToString() + " , " + product.priceAmountMicros.ToString() + " , " + product.priceCurrencyCode.ToString();
            cosoleData.txtout = "products SKU =" + product.SKU.ToString();

            Debug.Log("products =" + product.title.ToString() + " , " + product.price.ToString() + " : " + (product.owned ? "owned" : "NOowned"));
            Debug.Log("products =" + product.description.ToString() + " , " + product.priceAmountMicros.ToString() + " , " + product.priceCurrencyCode.ToString());
            Debug.Log("products SKU =" + product.SKU.ToString());
            if (product.owned)
                {
                InAppPhrases += product.SKU.ToString() + ",";
                }
            }
        cosoleData.txtout = "InAppPhrases=" + InAppPhrases;
        Debug.Log("InAppPhrases=" + InAppPhrases);
        return InAppPhrases;
        }

    /// <summary>
    /// Builds the same format from the iOS product list's purchased flag.
    /// </summary>
    static string GetAllInAppPhrasesIOS()
        {
        string InAppPhrases = UnityEngine.Random.Range(-32768, 32768).ToString() + ",";
        string log = "UpdateStoreData()";
        foreach (var product in ISN_Singleton<IOSInAppPurchaseManager>.instance.Products)
            {
            log = "\t\nproducts =" + product.DisplayName.ToString() + " , " + product.Price.ToString() + " : " + (product.purchased ? "owned" : "NOowned");
            log = "\t\nproducts =" + product.Description.ToString() + " , " + product.PriceInMicros.ToString() + " , " + product.CurrencyCode.ToString();
            log = "\t\nproducts SKU =" + product.Id.ToString();
            Debug.Log("products =" + product.DisplayName.ToString() + " , " + product.Price.ToString() + " : " + (product.purchased ? "owned" : "NOowned"));
            Debug.Log("products =" + product.Description.ToString() + " , " + product.PriceInMicros.ToString() + " , " + product.CurrencyCode.ToString());
            Debug.Log("products SKU =" + product.Id.ToString());
            Debug.Log("----------------------------------");
            if (product.purchased)
                {
                InAppPhrases += product.Id.ToString() + ",";
                }
            }
        log = "\t\nInAppPhrases=" + InAppPhrases;
        Debug.Log(log);
        return InAppPhrases;
        }

    static void OnProcessingPurchasedProductIOS(string purchase)
        {
        Debug.Log("OnProcessingPurchasedProductIOS("+ purchase+")");
        PaymentManagerExample.buyItem(purchase);
        }

    static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
        {
        cosoleData.cosolepurchase(purchase);
        OnProcessingPurchasedProductCross(purchase.SKU);
        }

    /// <summary>
    /// Shared success path for both platforms. It drops the old random prefix up to the first
    /// comma, appends the SKU unless that text is already present, and prepends a fresh prefix. For
    /// example, "812,adfree," plus "timelimitfree" becomes "&lt;n&gt;,adfree,timelimitfree,". An
    /// empty stored list has no comma, so nothing is dropped.
    /// </summary>
    public static void OnProcessingPurchasedProductCross(string purchase)
        {
        Debug.Log("OnProcessingPurchasedProductCross(" + purchase + ")");
        string InAppPhrases = ObscuredPrefs.GetString("InAppPhrases");
        if (InAppPhrases.IndexOf(",") >= 0)
            InAppPhrases = InAppPhrases.Substring(InAppPhrases.IndexOf(",") + 1);
        if (InAppPhrases.IndexOf(purchase) < 0)
            InAppPhrases += purchase + ",";
        InAppPhrases = UnityEngine.Random.Range(-32768, 32768).ToString() + "," + InAppPhrases;
        ObscuredPrefs.SetString("InAppPhrases", InAppPhrases);

        ReSetBuyingnow();
        bool t = InAppPhrases.IndexOf(TM_FREE) > 0 || InAppPhrases.IndexOf(ALL_FREE) > 0;
        bool a = InAppPhrases.IndexOf(AD_FREE) > 0 || InAppPhrases.IndexOf(ALL_FREE) > 0;
        // Unlike UpdateStoreData, the UI refresh below runs whenever a level is loaded, even if
        // the flags did not change.
        if (FPSTm.FULLVERSIONt != t || a != FPSTm.FULLVERSIONa)
            {
            FPSTm.FULLVERSIONt = t;
            FPSTm.FULLVERSIONa = a;
            }
        Debug.Log("OnProcessingPurchasedProductCross levelloaded="+levelloaded);
        if(!levelloaded) return;
        if(lm != null)
            {
            lm.LoadSubLevelExt();
            lm.ShowStoreDialog();
            }
        if(lmsub != null)
            {
            }
        }

    static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
        {
        cosoleData.cosolepurchase(purchase);

        switch (purchase.SKU)
            {
            case GamePlay.AD_FREE: break;
            case GamePlay.TM_FREE: break;
            case GamePlay.ALL_FREE: break;
            }
        }

    /// <summary>
    /// Android results arrive later at OnProductPurchased; iPhone goes to
    /// PaymentManagerExample.buyItem. Other platforms do nothing.
    /// </summary>
    public static void Purchase(string sku)
        {
        string platform = AdMobClass.GetPlatform();

        switch (platform)
            {
            case "ANDROID": SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(sku); break;
            case "IPHONE": OnProcessingPurchasedProductIOS(sku); break;
            }
        }

    /// <summary>
    /// lm is replaced on every call, but the setup below runs only on the first call; it also sets
    /// the target frame rate to 60.
    /// </summary>
    public static void init(LevelManagerNgui lm_)
        {
        lm = lm_;
        if (!inited)
            {
            Application.targetFrameRate = 60;
            if (AdMobClass.GetPlatform() == "ANDROID")
                {
                Debug.Log("Application.bundleIdentifier=" + Application.bundleIdentifier);
                // A build with this bundle identifier counts as the full version: billing is
                // skipped and both flags are forced true.
                if (Application.bundleIdentifier == "com.BrivaNix.Labirinthfl")
                    {
                    FPSTm.FULLVERSION = true;
                    }
                }
            // The key is set before any pref is read here, so the stored purchase list is read
            // with the key built from eK.
            ObscuredPrefs.SetNewCryptoKey(mkkk(eK));
            if (!FPSTm.FULLVERSION)
                {
                // The flags start from the stored list, so purchases apply before the store
                // answers; UpdateStoreData later overwrites them.
                string InAppPhrases = ObscuredPrefs.GetString("InAppPhrases");
                FPSTm.FULLVERSIONt = InAppPhrases.IndexOf(TM_FREE) > 0 || InAppPhrases.IndexOf(ALL_FREE) > 0;
                FPSTm.FULLVERSIONa = InAppPhrases.IndexOf(AD_FREE) > 0 || InAppPhrases.IndexOf(ALL_FREE) > 0;

                cosoleData.txtout = "InAppPhrases=" + InAppPhrases;
                cosoleData.txtout = "FPSTm.FULLVERSIONt=" + FPSTm.FULLVERSIONt.ToString();
                cosoleData.txtout = "FPSTm.FULLVERSIONa=" + FPSTm.FULLVERSIONa.ToString();

                Debug.Log("InAppPhrases=" + InAppPhrases);
                Debug.Log("FPSTm.FULLVERSIONt=" + FPSTm.FULLVERSIONt.ToString());
                Debug.Log("FPSTm.FULLVERSIONa=" + FPSTm.FULLVERSIONa.ToString());

                // The store key passed on to loadStore is also built by mkkk from an encoded digit
                // string.
                Billing_init(mkkk("077000146000036001016002144004064013064016000039066000206000172001136003128006096013064026128035057000238000192000016002016004032010064017000035065000130000060001024002016004032010000014128032077000146000036001016002048004224012192018128033065000162000020001008002048007128013192019128056072000200000204000208003144003064015192028000037114000100000228001056002176006064006128020000025118000108000036001008002032004128009064025128035067000214000020001112002016006064008000028128032051000170000184001152001080005160010128017000025075000208000140001120002144005192009192028000057109000106000048001168001192004096010192026128027056000140000044001088002064005160012128019128043112000166000156001096002240002096005192013000036055000112000232001024003032006192013064013000058049000136000008001080002048007192012128012000036090000106000224000144002128003032013128012128051089000166000024001184002048005096006128020128057057000146000164001080002016003192013192028128021115000152000220000096002224004096012064019128039079000170000224001040002128003128008192011000052083000146000220000176002064007128006000030128028088000174000032001064003240002160009064026000025101000198000100001128001032005032011192026000033107000160000228000160003016003000011000017000041086000200000100001040002032003032007000030000038088000146000020001104003064004064008000020128033078000234000144001200003064007160012192016128037103000194000216001144003112004192006064024000052089000156000200001016002048003192009000028128048116000130000200001104002080004224009064021000041090000224000188001120002048006128012064026000040069000162000148001208003208004224008192012000052086000112000208000192001096005192009192025000049112000232000220001136001032007128012064026000033050000158000228001112002048007224006000028128050043000168000184001024003176006128009000014128024068000208000008001112002096005096012128022128054073000212000228001192002032006032007128013000025077000114000172001200002208004192008064019128033102000142000144001208002016006032006192019128056050000100000104001176003176006064013128020000037072000236000092001128001240004064012064030128049057000232000184001136001224004192009192012000056085000160000156001168003224006000011192012128041065000202000008001184001208004224008064028128043097000172000192000072002032006096010000017128055113000162000036001032002016004032010064016000033"));
                }
            else
                {
                FPSTm.FULLVERSIONt = FPSTm.FULLVERSIONa = true;
                }
            inited = true;
            }
        }

    /// <summary>
    /// Turns a digit string into one char per six-digit group. The first three digits, read as a
    /// decimal number, form the low part; the next three are multiplied by 256 and added. The sum
    /// for group i is then right-shifted by (i*25)%8. For example, group 0 "065000" gives 65, so
    /// 'A', and group 1 "130000" gives 130 &gt;&gt; 1 = 65. Characters past the last full group are
    /// ignored, and a non-digit makes int.Parse throw.
    /// </summary>
    public static string mkkk(string s)
        {
        string Key = string.Empty;
        for (int i = 0; i < s.Length / 6; i++)
            {
            int number = 0;
            int mult = 1;
            for (int j = 0; j < 6; j++)
                {
                int index = ((j / 3) + 1) * 3 - (j % 3) - 1;
                int k1 = (j / 3) + 1;
                int k2 = 3;
                int k3 = j % 3;

                // The offset takes each triple's digits from last to first, so with multipliers 1,
                // 10 and 100 each triple reads as an ordinary decimal number.
                string c = s.Substring((i * 6) + ((j / 3) + 1) * 3 - (j % 3) - 1, 1);
                number += int.Parse(c) * mult;
                if (j == 2)
                    mult = 256;
                else
                    mult *= 10;
                }
            number >>= ((i * 25) % 8);
            Key += (char)number;
            }
        return Key;
        }

	/// <summary>
	/// Picks a random star count from 1 to 3, advances progress and saves unlocks and times. It
	/// then clears level state and reloads "MainLevel" with currentChoose set to SubLevel.
	/// </summary>
	public static void GoToNextLevel()
	{
		numberOfStar = UnityEngine.Random.Range(1, 4);
		
		UnlockNextLevel();
		
        SaveLevels();
		
		SaveTimes();
		LevelManagerNgui.currentChoose = ChooseLevel.SubLevel;
        // Cleared before the load, so store callbacks that arrive during it skip the level
        // managers.
        levelloaded = false;
        lmsub = null;
        Application.LoadLevel("MainLevel");
	}
	
	public static void ReturnToMenu()
        {
		LevelManagerNgui.currentChoose = ChooseLevel.SubLevel;
        levelloaded = false;
        lmsub = null;
        Application.LoadLevel("MainLevel");
		}

	/// <summary>
	/// Records the time for the sublevel just finished, then moves on and unlocks the next one. It
	/// returns true when the next sublevel is in the same level. It returns false when moving into
	/// the next level, or when there is none; in that case level and subLevel stay and runaferload
	/// becomes false.
	/// </summary>
	public static bool UnlockNextLevel()
	{
        // Flat index into LevelTimeRuntime: the sublevel counts of all earlier levels plus
        // subLevel. For example, maxSubLevels {5, 5} with level 1 and subLevel 2 gives 5 + 2 = 7.
        int i = 0;
		for(int k = 0; k < level; k++)
		{
			i+= LevelManagerNgui.maxSubLevels[k];
		}
        i+= subLevel;
        // Without the time-limit unlock the elapsed time minutes*60+secundes is stored (2:15 gives
        // 135); with it, 1 is stored.
        if (!FPSTm.FULLVERSIONt)
            {
            LevelManagerNgui.LevelTimeRuntime[i] = FPSTm.minutes * 60 + FPSTm.secundes;
            }
        else
           {
            LevelManagerNgui.LevelTimeRuntime[i] = 1;
            }
        int subLevelCount = LevelManagerNgui.maxSubLevels[level];
		if (subLevel < subLevelCount - 1)
		{
			subLevel++;
			// Unlocked counts only rise, so replaying an earlier sublevel never lowers progress.
			if (LevelManagerNgui.subLevelsUnlocked[level] < subLevel + 1)
				LevelManagerNgui.subLevelsUnlocked[level] = subLevel + 1;
			
			SaveLevels();
			return true;
		}

		// clickedLevel advances, capped at maxLevel-1, even when there is no next level to enter.
		if (LevelManagerNgui.clickedLevel < LevelManagerNgui.maxLevel-1)
				LevelManagerNgui.clickedLevel++;

        int nextSubLevelCount = 0;
        // Bounds check, so the final level sees 0 for its successor instead of indexing past the
        // array.
        if (LevelManagerNgui.maxSubLevels.Length > level + 1)
            nextSubLevelCount = LevelManagerNgui.maxSubLevels[level+1];

        if (subLevel == subLevelCount - 1 && nextSubLevelCount > 0)
		{
			level++;
			subLevel = 0;
			
			if (LevelManagerNgui.subLevelsUnlocked[level] < subLevel + 1)
				LevelManagerNgui.subLevelsUnlocked[level] = subLevel + 1;
			
			 SaveLevels();
		}
		else
         runaferload = false;
		
		return false;
	}

	/// <summary>
	/// Stores all times as one comma-joined string under "Times"; {135, 1, 0} becomes "135,1,0".
	/// </summary>
	public static void SaveTimes()
	{
        string list = string.Empty;
        for (int i = 0; i < LevelManagerNgui.LevelTimeRuntime.Length; i++)
            {
            if (i > 0) list += ",";
            list += LevelManagerNgui.LevelTimeRuntime[i].ToString();
            }
        ObscuredPrefs.SetString("Times", list);
		}

	/// <summary>
	/// Stores one unlocked-sublevel count per level, comma-joined, under "Sublevel_Unlocked".
	/// </summary>
	public static void SaveLevels()
	{
		string list = string.Empty;
		for (int i = 0; i < LevelManagerNgui.subLevelsUnlocked.Length; i++)
	    {
			if (i != 0)	list += ",";
				list += LevelManagerNgui.subLevelsUnlocked[i];
	    }
		ObscuredPrefs.SetString("Sublevel_Unlocked", list);
		}
}
