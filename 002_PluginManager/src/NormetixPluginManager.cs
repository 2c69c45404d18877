/*
 * Drives an ad test screen where toggles pick an ad network and buttons send requests to it. Awake
 * hooks every Button and Toggle under this object, including inactive ones, to OnClick and
 * OnValueChange. Turning a toggle on creates that network's IAdBase object the first time and
 * makes it selectedObj. OnClick then calls the matching method on selectedObj, chosen by the
 * button's name. The ShowVideo, ShowBanner and ShowInterstitial methods bypass the selection and
 * go through AdManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using PluginManager;
using PluginManager.Common;
using PluginManager.Ads;
using Security;
using PluginManager.Settings;

public class NormetixPluginManager : MonoBehaviour {

    /// <summary>
    /// Lower-case names of every network toggle ever turned on, each listed once.
    /// </summary>
    private List<string> initializedNetworks;

    private Button[] buttons;

    private string selectedNetwork;
    private IAdBase selectedObj;
    NormetixAddappter addappter;
    NormetixVungle vungle;
    NormetixMobvista mobvista;
    NormetixPokkt pokkt;
    NormetixStartApp startapp;
    NormetixInmobi inmobi;
    NormetixMobfox mobfox;
    NormetixZedo zedo;
    NormetixIronSource ironsource;
    NormetixFbAds fbbase;


    void Awake() {
        buttons = GetComponentsInChildren<Button>(true);
        foreach (Button item in buttons) {
            // Each lambda captures its own copy, so a click reports the button it came from.
            Button it = item;
            item.onClick.AddListener(() =>
            {
                OnClick(it);
            });
        }

        Toggle[] toggles = GetComponentsInChildren<Toggle>(true);
        foreach (Toggle item in toggles) {
            Toggle it = item;
            item.onValueChanged.AddListener((bool val) =>
            {
                OnValueChange(it, val);
            });
        }

        initializedNetworks = new List<string>();
    }

    public void OnClick(Button button) {
        // Clicks do nothing until a toggle has chosen a network; button names outside the cases
        // below are ignored.
        if (selectedObj != null) {
            switch (button.name) {
                case "RequestBanner":
                    selectedObj.RequestBanner();
                    break;
                case "ShowBanner":
                    selectedObj.ShowBanner();
                    break;
                case "HideBanner":
                    selectedObj.HideBanner();
                    break;
                case "RequestInterstitial":
                    selectedObj.RequestInterstitial();
                    break;
                case "ShowInterstitial":
                    // Show buttons check availability first and only log when nothing is loaded;
                    // banner buttons call through without a check.
                    if (selectedObj.IsInterstitialAvailable) {
                        selectedObj.ShowInterstitial();
                    }
                    else {
                        Debug.Log("Intestitial not available " + selectedObj);
                    }
                    break;
                case "RequestVideo":
                    selectedObj.RequestVideoAd();
                    break;
                case "ShowVideo":
                    if (selectedObj.IsVideoAvailable) {
                        selectedObj.ShowVideoAd();
                    }
                    else {
                        Debug.Log("video not available " + selectedObj);
                    }
                    break;
            }
        }
    }

    public void OnValueChange(Toggle t, bool val) {
        // Lower-casing lets a toggle named, for example, IronSource match the case ironsource.
        string name = t.name.ToLower();
        // Only switching a toggle on acts; switching one off keeps the current selection.
        if (val) {
            if (initializedNetworks.IndexOf(name) == -1) {
                initializedNetworks.Add(name);
            }
            selectedNetwork = name;
            // Each network object is made once and reused on later selections. A name with no case
            // here is still recorded in initializedNetworks and selectedNetwork, but selectedObj
            // keeps the previous network.
            switch (selectedNetwork) {
                case "addappter":
                    if (addappter == null) {
                        // Addappter is a component, so it needs its own game object; GetComponent
                        // returns the component just added.
                        GameObject go = new GameObject("PrivadorAddappter");
                        go.AddComponent<NormetixAddappter>();
                        addappter = go.GetComponent<NormetixAddappter>();
                    }
                    selectedObj = addappter;
                    break;
                case "vungle":
                    if (vungle == null) {
                        // Plain classes such as NormetixVungle are constructed directly with new.
                        vungle = new NormetixVungle();
                    }
                    selectedObj = vungle;
                    break;
                case "mobvista":
                    if (mobvista == null) {
                        mobvista = new NormetixMobvista();
                    }
                    selectedObj = mobvista;
                    break;
                case "inmobi":
                    if (inmobi == null) {
                        inmobi = new NormetixInmobi();
                    }
                    selectedObj = inmobi;
                    break;
                case "pokkt":
                    if (pokkt == null) {
                        pokkt = new NormetixPokkt();
                    }
                    selectedObj = pokkt;
                    break;
                case "startapp":
                    if (startapp == null) {
                        // StartApp uses its shared instance rather than a new object.
                        startapp = NormetixStartApp.instance;
                    }
                    selectedObj = startapp;
                    break;
                case "mobfox":
                    if (mobfox == null) {
                        mobfox = new NormetixMobfox();
                    }
                    selectedObj = mobfox;
                    break;
                case "ironsource":
                    if (ironsource == null) {
                        Debug.Log("Ironsource creating gameObject");
                        GameObject ironSourceObject = new GameObject("NormetixIronSource");
                        // IronSourceEvents is added first, so it is already on the object when
                        // NormetixIronSource is added.
                        ironSourceObject.AddComponent<IronSourceEvents>();
                        ironSourceObject.AddComponent<NormetixIronSource>();
                        Debug.Log("normetixPluginManager -- Ironsource -- After addComponent");
                        ironsource = ironSourceObject.GetComponent<NormetixIronSource>();

                        Debug.Log("normetixPluginManager -- Ironsource --");
                    }
                    selectedObj = ironsource;
                    break;
                case "facebookads":
                    if (fbbase == null) {
                        // MonoBehaviour networks are created through AddComponent on a fresh game
                        // object, since Unity components are not made with new.
                        GameObject facebookObject = new GameObject("FacebookAds");
                        fbbase = facebookObject.AddComponent<NormetixFbAds>();
                    }
                    selectedObj = fbbase;
                    break;
                case "zedo":
                    if (zedo == null) {
                        GameObject zedoObject = new GameObject("Zedo");
                        zedo = zedoObject.AddComponent<NormetixZedo>();
                    }
                    selectedObj = zedo;
                    break;
            }
        }
    }
    public void ShowVideo() {
        // Calls AdManager rather than the network chosen on this screen.
        AdManager.Instance.ShowVideoAd();
    }
    public void ShowBanner() {
        AdManager.Instance.ShowBanner();
    }
    public void ShowInterstitial() {
        AdManager.Instance.ShowInterstitial();
    }
}
