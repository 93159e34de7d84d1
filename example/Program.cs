// The start, doing the game's part: one call a line from standard input ("Pay 8", "AdVedioCallBack.StopShowPauseAd", "wait 5").
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each input line names a method and its arguments, which are matched to a public method by
/// reflection. A line either plays time with "wait" or calls that method on Adunion4Unity.Instance,
/// or on the Instance of the type named before a dot.
/// </summary>
public static class Program {
    public static void Main() {
        // Reading Instance before the loop starts both SDKs, as the tests' start output shows, so
        // no command runs before the ad and pay SDKs are set up.
        Adunion4Unity ads = Adunion4Unity.Instance;
        AdVedioCallBack.Instance.SetCallback(done => Console.WriteLine("video callback: " + done));
        AdPayCallback.Instance.SetCallback(paid => Console.WriteLine("pay callback: " + paid));
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try {
                if (words[0] == "wait") {
                    // The seconds are parsed with the invariant culture, so "wait 0.1" always uses
                    // a dot. Playing time is what lets delayed ads, such as the pause ad after 5
                    // seconds, appear.
                    Engine.Play(float.Parse(words[1], CultureInfo.InvariantCulture));
                    continue;
                }
                object target = ads;
                string name = words[0];
                int dot = name.IndexOf('.');
                // A dot at index 0 is not split, so ".X" is looked up as a method name and fails.
                if (dot > 0) {
                    target = typeof(Adunion4Unity).Assembly.GetType(name.Substring(0, dot)).GetProperty("Instance").GetValue(null);
                    name = name.Substring(dot + 1);
                }
                string[] args = words[1..];
                // A method is matched only by name and argument count, so "Pay 8" finds the
                // one-parameter Pay.
                MethodInfo method = Array.Find(target.GetType().GetMethods(), m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method == null)
                    throw new MissingMethodException(target.GetType().Name, name);
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[args.Length];
                for (int i = 0; i < args.Length; i++) {
                    // Only int parameters are converted; every other parameter gets the raw word
                    // as a string.
                    values[i] = parameters[i].ParameterType == typeof(int) ? int.Parse(args[i]) : args[i];
                }
                object result = method.Invoke(target, values);
                if (method.ReturnType != typeof(void))
                    Console.WriteLine(result);
            } catch (Exception e) {
                // Reflection wraps the called method's exception, so the inner one is shown when
                // there is one. A missing "wait" argument or a bad number also ends up here, and
                // the loop goes on.
                Console.WriteLine("cannot run \"" + line + "\": " + (e.InnerException ?? e).Message);
            }
        }
    }
}
