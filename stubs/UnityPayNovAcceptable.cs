// Stand-in for the Android pay SDK (pay.unity.UnityPayNovAcceptable): no billing service, so every charge is answered unpaid,
// "0,<payId>,<way>", through UnityPlayer.UnitySendMessage. Only a test's own call sets answersPaid, for the answer "1,<payId>,<way>".
using System;
using android.app;
using com.unity3d.player;

namespace pay.unity;

public class UnityPayNovAcceptable {
    internal static bool answersPaid;
    private static string handleName;

    public static void onCreate(Activity activity) {
        Console.WriteLine("pay SDK: onCreate " + activity);
    }

    public static void setHandleName(string name) {
        handleName = name;
        Console.WriteLine("pay SDK: handle name " + name);
    }

    public static void doCharge(int payId, string payStr) {
        Console.WriteLine("pay SDK: charge " + payId + " " + payStr);
        UnityPlayer.UnitySendMessage(handleName, "handleResult", (answersPaid ? "1," : "0,") + payId + ",stub");
    }
}
