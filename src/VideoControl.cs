/*
 * Shows the cross-promotion for this app. Start counts launches in PlayerPrefs, wires its icon,
 * banner, video and metadata handlers to the Controller singleton, and calls Init with this app's
 * package name. Each handler reads the matching asset from the controller when that download
 * finishes and puts it on screen. ShowVideo sets ControlVideo.controlVideo.isStart, so any later
 * Start finds it set and only hides the video panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
public class VideoControl : MonoBehaviour {
    public UI2DSprite sprIcon;

    public UI2DSprite sprBanner;

    public VideoPlayer videoPlayer; 
    public GameObject PanelVideo;


    /// <summary>
    /// Static reference set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static VideoControl videocontrol;
   public  int VideoCount;
   public int CurrentVideo;
    void Awake()
    {
        if (videocontrol == null) videocontrol = this;
        VideoCount = PlayerPrefs.GetInt("videoCount");
       
    }

    void Start() {
        if (ControlVideo.controlVideo.isStart == false)
        {
            // Example: with a saved videoCount of 2 and IDDangMo of 3, VideoCount becomes 3 and
            // wraps to 0, and CurrentVideo becomes 4 and wraps to 0. IDDangMo is saved only when
            // the counter wraps, and videoCount is saved every time.
            VideoCount++;
            CurrentVideo = PlayerPrefs.GetInt("IDDangMo");
            if (VideoCount > 2)
            {
                VideoCount = 0;
                CurrentVideo++;
                if (CurrentVideo > 3)
                {
                    CurrentVideo = 0;


                }
                PlayerPrefs.SetInt("IDDangMo", CurrentVideo);
            }
            PlayerPrefs.SetInt("videoCount", VideoCount);

            
            
                // The listeners are added before Init, so they are in place when the controller's
                // download callbacks fire.
                LormeTix.CrossPromotion.Controller.instance.bannerReady.AddListener(ShowBanner);
                LormeTix.CrossPromotion.Controller.instance.metadataReady.AddListener(MetadataReady);
                LormeTix.CrossPromotion.Controller.instance.videoReady.AddListener(ShowVideo);
                LormeTix.CrossPromotion.Controller.instance.iconReady.AddListener(ShowIcon);
                LormeTix.CrossPromotion.Controller.instance.Init("com.lormetix.shadowfightbattle");
            
        }
        else PanelVideo.SetActive(false);
        

    }

    void MetadataReady(int result)
    {

        

    
        // The controller's index is not used: this class's own counter is saved.
        PlayerPrefs.SetInt("IDDangMo", CurrentVideo);
    }

    void ShowIcon()
    {
        Debug.Log("show Icon");
        var tex = LormeTix.CrossPromotion.Controller.instance.GetIcon();
        if (tex == null)
        {
            Debug.Log("No Icon");
            return;
        }
        // The sprite covers the whole texture, with its pivot at the centre.
        sprIcon.sprite2D = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    void ShowBanner()
    {
        Debug.Log("Show Banner");
        var tex = LormeTix.CrossPromotion.Controller.instance.GetBanner();
        if (tex == null)
        {
            Debug.Log("No Banner");
            return;
        }
        sprBanner.sprite2D = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        sprBanner.MakePixelPerfect();
        
    }



    void ShowVideo()
    {
        // The flag is set and the panel shown before the path check, so the panel appears even
        // when there is no video path.
        ControlVideo.controlVideo.isStart = true;
        PanelVideo.SetActive(true);
        Debug.Log("Show Video");
        var url = LormeTix.CrossPromotion.Controller.instance.GetVideo();
        if (string.IsNullOrEmpty(url))
        {
            Debug.Log("No Video");
            return;
        }
        videoPlayer.url = LormeTix.CrossPromotion.Controller.instance.GetVideo();
        videoPlayer.Play();
        
    }
    public void clickCrossPromotionGame()
    {
        // Before the controller's list is ready, this receives an empty string.
        string URL = LormeTix.CrossPromotion.Controller.instance.GetStoreURL();
        Application.OpenURL(URL);
    }
    public void HideVideo()
    {
        // Disables the player's own GameObject as well as the panel; ShowVideo reactivates only
        // the panel.
        videoPlayer.gameObject.SetActive(false);
        Debug.Log("Hide Video");
        PanelVideo.SetActive(false);
    }
}
