// Stand-in for the Android ad SDK (com.sdkUnityAcceptable.UnityApiNovAcceptable): no ad is served, each call prints what it would show.
// A video counts as watched: its answer "1" goes back through UnityPlayer.UnitySendMessage to the handle name kept.
using System;
using android.app;
using com.unity3d.player;

namespace com.sdkUnityAcceptable;

public class UnityApiNovAcceptable {
    private static string handleName;

    public static void init(Activity activity) {
        Console.WriteLine("ad SDK: init " + activity);
    }

    public static void setHandleName(Activity activity, string name) {
        handleName = name;
        Console.WriteLine("ad SDK: handle name " + name);
    }

    public static void closeBannerAd(Activity activity) {
        Console.WriteLine("ad SDK: close banner");
    }

    public static void showFullAd(Activity activity, string type) {
        Console.WriteLine("ad SDK: full-screen ad " + type);
    }

    public static void showVideo(Activity activity, string type) {
        Console.WriteLine("ad SDK: video " + type);
        UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
    }

    public static void showExitDialog(Activity activity, string message) {
        Console.WriteLine("ad SDK: exit dialog " + message);
    }

    public static void toast(string text) {
        Console.WriteLine("ad SDK: toast " + text);
    }
}
