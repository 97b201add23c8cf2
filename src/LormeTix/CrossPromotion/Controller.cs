/*
 * Fetches a JSON list of app entries from a fixed URL, finds the entry whose package name matches
 * the one given to Init, and collects the listed apps that entry promotes. Init starts a coroutine
 * that asks Loader for the list every 30 seconds until at least one promoted app is found. A ready
 * list advances a rotation index saved in PlayerPrefs, raises metadataReady with that index and
 * downloads that app's icon, banner and video. Each finished download is stored on the current
 * entry and raises its matching event. Callers then read the assets through the Get methods, which
 * return null or an empty string before the list is ready.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.CrossPromotion
{
    public class Controller : MonoBehaviour
    {
        /// <summary>
        /// Singleton set by the first instance to wake; any later instance destroys its own
        /// GameObject.
        /// </summary>
        public static Controller instance;

        Loader loader;
        AppData myAppData;

        string getURL = "https://promo.example/appdata.txt";
        string packageName = string.Empty;

        List<AppData> allAppData = new List<AppData>();
        List<AppData> promotionAppData = new List<AppData>();

        /// <summary>
        /// Index into promotionAppData of the app being promoted, kept in PlayerPrefs so the
        /// rotation carries across launches; a saved value can exceed the current list length,
        /// which the poll callback wraps back to 0.
        /// </summary>
        private int ShowingPackage
        {
            get { return PlayerPrefs.GetInt("ShowingPackage", 0); }
            set { PlayerPrefs.SetInt("ShowingPackage", value); }
        }
        
        /// <summary>
        /// Counts ready list loads since ShowingPackage last moved, kept in PlayerPrefs so the
        /// count spans launches.
        /// </summary>
        private int ShowCount
        {
            get { return PlayerPrefs.GetInt("ShowCount", 0); }
            set { PlayerPrefs.SetInt("ShowCount", value); }
        }

        private void Awake()
        {
            if(instance == null)
            {
                instance = this;
                // Keeps the singleton alive across scene loads, so its coroutine and the
                // downloaded data survive a scene change.
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
            bannerReady = new UnityEvent();
            iconReady = new UnityEvent();
            videoReady = new UnityEvent();
            metadataReady = new UnityIntEvent();
        }



        /// <summary>
        /// False until a parsed list contains an entry with this app's own package name.
        /// </summary>
        public bool isActive
        {
            get
            {
                if(myAppData == null)
                {
                    return false;
                }
                return myAppData.active;
            }
        }

        /// <summary>
        /// True only once a list has been parsed and this app promotes at least one listed app;
        /// CurrentAppData and every getter depend on it.
        /// </summary>
        bool isReady
        {
            get
            {
                return allAppData.Count > 0 && promotionAppData.Count > 0;
            }
        }

        /// <summary>
        /// Entry at ShowingPackage, or null before the list is ready; it is looked up again on each
        /// access, so it follows any later change to ShowingPackage.
        /// </summary>
        AppData CurrentAppData
        {
            get
            {
                if (!isReady)
                {
                    return null;
                }
                return promotionAppData[ShowingPackage];
            }
        }

        [HideInInspector]
        public UnityEvent bannerReady;
        [HideInInspector]
        public UnityEvent iconReady;
        [HideInInspector]
        public UnityEvent videoReady;
        [HideInInspector]
        public UnityIntEvent metadataReady;

        /// <summary>
        /// Must be called before any getter can return data; the Loader is looked up with
        /// GetComponent, so it has to be on the same GameObject.
        /// </summary>
        public void Init(string packageName)
        {
            loader = GetComponent<Loader>();
            this.packageName = packageName;
            StartCoroutine(RequestAppData());
        }

        IEnumerator RequestAppData()
        {
            // Each pass fires an asynchronous request and then waits 30 seconds before isReady is
            // checked again; once a callback has made the list ready, the loop ends and polling
            // stops.
            while (!isReady)
            {
                loader.GetText(getURL, (result) =>
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        Debug.Log(result);
                        // Anything that is not a top-level JSON array is ignored, and the next
                        // poll retries.
                        var jsonResult = JSON.Parse(result) as JSONArray;
                        if (jsonResult == null)
                        {
                            return;
                        }
                        foreach (JSONNode item in jsonResult)
                        {
                            var newAppData = new AppData(item);
                            // Entries are appended on every poll that parses, so allAppData also
                            // keeps the entries from earlier polls.
                            allAppData.Add(newAppData);
                            if (newAppData.packageName.Equals(packageName))
                            {
                                myAppData = newAppData;
                            }
                        }

                        foreach(AppData item in allAppData)
                        {
                            // Nothing is promoted unless this app's own entry was found, because
                            // that entry's IsPromote decides which listed apps qualify.
                            if(myAppData != null && myAppData.IsPromote(item.packageName) && !promotionAppData.Contains(item))
                            {
                                promotionAppData.Add(item);
                            }
                        }

                        // A list in which this app promotes no listed game leaves it not ready: nothing
                        // is counted or downloaded, and the next poll tries again.
                        if (!isReady)
                        {
                            return;
                        }

                        // Each ready load counts once, and every third one moves on to the next
                        // promoted app; for example, a saved ShowCount of 2 becomes 3, is reset to
                        // 0, and ShowingPackage goes from 1 to 2.
                        ShowCount += 1;
                        if (ShowCount >= 3)
                        {
                            ShowCount = 0;
                            ShowingPackage += 1;
                        }

                        // Wraps the index, including a saved value left over from a longer list;
                        // with two promoted apps, an index of 2 becomes 0.
                        if(ShowingPackage >= promotionAppData.Count)
                        {
                            ShowingPackage = 0;
                        }

                        // Raised before any download starts, so listeners get the index before any
                        // asset event.
                        metadataReady.Invoke(ShowingPackage);
                        GetAppResources();
                    }
                });
                yield return new WaitForSeconds(30f);
            }
        }

        /// <summary>
        /// Asks Android's package manager, through the Unity player's current activity, for a
        /// launch intent; a null intent or any exception from that call counts as not installed.
        /// </summary>
        bool CheckAppInstallation(string bundleId)
        {
            bool success = false;

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = null;

            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleId);

                if (launchIntent == null)
                {
                    success = false;
                }
                else
                {
                    success = true;

                }
            }
            catch (System.Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Starts up to three independent downloads for the current app and skips any asset already
        /// held. Each callback stores its result on CurrentAppData as it is when the download
        /// completes, then raises its own event. A request that fails never calls back, so its
        /// event is not raised.
        /// </summary>
        void GetAppResources()
        {
            float startIcon = 0f;
            float startBanner = 0f;
            float startVideo = 0f;

            if (!CurrentAppData.IconLoaded)
            {
                Debug.Log("Downloading Icon " + CurrentAppData.packageName);
                startIcon = Time.time;
                loader.GetImage(CurrentAppData.iconURL,
                (result) =>
                {
                    CurrentAppData.appIcon = result;
                    Debug.Log("Done load Icon:" + CurrentAppData.packageName + " in: " + (Time.time - startIcon) + " seconds");
                    iconReady.Invoke();
                });
            }
            if (!CurrentAppData.BannerLoaded)
            {
                Debug.Log("Downloading Banner " + CurrentAppData.packageName);
                startBanner = Time.time;
                loader.GetImage(CurrentAppData.bannerURL,
                (result) =>
                {
                    CurrentAppData.appBanner = result;
                    Debug.Log("Done load Banner " + CurrentAppData.packageName + " in: " + (Time.time - startBanner) + " seconds");
                    bannerReady.Invoke();
                });
            }
            if (!CurrentAppData.VideoExist)
            {
                Debug.Log("Downloading Video " + CurrentAppData.packageName);
                startVideo = Time.time;
                // The video callback receives a local file path, because Loader saves the file
                // under persistentDataPath, rather than a texture.
                loader.GetVideo(CurrentAppData.videoURL,
               (result) =>
               {
                   CurrentAppData.appVideo = result;
                   Debug.Log("Done load Video " + CurrentAppData.packageName + " in: " + (Time.time - startVideo) + " seconds");
                   videoReady.Invoke();
               });
            }
        }

        public Texture2D GetIcon()
        {
            if (CurrentAppData != null && CurrentAppData.IconLoaded)
            {
                return CurrentAppData.appIcon;
            }
            return null;
        }

        public Texture2D GetBanner()
        {
            if (CurrentAppData != null && CurrentAppData.BannerLoaded)
            {
                return CurrentAppData.appBanner;
            }
            return null;
        }

        /// <summary>
        /// Returns whatever path the current entry holds; before the list is ready, an empty
        /// string.
        /// </summary>
        public string GetVideo()
        {
            if (CurrentAppData != null)
            {
                return CurrentAppData.appVideo;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the current entry's androidLink, or an empty string before the list is ready.
        /// </summary>
        public string GetStoreURL()
        {
            if (CurrentAppData != null)
            {
                return CurrentAppData.androidLink;
            }

            return string.Empty;
        }
    }
}

/// <summary>
/// UnityEvent&lt;T0&gt; is abstract, so this concrete subclass is what lets metadataReady be
/// created with new.
/// </summary>
public class UnityIntEvent : UnityEvent<int> { }
