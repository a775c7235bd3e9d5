/*
 * Contract for ad control: setup, separately toggled header and footer banners, and interstitials.
 */
using UnityEngine;

public interface IAdManagerEvent {
    void Init();
    void InitHeader();
    void InitFooter();
    void ShowHeaderAd();
    void HideHeaderAd();
    void ShowFooterAd();
    void HideFooterAd();
    void ShowInterstitial();
    void HideInterstitial();
}
