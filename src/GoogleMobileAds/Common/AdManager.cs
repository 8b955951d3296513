using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  /// <summary>
  /// Platform client that loads custom native template ads and reports either the loaded template
  /// or the load failure.
  /// </summary>
  public interface IAdLoaderClient {
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

    void LoadAd(AdRequest request);
  }

  // Represent a mobile ads SDK client that will be used by IOS and Android version of Google Mobile Ads Client.
  public interface IMobileAdsClient {
    void Initialize(string appId);

    void SetApplicationVolume(float volume);

    void SetApplicationMuted(bool muted);

    void SetiOSAppPauseOnBackground(bool pause);
  }

  public interface ICustomNativeTemplateClient {
    string GetTemplateId();

    byte[] GetImageByteArray(string key);

    List<string> GetAvailableAssetNames();

    string GetText(string key);

    void PerformClick(string assetName);

    void RecordImpression();
  }
}
