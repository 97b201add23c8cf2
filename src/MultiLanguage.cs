using UnityEngine;
using SimpleJSON;

/// <summary>
/// Holds the parsed language file (Resources/Language) that MissionManager builds its texts from.
/// </summary>
public class MultiLanguage : MonoBehaviour
{
    public static MultiLanguage multiLanguage;
    public JSONNode usinglanguage;

    void Awake()
    {
        multiLanguage = this;
        TextAsset textAsset = (TextAsset)Resources.Load("Language", typeof(TextAsset));
        usinglanguage = JSON.Parse(textAsset.text);
    }
}
