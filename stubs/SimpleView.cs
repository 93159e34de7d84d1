// Stand-in for the Android mask view (com.lt.simpleimage.SimpleView): no image is drawn; Show puts it on the window, Hide takes it off.
using System;
using android.app;
using android.view;

namespace com.lt.simpleimage;

public class SimpleView {
    public SimpleView(Activity activity) {
    }

    public void Show(Window window) {
        window.views.Add(this);
        Console.WriteLine("mask view: shown, views on window: " + window.views.Count);
    }

    public void Hide(Window window) {
        window.views.Remove(this);
        Console.WriteLine("mask view: hidden, views on window: " + window.views.Count);
    }
}
