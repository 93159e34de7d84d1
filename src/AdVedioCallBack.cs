/*
 * Passes rewarded-video results to a one-shot callback and schedules delayed full-screen ads
 * through Adunion4Unity. The pause ad is started by method name, so it can be stopped or restarted
 * by name. The finish ad is started from an enumerator and cannot be stopped that way. Awake
 * publishes the instance as soon as Adunion4Unity.Init adds this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour {
    private System.Action<bool> callback;
    private static AdVedioCallBack mInstance;
    public static AdVedioCallBack Instance{
        get{
            return mInstance; 
        }
    }
    void Awake () {
        Debug.Log ("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad (gameObject);
    }
    /// <summary>
    /// Handles the result.
    /// </summary>
    /// <param name="result">Result.</param>
	public void handleResult(string result) {
        Debug.Log ("+++AdVedioCallBack handleResult: "+result);
        // Only the string "1" runs the callback. The callback is then cleared, so each
        // registration grants one reward.
        if(string.IsNullOrEmpty(result)||int.Parse(result)!=1){
            return;
        }
        Debug.Log ("+++AdVedioCallBack");
        if(callback!=null){
            callback(true);
            callback = null;
        }
    }
    public void SetCallback(System.Action<bool> action ){
        callback = action;
    }
    private IEnumerator PauseDelayAd()
    {
        // The real-time wait ignores Time.timeScale, so the ad still appears while the game is
        // paused at scale zero.
        yield return new WaitForSecondsRealtime(5f);
        Adunion4Unity.Instance.FullScreenAndroid("11");
    }
    public void ReadyShowPauseAd(){
        Debug.Log("+++ ReadyShowPauseAd");
        // Starting by name is what lets StopShowPauseAd and RestartShowPauseAd find this
        // coroutine.
        StartCoroutine("PauseDelayAd");
    }
    public void StopShowPauseAd(){
        Debug.Log("+++ StopShowPauseAd");
        StopCoroutine("PauseDelayAd");
    }
    public void RestartShowPauseAd(){
        Debug.Log("+++ RestartShowPauseAd");
        StopCoroutine("PauseDelayAd");
        StartCoroutine("PauseDelayAd");
    } 
    private IEnumerator OverDelayAd()
    {
        yield return new WaitForSecondsRealtime(2f);
        Adunion4Unity.Instance.FullScreenAndroid("12");
    }
    public void ReadyShowFinishAd(){
        Debug.Log("+++ ReadyShowFinishAd");
        StartCoroutine(OverDelayAd());
    }
}
