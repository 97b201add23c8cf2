using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LormeTix.CrossPromotion
{
	public class Loader : MonoBehaviour
	{

		/// <summary>
		/// The callback receives the response body text and runs only once the request has
		/// completed without an error.
		/// </summary>
		public void GetText(string url, System.Action<string> callback)
		{
			StartCoroutine(loadFileFromURL(url, (result) =>
			{
				if (callback != null)
				{
					callback(result.text);
				}
			}));
		}

		public void GetImage(string url, System.Action<Texture2D> callback)
		{
			// A 1x1 placeholder. LoadImageIntoTexture resizes it to the downloaded image.
			Texture2D iconHolder = new Texture2D(1, 1);
			StartCoroutine(loadFileFromURL(url, (result) =>
			{
				result.LoadImageIntoTexture(iconHolder);
				if (callback != null)
				{
					callback(iconHolder);
				}
			}));
		}

		public void GetVideo(string url, System.Action<string> callback)
		{
			// The cache file is named after the last URL segment, so two URLs ending in the same
			// name share one file.
			var videopackage = url.Split('/');
			var videoname = videopackage[videopackage.Length - 1];
			var localURL = Application.persistentDataPath + "/" + videoname;
			
			// A cached file is handed back at once and is never downloaded again.
			if (System.IO.File.Exists(localURL))
			{
				if(callback != null)
				{
					callback(localURL);
				}
			}
			else
			{
				StartCoroutine(loadFileFromURL(url, (result) =>
				{
					System.IO.File.WriteAllBytes(localURL, result.bytes);
					if (callback != null)
					{
						callback(localURL);
					}
				}));
			}
		}

		IEnumerator loadFileFromURL(string url, System.Action<WWW> callback)
		{
			// For a null or empty URL or a failed request the callback never runs, so callers get no
			// notification and nothing is cached.
			if (string.IsNullOrEmpty(url))
			{
				yield break;
			}
			using (var www = new WWW(url))
			{
				Debug.Log("Loading: " + url);
				yield return www;
				if (www.isDone && www != null && string.IsNullOrEmpty(www.error))
				{
					callback(www);
				}
			}
		}
	}
}
