// Plain stand-ins for the Google Mobile Ads ad classes that the game calls. There is no ad network
// here: each call logs one line with Debug.Log naming the ad unit and what happened.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> TestDevices { get; } = new List<string>();
        public List<string> Keywords { get; } = new List<string>();
        public Gender Gender { get; private set; }

        public override string ToString()
        {
            return "keywords " + string.Join(", ", Keywords);
        }

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                request.Keywords.Add(keyword);
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                request.Gender = gender;
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdPosition position;

        /// <summary>
        /// This stub ignores the ad size; the Google Mobile Ads SDK sizes the banner by it.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Banner " + adUnitId + " loaded with " + request);
        }

        public void Show()
        {
            Debug.Log("Banner " + adUnitId + " shown at " + position);
        }

        public void Hide()
        {
            Debug.Log("Banner " + adUnitId + " hidden");
        }

        public void Destroy()
        {
            Debug.Log("Banner " + adUnitId + " destroyed");
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Interstitial " + adUnitId + " loaded with " + request);
        }

        /// <summary>
        /// Here an ad counts as loaded as soon as LoadAd is called. In the SDK, loading is
        /// asynchronous, so IsLoaded stays false until the ad arrives.
        /// </summary>
        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Debug.Log("Interstitial " + adUnitId + " shown");
        }

        public void Destroy()
        {
            Debug.Log("Interstitial " + adUnitId + " destroyed");
        }
    }
}
