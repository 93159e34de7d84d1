// Stand-in for the Android side's Unity player (com.unity3d.player.UnityPlayer), its activity and the activity's window.
// Plain C#, reached by these Java names through AndroidJavaClass/AndroidJavaObject; a message goes to a GameObject of the engine stand-in.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player {
    public class UnityPlayer {
        public static android.app.Activity currentActivity = new android.app.Activity();

        public static void UnitySendMessage(string objectName, string methodName, string message) {
            GameObject go = GameObject.Find(objectName);
            if (go != null)
                go.SendMessage(methodName, message);
        }
    }
}

namespace android.app {
    public class Activity {
        private readonly android.view.Window window = new android.view.Window();

        public android.view.Window getWindow() {
            return window;
        }

        public void runOnUiThread(AndroidJavaRunnable action) {
            action();
        }
    }
}

namespace android.view {
    public class Window {
        public readonly List<object> views = new List<object>();
    }
}
