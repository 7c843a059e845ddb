/*
 * Plays the background music sources with the stored volume. At start it applies that volume and
 * plays unless music is muted. Source 0 plays in every case and source 1 is added only in the
 * dungeon. The volume buttons step by 0.2 and update the settings bar.
 */
using UnityEngine;

public class csMusic : MonoBehaviour 
{
    [SerializeField] AudioSource[] sources;
    [SerializeField] AudioClip[] bgms;

    static csMusic inst;
    /// <summary>
    /// If no instance is cached, searches the scene for one.
    /// </summary>
    public static csMusic Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csMusic>();
            }
            return inst;
        }
    }

    void Start()
    {
        SetVolume();
        if(!csData.Inst.isMscMute)
        {
            TurnOn();
        }
    }

    void SetVolume()
    {
        for(int i = 0; i < sources.Length; ++i)
        {
            sources[i].volume = csData.Inst.MscVol;
        }
    }

    public void TurnOff()
    {
        for (int i = 0; i < sources.Length; ++i)
        {
            sources[i].Stop();
        }
    }

    public void TurnOn()
    {
        if(csData.Inst.isMscMute)
        {
            return;
        }

        sources[0].Play();
        if(csData.Inst.IntoDungeon)
        {
            sources[1].Play();
        }
    }

    public void VolumeUp()
    {
        // Raises the volume one step, for example from 0.6 to 0.8, then reapplies it to every
        // source.
        csData.Inst.MscVol += 0.2f;
        SetVolume();
        csGameController.Inst.mscVolBarSpr.fillAmount = csData.Inst.MscVol;
        csGameController.Inst.PlaySound(5);
    }

    public void VolumeDown()
    {
        csData.Inst.MscVol -= 0.2f;
        SetVolume();
        csGameController.Inst.mscVolBarSpr.fillAmount = csData.Inst.MscVol;
        csGameController.Inst.PlaySound(5);
    }

    public void ChangeBgm()
    {
        // Swaps source 0 to the second clip; TurnOn restarts it unless music is muted.
        sources[0].clip = bgms[1];
        TurnOn();
    }
}
