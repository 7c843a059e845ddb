/*
 * Keeps a skill gauge value and shows it as the skillGauge sprite's fill amount. PlusSkillTime
 * raises it by 0.03 per call. The GaugeUpdate coroutine lowers it every frame while the UI is
 * idle, and stops once the game reaches the over state.
 */
using UnityEngine;
using System.Collections;

public class csGaugeManager : MonoBehaviour
{
    private float skillTime = 0f;
    public UISprite skillGauge;

    private const float skillReducer = 0.36f;
    private const float skillCharger = 0.03f;

    private static csGaugeManager inst = null;
    /// <summary>
    /// Looks up the scene instance on first access and caches it, so later reads skip the search.
    /// </summary>
    public static csGaugeManager Inst
    {
        get
        {
            if ( inst == null )
            {
                inst = FindObjectOfType( typeof( csGaugeManager ) ) as csGaugeManager;
            }

            return inst;
        }
    }

    /// <summary>
    /// Only the setter floors negatives at 0. PlusSkillTime and SkillGuageInit write the field
    /// directly and bypass it.
    /// </summary>
    public float SkillTime
    {
        get
        {
            return skillTime;
        }

        set
        {
            skillTime = value;

            if ( skillTime <= 0f )
            {
                skillTime = 0f;
            }
        }
    }

    public void PlusSkillTime()
    {
        skillTime = skillTime + skillCharger;
        skillGauge.fillAmount = skillTime;
    }

    public void SkillGuageInit()
    {
        skillTime = 0f;
        skillGauge.fillAmount = skillTime;
    }

    IEnumerator GaugeUpdate()
    {
        while ( true )
        {
            // Breaking out ends the coroutine, so the gauge stops draining after game over until
            // it is started again.
            if ( csGameController.Inst.gState == csGameController.GAME_STATE.OVER )
            {
                break;
            }
           
            if ( csGameController.Inst.uState == csGameController.UI_STATE.IDLE )
            {
                // Drains 0.36 per second only while the UI is idle, so a gauge at 1.0
                // empties in about 2.8 seconds; the setter floors the value at 0.
                SkillTime = SkillTime - Time.deltaTime * skillReducer;
                skillGauge.fillAmount = skillTime;
            }

            yield return null;
        }
    }
}
