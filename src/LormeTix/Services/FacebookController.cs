using Facebook.Unity;
using UnityEngine;

namespace LormeTix.Services
{
    public class FacebookController : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            // The SDK is initialised only once. Later starts just log an app activation.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(OnInitComplete, OnHideUnity, null);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }
        }

        void OnInitComplete()
        {
            Debug.Log("OnInitComplete");
        }

        /// <summary>
        /// Called when the SDK hides or shows the game. Here it only logs.
        /// </summary>
        void OnHideUnity(bool isGameShown)
        {
            Debug.Log("OnHideUnity");
        }

    }
}
