/*
 * Keeps share images keyed by placement ("predefined", "gameover", "gameplay") in memory and as
 * PNG files, and opens the platform share panel with one of them. Once the plugin manager is
 * ready, it downloads one random predefined image from a remote list. On an early game over
 * outside multiplayer, it captures the gameplay camera, saves the capture, and then renders layout
 * version 2 to produce the game-over image. GetScreenshotCamera leaves each capture in the shared
 * capturedTexture2d field, so every caller reads that field right after the capture completes.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;


public class ShareManager : MonoBehaviour
{
   private static ShareManager instance;

    private Texture2D currentPredefinedImage;
    /// <summary>
    /// Written by every GetScreenshotCamera call and read by its caller afterwards. Each capture
    /// makes a new texture, so textures already stored in images are not changed.
    /// </summary>
    private Texture2D capturedTexture2d;

    /// <summary>
    /// Rebuilt from the remote parameter on each download attempt, and empty when the parameter is
    /// empty.
    /// </summary>
    private static string[] shareImageUrls;

    public List<ShareLayout> shareLayouts ;

    /// <summary>
    /// A fixed PNG path for each placement key, under the persistent data folder.
    /// </summary>
    private  Dictionary<string , string> screenshotPath ;

    /// <summary>
    /// In-memory textures by placement key. A key exists only once its image has been captured or
    /// downloaded, and Share and HandleEarlyGameOver both test for the key.
    /// </summary>
    private Dictionary<string, Texture2D> images;

    /// <summary>
    /// Returns the cached instance, or else the first ShareManager in the scene, or else a new
    /// object named "Share Manager" with this component added.
    /// </summary>
    public static  ShareManager Instance
    {
        get {
            if(instance == null)
            {
                instance =  FindObjectOfType<ShareManager>();

                if(instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "Share Manager";

                    instance = go.AddComponent<ShareManager>();
                }
            }
            return instance;
        }
    }

    public Texture2D CapturedGameplayTexture2d
    {
        // Reads with the indexer, so it must be called only after a gameplay capture is stored;
        // otherwise it throws KeyNotFoundException.
        get { return images["gameplay"];}
    }

    public Texture2D CapturedGameoverTexture2d
    {
        get
        {
            Texture2D texture;
            // TryGetValue leaves texture null when no game-over image exists yet, so callers such
            // as ShareImage can test for null.
            images.TryGetValue("gameover", out texture);
            return texture;
        }
    }

    void OnDestroy()
    {
        // Removes this instance's handlers from the static events so they stop calling into a
        // destroyed object.
        PluginManager.PluginManagerIsReadyEvent -= PluginManagerIsReady;
        GUtility.OnEarlyGameOver -= HandleEarlyGameOver;
    }
    
    void Awake() 
    {
        screenshotPath = new Dictionary<string,string>(){
            {"predefined",Application.persistentDataPath + "/share_predefined_image.png"},
            {"gameover",Application.persistentDataPath + "/share_gameover_image.png"},
            {"gameplay",Application.persistentDataPath + "/share_gameplay.png"}
        };
         
        images = new Dictionary<string, Texture2D>();

        // Handles a plugin manager that was already ready before this Awake. A later ready event
        // starts the coroutine again, and it then skips the download if a predefined image is
        // already stored.
        if(PluginManager.IsPluginManagerReady)
        {
            PluginManagerIsReady();
        }

	    PluginManager.PluginManagerIsReadyEvent += PluginManagerIsReady;

	    GUtility.OnEarlyGameOver += HandleEarlyGameOver;
    }

    void HandleEarlyGameOver()
	    { 
		    // A gameplay capture is taken on the first early game over, and again on any later one
		    // that sets a highscore; multiplayer games never capture.
		    bool hasGameplayScreenShot = images.ContainsKey("gameplay");

            if(Singleton<GUtility>.Me.gameMode != GameModes.Multiplayer)
            {
		      
                 if(HighscoreHandler.IsHighscore() || !hasGameplayScreenShot)
                 {
                    TakeScreenshotGameplay();
                 }
            }
	    }


    void PluginManagerIsReady()
    {
        // Version 0 only fetches the predefined image and renders no layout.
        StartCoroutine(CreateShareContentCoroutine(0));
    }


    IEnumerator DownloadPreviewTexture()
    {
        yield return new WaitForEndOfFrame();

        if(!string.IsNullOrEmpty(PluginManager.GetRemoteParameter("GAME_SHARE_IMAGES_LINKS")))
        {
            // The parameter holds several image URLs separated by ';', and one of them is chosen
            // at random below.
            shareImageUrls = PluginManager.GetRemoteParameter("GAME_SHARE_IMAGES_LINKS").Split(';');
        }
        else
        {
            shareImageUrls = new string[0];
        }

        if(shareImageUrls.Length > 0 && currentPredefinedImage == null)
        {    
            byte[] shareScreenshotBytes = null;

            // Range with int arguments excludes the upper bound, so the index runs from 0 to
            // Length-1; for three URLs it is 0, 1 or 2.
            int idImages = UnityEngine.Random.Range(0,shareImageUrls.Length);
                   
            WWW www = new WWW(shareImageUrls[idImages]);

            yield return www;

            // On a download error the texture stays null, and the coroutine ends below without
            // storing or saving anything.
            if(string.IsNullOrEmpty(www.error))
            {
                currentPredefinedImage = www.texture;
            }
            
            www.Dispose();
            www = null;

            if(currentPredefinedImage == null)
            {
                yield break;
            }

            images["predefined"] =  currentPredefinedImage;

            shareScreenshotBytes = currentPredefinedImage.EncodeToPNG();
                    
            if(shareScreenshotBytes != null)
            {
                File.WriteAllBytes(screenshotPath["predefined"], shareScreenshotBytes);
                // Waits until the written file exists and its size stops changing between frames.
                yield return StartCoroutine(NETFX_Coroutine(screenshotPath["predefined"]));
            }
        }
    }

    /// <summary>
    /// Does nothing for a placement that has no stored image, such as "gameover" before any
    /// game-over capture.
    /// </summary>
    public void Share(string  placement)
    {
        if(images.ContainsKey(placement))
        {
            OpenSharePopup(placement);
        }
    }

    IEnumerator CreateShareContentCoroutine(int layoutVersion)
    {
        // Version 0 downloads the predefined image only if none is stored; any other version
        // renders the matching layout into the game-over image.
        if(layoutVersion ==0)
        {
            if(!images.ContainsKey("predefined"))
            {
                yield return StartCoroutine(DownloadPreviewTexture());
            }         
        }
        else
        {
            yield return StartCoroutine(CreateTexture2dCoroutine(layoutVersion));   
        }
    }


    IEnumerator CreateTexture2dCoroutine(int layoutVersion = 0)
    {
        // Uses the first layout whose layoutVersion equals the request. Version 1 is filled from
        // the last recorded score, and version 2 from the current score with the default white
        // background.
        ShareLayout shareLayout = shareLayouts.Find(delegate(ShareLayout x) { return x.layoutVersion == layoutVersion; });

        switch(layoutVersion)
        {
            case 1:
                shareLayout.OnWillShare(HighscoreHandler.GetLastScore().score.ToString() , HighscoreHandler.GetLastScore().modeName , HighscoreHandler.GetLastScore().isHighscore,Color.white);
                break;
            case 2:
                shareLayout.OnWillShare(Singleton<GUtility>.Me.GetCurrentScore.ToString());
                break;
        }

        // The old game-over file is deleted, and the coroutine waits frame by frame until it is
        // gone, so the existence check in NETFX_Coroutine can only pass for the newly written
        // file.
        if(File.Exists(screenshotPath["gameover"]))
        {
            File.Delete(screenshotPath["gameover"]);

            do
            {
                yield return new WaitForEndOfFrame();
            } 
            while(File.Exists(screenshotPath["gameover"]));
        }

        byte[] shareScreenshotBytes = null;

        yield return new WaitForEndOfFrame ();

        yield return StartCoroutine(GetScreenshotCamera (shareLayout.camera, shareLayout.width, shareLayout.height));

        // The layout is hidden only after its camera has rendered into the capture.
        shareLayout.OnWillHide();

        shareScreenshotBytes = capturedTexture2d.EncodeToPNG();

        // The stored texture is the same object that is encoded, and a later capture creates a
        // fresh texture instead of overwriting this one.
        images["gameover"] = capturedTexture2d;

        if (shareScreenshotBytes != null)
        {
            File.WriteAllBytes(screenshotPath["gameover"], shareScreenshotBytes);
            yield return StartCoroutine(NETFX_Coroutine(screenshotPath["gameover"]));
        }
    }

    public void TakeScreenshotGameplay()
    {
        StartCoroutine(TakeScreenShotGameplayCoroutine());
    }

    IEnumerator TakeScreenShotGameplayCoroutine()
    {
        // Captures the current gameplay camera at a fixed 512x768, saves the result, and then
        // renders layout version 2.
        Camera camera = Singleton<GUtility>.Me.GetCurrentGPCamera;

        yield return StartCoroutine(GetScreenshotCamera (camera, 512, 768));

        // Stored before encoding so that CapturedGameplayTexture2d is available to the layout
        // rendered afterwards.
        images["gameplay"] = capturedTexture2d;

        yield return new WaitForEndOfFrame();

        byte[] shareScreenshotBytes = capturedTexture2d.EncodeToPNG();
      
        if (shareScreenshotBytes != null)
        {
                File.WriteAllBytes(screenshotPath["gameplay"], shareScreenshotBytes);
                yield return StartCoroutine(NETFX_Coroutine(screenshotPath["gameplay"]));
        }

        // The version 2 layout is rendered only after the gameplay PNG has finished writing.
        yield return CreateShareContentCoroutine (2);
    }

    /// <summary>
    /// Renders the camera once into a temporary render texture of width x height with a 24-bit
    /// depth buffer. The pixels are then copied into a new Texture2D, which is left in
    /// capturedTexture2d. Finally the camera target and the active render texture are restored and
    /// the temporary texture is destroyed, all before the single yield.
    /// </summary>
    public IEnumerator GetScreenshotCamera (Camera camera, int width, int height)
    {
        Camera cam = camera;
        RenderTexture rt = new RenderTexture (width, height, 24, RenderTextureFormat.ARGB32);
        rt.filterMode = FilterMode.Bilinear;
        cam.targetTexture = rt;

        capturedTexture2d = new Texture2D (width, height, TextureFormat.ARGB32, false);
        capturedTexture2d.filterMode = FilterMode.Bilinear;

        cam.Render ();

        RenderTexture.active = rt;

        // ReadPixels copies from the active render texture, which is why rt is made active first;
        // Apply then uploads the changed pixels.
        capturedTexture2d.ReadPixels (new Rect (0, 0, width, height), 0, 0);
        capturedTexture2d.Apply ();

        // Both targets are reset before rt is destroyed, so neither the camera nor the active
        // target is left pointing at the destroyed texture.
        cam.targetTexture = null;

        RenderTexture.active = null;

        Destroy(rt);

        yield return null;
    }

    /// <summary>
    /// Waits until the file exists, then reads its length once per frame and finishes when two
    /// readings in a row are equal. For example, lengths 0, 4096, 4096 end the wait on the third
    /// check.
    /// </summary>
    IEnumerator NETFX_Coroutine(string pathToImage)
    {       
        do
        {
            yield return new WaitForEndOfFrame();
        } 
        while (!File.Exists(pathToImage));

        // Starts at -1, which no file length equals, so at least two readings are always taken.
        long size = -1;

        bool fileIsSaved = false;

        while(!fileIsSaved)
        {
            FileInfo fileInfo = new FileInfo(pathToImage);

            if(fileInfo.Exists)
            {
                if(size == fileInfo.Length)
                {
                    fileIsSaved = true;
                }

                size = fileInfo.Length;
            }

            yield return new WaitForEndOfFrame();
        }
    }


    private void OpenSharePopup(string placement)
    {
        if(!images.ContainsKey(placement))
        {
            return;
        }

        Texture2D sharingTexture = images[placement];

        string sharingTitle =  string.Empty;
        string sharingText = string.Empty;

        // Only the game-over placement uses the current score. Other placements use 0, which
        // selects the menu text and the predefined image below.
        int score = placement =="gameover" ?   Singleton<GUtility>.Me.GetCurrentScore : 0;
        string[]  shareItems = new string[1];

        sharingTitle = Core.Locale.GetString("sharetittle");

        if(score > 0)
        {
            sharingText =  Core.Locale.GetString("ShareGameText");
        }
        else
        {
           sharingText = Core.Locale.GetString("ShareMenuText");
        }

        // A remote store link takes precedence, and the app link from the plugin manager is used
        // when the remote one is empty.
        string linkToStore = PluginManager.GetRemoteParameter("GAME_LINK_TO_STORE");

        if(string.IsNullOrEmpty(linkToStore))
                linkToStore =  PluginManager.GetAppLink();

        // Placeholders in the localized text are replaced, so with a score of 120 "$SCORE" becomes
        // "120".
        sharingText = sharingText.Replace("$SCORE" , score.ToString());
        sharingText = sharingText.Replace("$LINK" , linkToStore);
        sharingText = sharingText.Replace("$GAME" , Application.productName);

        shareItems[0] = sharingText;

        // With a positive score the placement's own texture is shared. Otherwise the predefined
        // image is shared, or the text alone when no image was downloaded.
        if(score > 0)
        {
            PluginManager.OpenSharePanel(shareItems[0], sharingTexture, sharingTitle);
        }
        else
        {
            if(currentPredefinedImage!=null)
            {
                 PluginManager.OpenSharePanel(shareItems[0], currentPredefinedImage, sharingTitle); 
            } 
            else
            {
                PluginManager.OpenSharePanel(new string[] {shareItems[0]}, sharingTitle); 
            }                    
        }

        Log.Info("[ShareManager] shareItems: " + (shareItems.Length > 0 ? shareItems[0] : string.Empty) 
        + " " + 
        (shareItems.Length > 1 ? shareItems[1] : string.Empty)  
        + ", current share title" + sharingTitle);
    }
}
