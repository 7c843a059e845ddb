/*
 * Button handlers that each open a fixed external web page in the system browser through
 * Application.OpenURL.
 */
using UnityEngine;

public class csLink : MonoBehaviour
{
    public void Homepage()
    {
        Application.OpenURL("http://studio.example/home");
    }

    public void TwitterBtn()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    public void FacebookBtn()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    public void InstaBtn()
    {
        Application.OpenURL("https://instagram.com/examplestudio");
    }

    public void GooglePlayStore()
    {
        // The package name from csInfo becomes the store page's id query value, so csInfo.Inst
        // must resolve when this button is pressed.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + csInfo.Inst.PKGName);
    }

    public void TormeVexHomepage()
    {
        Application.OpenURL("http://publisher.example");
    }

    public void TormeVexFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplepublisher");
    }

    public void TormeVexTwitter()
    {
        Application.OpenURL("https://twitter.com/examplepublisher");
    }

    public void SupportFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/tapknightdarkcastle");
    }
}
