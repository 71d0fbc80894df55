/*
 * Shares a message and an image through the platform's own mechanism. OpenShare reads the
 * localized subject and starts one coroutine per platform. On Android the coroutine puts the image
 * stream, text and subject into an Intent and opens a chooser. On iPhone it gathers the image path
 * and texts. ShareForWebGL opens a mailto link instead. The isProcessing flag keeps a second share
 * from starting while a coroutine is running. Share passes false, so that route uses the preset
 * image rather than a screenshot.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    [SerializeField]
    private string screenshotName = "Screenshot.png";
    [SerializeField]
    private string defaultAttachmentName = "IonicWars.png";
    [SerializeField]
    private string url;
    /// <summary>
    /// Set by OpenShare before a coroutine starts and read by the Android and iOS coroutines. The
    /// mail route looks up its own copy.
    /// </summary>
    private string localizedSubjectString;

    /// <summary>
    /// Base delay in seconds; the screenshot branches wait a fifth of it, which is 0.2 s with the
    /// default of 1.
    /// </summary>
    private float waitForSeconds = 1f;
    /// <summary>
    /// Set by each coroutine before its first yield and cleared at its end. The entry points check
    /// it, so requests made during a share are ignored.
    /// </summary>
    private bool isProcessing = false;




    //---------------------------------------------
    // Share
    //---------------------------------------------
    public void Share()
    {
        OpenShare(false);
    }


    private void OpenShare(bool takeScreenshot)
    {
        localizedSubjectString = LanguageManager.GetText("MainMenu", "SharingModal_Title");

        // Editor runs are excluded, so in the editor the call only logs.
        if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
            if (!isProcessing)
            {
                StartCoroutine(ShareScreenshot(takeScreenshot));
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer && !Application.isEditor)
        {
            if (!isProcessing)
            {
                StartCoroutine(CallSocialShareRoutine(takeScreenshot));
            }
        }
        else
        {
            Debug.Log("No sharing set up for this platform.");
        }
    }



    public void ShareForWebGL(bool aTakeScreenshot, string aReceiver, string aMessage)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer && !Application.isEditor)
        {
            if (!isProcessing)
            {
                StartCoroutine(CallSocialShareMail(aTakeScreenshot, aReceiver, aMessage));
            }
        }
        else
        {
            Debug.Log("No sharing set up for this platform.");
        }
    }


    public string getMessage(bool aDefault, bool aWithURL = false)
    {
        // Returns the localized SharingModal_Text entry.
        string lMessage = LanguageManager.GetText("MainMenu", "SharingModal_Text");

        return lMessage;
    }


    //---------------------------------------------
    // Android Sharing
    //---------------------------------------------
    private IEnumerator ShareScreenshot(bool takeScreenshot)
    {
        Debug.Log("inside Android share handling");
        isProcessing = true;

        // path where screenshot could be
        string aScreenShotPath = string.Empty;

        // take screenshot if needed or fall back to preset image
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        string aMessage = string.Empty;

        if (takeScreenshot)
        {
            // Real time is used, so the wait is not affected by Time.timeScale; at 12.0 s since
            // startup it waits until 12.2 s.
            double aWaitInterval = Time.realtimeSinceStartup + waitForSeconds * 0.2;
            yield return new WaitUntil(() => Time.realtimeSinceStartup >= aWaitInterval);

            aScreenShotPath = Application.persistentDataPath + "/" + screenshotName;

            // Deleting first means the File.Exists wait below succeeds only once the new
            // screenshot is written; File.Delete does not throw if the file is absent.
            File.Delete(aScreenShotPath);

            // Given a bare file name, the capture on mobile lands in persistentDataPath, the path
            // built above.
            Application.CaptureScreenshot(screenshotName);

            // Polled each frame with no time limit, so if the file never appears the coroutine
            // stays suspended and isProcessing stays true.
            yield return new WaitUntil(() => File.Exists(aScreenShotPath));

            aMessage = getMessage(false, true);
            yield return null;
        }
        
        else
        {
            // The preset image is copied out of Resources as PNG. If it cannot be loaded, nothing
            // is written and the shared URI points at whatever file is already at that path.
            Texture2D aLoadedImage = Resources.Load("JumpnRush") as Texture2D;
            aScreenShotPath = Application.persistentDataPath + "/JumpnRush.png";
            
            if (aLoadedImage != null)
            {
                File.WriteAllBytes(aScreenShotPath, aLoadedImage.EncodeToPNG());

            }
            
            aMessage = getMessage(true, true);
            yield return null;
        }

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + aScreenShotPath);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        string aSubject = localizedSubjectString;
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), aMessage);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), aSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), aMessage);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser wraps the intent and shows the subject as its title.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, aSubject);

        currentActivity.Call("startActivity", jChooser);

        // Cleared as soon as startActivity returns, not when the user finishes sharing.
        isProcessing = false;
    }
    

    //---------------------------------------------
    // iOS Sharing
    //---------------------------------------------

    [Obsolete("dont use this - it is just an native popup. Use CallSocialShareAdvanced function instead")]
    private void CallSocialShare(string title, string message)
    {
        new ConfigStruct()
        {
            title = title,
            message = message,
        };

        isProcessing = false;
    }

    private static void CallSocialShareAdvanced(string defaultTxt, string subject, string url, string img)
    {
        new SocialSharingStruct()
        {
            text = defaultTxt,
            url = url,
            image = img,
            subject = subject
        };
    }



    private IEnumerator CallSocialShareRoutine(bool takeScreenshot)
    {
        isProcessing = true;

        string aImagePath = null;

        string aMessage;

        if (takeScreenshot)
        {
            aMessage = getMessage(false, true);
            // test waiting in seconds
            
            double aWaitInterval = Time.realtimeSinceStartup + waitForSeconds * 0.2;
            yield return new WaitUntil(() => Time.realtimeSinceStartup >= aWaitInterval);


            // path where screenshot will be saved
            aImagePath = Application.persistentDataPath + "/" + screenshotName;

            // delete possible previous file
            File.Delete(aImagePath);

            // make a new screenshot
            Application.CaptureScreenshot(screenshotName);

            // wait until file has really landed!
            yield return new WaitUntil(() => File.Exists(aImagePath));
            
            yield return null;
        }
        
        else
        {
            // The preset attachment is read from dataPath + "/Raw/", where iOS builds keep their
            // StreamingAssets.
            aImagePath = Application.dataPath + "/Raw/" + defaultAttachmentName;
            
            aMessage = getMessage(true, true);
        }

        string aSubject = localizedSubjectString;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CallSocialShareAdvanced(aMessage, aSubject, url, aImagePath);
        }

        isProcessing = false;
    }


    //---------------------------------------------
    // Helper - Web
    //---------------------------------------------
    private IEnumerator CallSocialShareMail(bool aTakeScreenshot, string aReceiver, string aMessage)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            string aLocalizedSubjectString = LanguageManager.GetText("MainMenu", "SharingModal_Title");

            isProcessing = true;

            string aSender = "share@mailer.example";

            // A null or empty message is replaced by the default sharing text.
            if (string.IsNullOrEmpty(aMessage))
            {
                aMessage = getMessage(true, true);
            }

            // Subject and body are escaped with Uri.EscapeDataString, so spaces, "&" and line
            // breaks do not break the query; the receiver is inserted as given.
            Application.OpenURL("mailto:" + aReceiver + "?subject=" + Uri.EscapeDataString(aLocalizedSubjectString) + "&body=" + Uri.EscapeDataString(aMessage));

            isProcessing = false;
            
            yield return null;



        }


    }



    //---------------------------------------------
    // Sharing data structures
    //---------------------------------------------
    struct ConfigStruct
    {
        public string title;
        public string message;
    }

    struct SocialSharingStruct
    {
        public string text;
        public string url;
        public string image;
        public string subject;
    }
}
