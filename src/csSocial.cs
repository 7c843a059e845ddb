using UnityEngine;
using System.Collections;
using SA.Common.Models;
using SA.Common.Pattern;

/// <summary> 
/// This component is responsible for native sharing actions 
/// It has 3 methods to share: 
/// - native share - this include sharing to: Facebook, Twitter, or any app you like 
///	- Instagram share - will share picture directly to Instagram app 
///	- Twitter post - will post image to twitter wall 
/// </summary>
public class csSocial : MonoBehaviour
{

    /// <summary>
    /// Shares the score with inst.
    /// </summary>
    public void ShareScoreWithInsta()
    {
        // The int picks the target in PostScreenshot: 0 native share, 1 Twitter, 2 Instagram. The
        // coroutine is started by name, so renaming it breaks all three calls.
        StartCoroutine("PostScreenshot", 2);
    }

    /// <summary>
    /// Shares the score with twitter.
    /// </summary>
    public void ShareScoreWithTwitter()
    {

        // When not authenticated, this only starts login, and the user has to tap again to post.
        if (AndroidTwitterManager.Instance.IsAuthed)
        {
            StartCoroutine("PostScreenshot", 1);
        }
        else
        {
            AndroidTwitterManager.Instance.AuthenticateUser();
        }
    }

    /// <summary>
    /// Shares the score with native.
    /// </summary>
    public void ShareScoreWithNative()
    {
        StartCoroutine("PostScreenshot", 0);
    }

    /// <summary>
    /// Posts the screenshot.
    /// </summary>
    /// <returns>The screenshot.</returns>
    /// <param name="target">The share target: 0 native share, 1 Twitter, 2 Instagram.</param>
    IEnumerator PostScreenshot(int target)
    {
        // ReadPixels must run after rendering finishes, or it captures an incomplete frame.
        yield return new WaitForEndOfFrame();
        
        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        switch (target)
        {
		case 0:
            AndroidSocialGate.StartShareIntent(GetTitleText(), GetShareText(), tex);
            break;
		case 1:
            AndroidTwitterManager.Instance.Post(GetShareText(), tex);
            break;
		case 2:
            AndroidInstagramManager.Instance.Share(tex, GetShareText());
            break;
        }

        Destroy(tex);
    }

    string GetTitleText()
    {
        // Any language other than EN gets the Korean title. GetShareText follows the same rule.
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ?
        "Tap Knight and The Dark Castle" : "용사는 돌파중";
    }

    string GetShareText()
    {
        string value = string.Empty;

        // distance is the stored best record, while meter is the current run's position.
        int distance = csData.Inst.GetInt(csWords.DISTANCE);
        int meter = csMove.Inst.MoveX;

        value = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ?
        meter + " on #tapknightandthedarkcastle My Best is " + distance :
        "#tapknightandthedarkcastle 에서 " + meter + ", 최고 기록은 " + distance;

        value = value + " " + csWords.APP_HOMEPAGE;

        return value;
    }


}
