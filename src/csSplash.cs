/*
 * Shows the splash screen for at least one second while a dot animation runs, then chooses the
 * next scene. If csGajja.isGajja is set, it shows a message and the version object and only waits
 * for Escape to quit. Otherwise it polls each frame until the Google Play connection, restore and
 * csApp42 check have settled. It leaves once there is no internet or Tapjoy reports connected,
 * loading build scene 2 when the PROLOGUE flag is set and scene 3 otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class csSplash : MonoBehaviour
{
	[SerializeField] GameObject version;
	[SerializeField] UILabel barLbl;
	float maxTime = 1;
    
	IEnumerator Start()
	{
		StartCoroutine("Loading");
        float fTime = 0;
		while(true)
		{
            fTime += Time.deltaTime;
            if (fTime >= maxTime)
                break;
			yield return null;
		}
		if(csGajja.isGajja)
		{
			barLbl.text = "Get Genuine tap knight & the dark castle";
			version.SetActive(true);
			StartCoroutine("WaitForQuit");
		}
		else
		{
            bool chk = false;
			while(true)
			{
                yield return new WaitForEndOfFrame();
                if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTING ||
                    csGooglePlay.isRestoring || !csApp42.isCheckComplete)
                    continue;

                if (!csInternet.isConnected)
                {
                    if (csData.Inst.GetBool(csWords.PROLOGUE))
                        LoadScene();
                    else
                        SceneManager.LoadScene(3);
                    break;
                }

                if (csTapjoy.Inst.IsTapjoyConneted())
                {
                    if (csData.Inst.GetBool(csWords.PROLOGUE))
                        LoadScene();
                    else
                        SceneManager.LoadScene(3);
                    break;

                }

                // chk limits the label write to the first waiting frame, after which the dot
                // animation keeps extending that text.
                if (chk == true)
                    continue;

                chk = true;
                GameObject go = GameObject.Find("StateLabel");
                UILabel lbl = go.GetComponent<UILabel>();
                lbl.text = "connecting tapjoy";
                
			}
		}
	}
	
	IEnumerator Loading()
	{
        GameObject go = GameObject.Find("StateLabel");
        UILabel lbl = go.GetComponent<UILabel>();
        
		// This loop never ends by itself; it runs until this object is destroyed, for example when
		// the next scene loads.
		while(true)
		{
			yield return new WaitForSeconds(0.3f);
			lbl.text += ".";
		}
	}

    void LoadScene()
    {
        SceneManager.LoadScene(2);
    }

	public void Download()
	{
		Application.OpenURL(csWords.APP_HOMEPAGE);
	}
	
	IEnumerator WaitForQuit()
	{
		while(true)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Quit();
			}
			
			yield return null;
		}
	}
	
	void Quit()
	{
		Application.Quit();
	}
}
