/*
 * Receives purchase results as a comma-separated string. On success it sets the ad-free flag that
 * Adunion4Unity checks and fires a one-shot callback. Awake stores the single instance and keeps
 * it across scene loads.
 */
using UnityEngine;

public class AdPayCallback : MonoBehaviour {
    private System.Action<bool> callback;

    private static AdPayCallback mInstance;
    public static AdPayCallback Instance{
        get{
            return mInstance;
        }
    }
	void Awake () {
        Debug.Log ("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad (gameObject);
 	}
    public void handleResult(string result) {//1,付费id,付费方式（支付宝，微信名）
        Debug.Log ("+++AdPayCallback handleResult: "+result);
        if (string.IsNullOrEmpty(result))
            return;
        string[] array = result.Split(',');
        // Only a first field of "1" counts as success, and it then needs at least three fields.
        // Any other result leaves the registered callback in place.
        if (array[0].Equals("1")) {
            Debug.Log ("+++AdPayCallback payid : "+array[1]);
            Debug.Log ("+++AdPayCallback payStr : "+array[2]);
            PlayerPrefs.SetInt("is_ad_free",1);//默认支付成功则关闭本地的免费去广告
			//添加支付后其他操作
            if(callback!=null){
                callback(true);
                callback = null;
            }
        }
    }
    public void SetCallback(System.Action<bool> action ){//添加callback
        callback = action;
    }
}
