// Stand-ins for the services that the game reaches outside: Firebase analytics (Firebase.Analytics), the ad
// networks (UnityEngine.Advertisements, GoogleMobileAds.Api) and iTween. No ad network is here: no ad is
// ever loaded or ready unless a test's own call says so.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static List<string> events = new List<string>();

        public static void LogEvent(string name)
        {
            events.Add(name);
            Engine.Print("Analytics event: " + name);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Stand-in only: a test's own call makes a placement ready.
        public static HashSet<string> ready = new HashSet<string>();

        public static bool IsReady(string placementId) => ready.Contains(placementId);

        public static void Show(string placementId, ShowOptions options)
        {
            bool shown = ready.Remove(placementId);
            Engine.Print("Unity Ads: " + placementId + (shown ? " shown" : " not ready"));
            options?.resultCallback?.Invoke(shown ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
        // Stand-in only: a test's own call loads a video.
        public bool loaded;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { }
        public bool IsLoaded() => loaded;

        // A video watched to the end reports its reward.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("Rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { }
        public bool IsLoaded() => false;
        public void Show() => Engine.Print("Interstitial shown");
    }

    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class BannerView
    {
        public bool visible = true;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) { }
        public void Hide() { visible = false; }
    }
}

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, pingPong }

    Vector3 from, to;
    bool scale;
    float duration, elapsed;
    LoopType loop;
    string oncomplete;

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false, target.transform.position);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, true, target.transform.localScale);

    static void Launch(GameObject target, Hashtable args, bool scale, Vector3 from)
    {
        var tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.from = from;
        tween.to = (Vector3)args[scale ? "scale" : "position"];
        tween.duration = Convert.ToSingle(args["time"] ?? 1f);
        tween.loop = (LoopType)(args["looptype"] ?? LoopType.none);
        tween.oncomplete = (string)args["oncomplete"];
    }

    // Moves over game time; a ping-pong goes back and forth for ever, else oncomplete is called by name at the end.
    void Update()
    {
        elapsed += Engine.step;
        float t = duration > 0 ? elapsed / duration : 1f;
        if (loop == LoopType.pingPong)
        {
            int leg = (int)t;
            t = leg % 2 == 0 ? t - leg : 1 - (t - leg);
        }
        Vector3 value = Vector3.Lerp(from, to, t);
        if (scale) transform.localScale = value; else transform.position = value;
        if (t >= 1f && loop == LoopType.none)
        {
            Destroy(this);
            if (oncomplete != null) gameObject.SendMessage(oncomplete);
        }
    }
}
