using LormeTix.Services;
using UnityEngine;

namespace LormeTix
{
    /// <summary>
    /// Entry point to the ads and store services. Only the first instance is kept across scene loads.
    /// </summary>
    public class LormeTixServices : MonoBehaviour
    {
        public static LormeTixServices instance;
        public AdsController ads;
        public IAPController iap;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
