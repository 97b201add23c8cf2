using UnityEngine;

/// <summary>
/// Remembers across scene loads whether the promotion video was shown. Only the first one lives.
/// </summary>
public class ControlVideo : MonoBehaviour
{
    public static ControlVideo controlVideo;
    public bool isStart;

    void Awake()
    {
        if (controlVideo == null)
        {
            controlVideo = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
