/*
 * Wraps the Android ad, payment and mask-view classes behind a lazily created singleton that calls
 * them through Unity's JNI wrappers. The first Instance access runs Init, which loads the classes,
 * reads the Unity activity and its window, and initialises both native sides. Init also creates
 * the two callback GameObjects and registers their names. Full-screen and banner requests are
 * skipped once the PlayerPrefs ad-free flag is 1, which AdPayCallback sets after a successful
 * purchase. Mask view changes are posted to the Android UI thread.
 */
using System;
using UnityEngine;

public class Adunion4Unity  {
    private readonly string AndroidAdClassName = "com.sdkUnityAcceptable.UnityApiNovAcceptable";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly string AndroidPayClassName = "pay.unity.UnityPayNovAcceptable";


    private static Adunion4Unity mInstance;
    public static Adunion4Unity Instance {
        get{
            // Init runs only when the instance is first created, so native setup and the callback
            // objects happen once.
            if (mInstance == null) {
                mInstance = new Adunion4Unity ();
                mInstance.Init ();
            }
            return mInstance;
        }
    }
    private AndroidJavaClass mAndroidAdClass;//Android 广告请求类
    private AndroidJavaClass mAndroidPayClass;//Android 支付请求类
    private AndroidJavaObject mMaskView;//Android 遮罩 logo 视图
    private AndroidJavaObject mActivity;//Unity activity
    private AndroidJavaObject mWindow;

    private bool isShowMask = false;
    private void Init () {
        if (mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        if(mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        if (mActivity == null) {
            // The UnityPlayer wrapper is needed only to read currentActivity. The using block
            // disposes it, and the returned activity is kept.
            using (AndroidJavaClass ajc = new AndroidJavaClass(UnityPlayerName)){
                mActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        if (mAndroidAdClass!=null&&mActivity!=null) {
            mAndroidAdClass.CallStatic("init",mActivity);//初始化首次需调用
        }
        if (mAndroidPayClass != null && mActivity != null) {
            mAndroidPayClass.CallStatic ("onCreate",mActivity);//支付（接受回调）
        }
        if (mWindow == null && mActivity!=null) {
            mWindow = mActivity.Call<AndroidJavaObject> ("getWindow");
        }

        GameObject go = new GameObject ();
        go.name = "AdVedioCallBack";
        // The registered name is read from the GameObject itself, so it always matches the
        // object's name.
        SetHandleName (go.name);//设置广告回调方法名
        // AddComponent runs Awake at once, which sets AdVedioCallBack.Instance. ShowFullScreenAd
        // relies on that for types "11" and "12".
        go.AddComponent<AdVedioCallBack> ();
        //设置pay回调方法 
        GameObject go2 = new GameObject ();
        go2.name = "PayCallback";

        if(mAndroidPayClass!=null){
            mAndroidPayClass.CallStatic("setHandleName", go2.name);//设置pay回调方法
        }

        go2.AddComponent<AdPayCallback> ();  
    }

    private void SetHandleName(string name){
        // The ad class gets the activity along with the name. The pay registration in Init passes
        // only the name.
        mAndroidAdClass.CallStatic("setHandleName",mActivity ,name);
    }
    /// <summary>
    /// Shows the banner.
    /// </summary>
    public void ShowBanner (int position) {
        // Returns early when ad-free; otherwise it only logs and makes no native banner call.
        if (getAdFree () == 1)
        	return;
        Debug.Log ("+++ ShowFakeBanner: "+position);
    }
    /// <summary>
    /// Closes the banner.
    /// </summary>
    public void CloseBanner () {
        Debug.Log ("+++ Close banner");
		mAndroidAdClass.CallStatic("closeBannerAd",mActivity);
    }
    /// <summary>
    /// Shows the full screen ad.
    /// </summary>
    /// <param name="type">1:退出 4：激励视屏 5：倒计时暂停 6：结束 9：倒计时暂停(和6联合1) </param>
    public void ShowFullScreenAd (string type) {
        // Example: "4" goes straight to FullScreenAndroid. "11" waits 5 seconds and "12" waits 2
        // seconds in AdVedioCallBack, then calls FullScreenAndroid with the same type.
        if (!type.Equals ("11")&&!type.Equals ("12")) {
            FullScreenAndroid (type);
            return;
        }
        if (type.Equals ("11")) {
            AdVedioCallBack.Instance.ReadyShowPauseAd ();
            return;
        }
        if (type.Equals ("12")) {
            AdVedioCallBack.Instance.ReadyShowFinishAd ();
            return;
        }
    }
    public void FullScreenAndroid(string type){
        // The ad-free check sits here rather than in ShowFullScreenAd, so delayed ads re-check it
        // when their timer ends. A purchase made during the 5-second pause wait therefore stops
        // that ad.
        if (getAdFree () == 1) {
            Debug.Log ("Ads is Free");
            return;
        }
        Debug.Log ("+++ ShowFullScreenAd: " + type);
		mAndroidAdClass.CallStatic("showFullAd",mActivity ,type);  
    }
    /// <summary>
    /// Shows the video ad.
    /// </summary>
    /// <param name="type">1:视频回坝 5:复活</param>
    public void ShowVideoAd (string type){
        // There is no ad-free check here, so videos still play after a purchase.
        Debug.Log ("+++ ShowVideoAd: " + type);
		mAndroidAdClass.CallStatic("showVideo",mActivity,type);
    }
    /// <summary>
    /// More the game.
    /// </summary>
    public void MoreGame () {
        Debug.Log ("+++ show Fake MoreGames");
    }
    /// <summary>
    /// 加载退出弹窗
    /// </summary>
    public void ExitGame () {
        if (mAndroidAdClass != null) {
            Debug.Log ("+++ ExitGame: ");
            mAndroidAdClass.CallStatic ("showExitDialog",mActivity,"Are you sure exit game?");
        }
    }
    /// <summary>
    /// show mask view
    /// </summary>
    public void ShowMaskLogo () {
        // The flag means repeated calls post only one Show until CloseMaskLogo clears it.
        if (isShowMask == false) {
            isShowMask = true;
            // Android views must be changed on the UI thread, so ShowMask is posted there instead
            // of running on Unity's thread.
            mActivity.Call("runOnUiThread",new AndroidJavaRunnable(ShowMask));
        }
    }
    private void ShowMask () {
        // The view is built on first use and then reused. HideMask builds it too, so either call
        // can come first.
        if(mMaskView == null){
            mMaskView = new AndroidJavaObject("com.lt.simpleimage.SimpleView", mActivity);
        }
        if(mMaskView!=null){
            mMaskView.Call("Show",mWindow);
        }
    }
    private void HideMask () {
        if (mMaskView == null) {
            mMaskView = new AndroidJavaObject ("com.lt.simpleimage.SimpleView", mActivity);
        }
        if (mMaskView != null) {
            mMaskView.Call("Hide",mWindow);
        }
    }
    public void CloseMaskLogo () {
        if (isShowMask == true) {
            isShowMask = false;
            mActivity.Call("runOnUiThread",new AndroidJavaRunnable(HideMask));
        }
    }

    /// <summary>
    /// Pay the specified payId.
    /// </summary>
    /// <param name="payId">Pay identifier.</param>
    public void Pay (int payId) {
        // Maps the page id to the charge id: 1 to 6 drop by one, 8 and 9 drop by two, and any
        // other value, such as 7, passes unchanged. For example, 8 becomes 6 and is sent with
        // "pay6", while 7 stays 7 with "pay7".
        switch (payId) {
        case 1:
            payId--;
            break;
        case 2:
            payId--;
            break;
        case 3:
            payId--;
            break;
        case 4:
            payId--;
            break;
        case 5:
            payId--;
            break;
        case 6:
            payId--;
            break;
        case 8:
            payId-=2;
            break;
        case 9:
            payId-=2;
            break;
        default:
            break;
        }
        Pay(payId,"pay"+payId.ToString());
    }
	public void Pay (int payid,string payStr){//页面支付接口
        // Nothing happens if the pay class failed to load. No result comes back here; the
        // PayCallback object registered in Init is the pay handler.
        if (mAndroidPayClass != null) {
            Debug.Log ("+++ pay id: "+payid);
            mAndroidPayClass.CallStatic ("doCharge",payid ,payStr);
        }
    }
    /// <summary>
    /// Shows the toast.
    /// </summary>
    /// <param name="s">S.</param>
    public void ShowToast(string s){
        Debug.Log ("+++Show Tosat："+s);
		mAndroidAdClass.CallStatic("toast",s);
    }

	/// <summary>
	/// Gets the fake server time.
	/// </summary>
	/// <returns>The fake server time.</returns>
    public long getFakeServerTime (){
        // Whole seconds since the Unix epoch, taken from the device clock. Dividing ticks by
        // TicksPerSecond truncates, so 2.9 seconds counts as 2.
        return (DateTime.UtcNow-new DateTime (1970, 1, 1)).Ticks / TimeSpan.TicksPerSecond;
    }
    /// <summary>
    /// Gets the ad free.
    /// </summary>
    /// <returns>The ad free.</returns>
    private int getAdFree () {
        // Defaults to 0 when the key was never written, so ads show until AdPayCallback stores 1.
        return PlayerPrefs.GetInt ("is_ad_free", 0);
    }
    /// <summary>
    /// Gets the price.
    /// </summary>
    /// <returns>The price.</returns>
    public string getPrice (int s) {
        // Returns display strings only. Ids outside 1 to 9 give an empty string, and 6 and 7 share
        // a price.
        switch (s) {
        case 1:
            return "$0.99";
        case 2:
            return "$3.99";
        case 3:
            return "$7.99";
        case 4:
            return "$19.99";
        case 5:
            return "$1.99";
        case 6:
            return "$4.99";
        case 7:
            return "$4.99";
        case 8:
            return "$1.99";
        case 9:
            return "$2.99";
        default:return "";
        }
    }
    /// <summary>
    /// Logs the information.
    /// </summary>
    /// <param name="s">S.</param>
    public void logInformation(object s){
        if (s == null) {
            Debug.Log("kongzhi");
            return;
        }
        Debug.Log(s.ToString());
    }
}
