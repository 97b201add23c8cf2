using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace LormeTix.CrossPromotion
{
    /// <summary>
    /// One entry of the app list: its package, whether it is active, the packages it promotes and
    /// the addresses of its icon, banner, video and store page, with what has been downloaded.
    /// </summary>
    public class AppData
    {
        public string packageName;
        public bool active;
        public string iconURL;
        public string bannerURL;
        public string videoURL;
        public string androidLink;
        public Texture2D appIcon;
        public Texture2D appBanner;
        public string appVideo;
        List<string> promote = new List<string>();

        public AppData(JSONNode node)
        {
            packageName = node["packageName"].Value;
            active = node["active"].AsBool;
            iconURL = node["iconURL"].Value;
            bannerURL = node["bannerURL"].Value;
            videoURL = node["videoURL"].Value;
            androidLink = node["androidLink"].Value;
            foreach (JSONNode item in node["promote"].AsArray)
            {
                promote.Add(item.Value);
            }
        }

        public bool IsPromote(string package)
        {
            return promote.Contains(package);
        }

        public bool IconLoaded { get { return appIcon != null; } }
        public bool BannerLoaded { get { return appBanner != null; } }
        public bool VideoExist { get { return !string.IsNullOrEmpty(appVideo) && System.IO.File.Exists(appVideo); } }
    }
}
