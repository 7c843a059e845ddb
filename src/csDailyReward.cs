/*
 * Runs the daily reward chest. Start shows the chest only when the saved DAILY flag is true.
 * OpenDailyRewardChest hides the chest, clears that flag and calls ReceiveReward, which shows the
 * closed chest sprite and starts OpenTheRewardChest. That coroutine switches to the open sprite,
 * plays the flash, then rolls one random number to pick a single reward and saves it. GenerateETC
 * then plays one HUD reward effect per unit and hides the sprite at the end.
 */
using UnityEngine;
using System.Collections;

public class csDailyReward : MonoBehaviour 
{
    /// <summary>
    /// One cached wait of 0.05 seconds, reused by every GenerateETC loop instead of allocating a
    /// new one on each yield.
    /// </summary>
    readonly WaitForSeconds wait005 = new WaitForSeconds(0.05f);

    public UISprite greatChestSpr;
    public GameObject chest;
    public ParticleSystem chestFlash;

    static csDailyReward inst;
    public static csDailyReward Inst
    {
        get { return inst; }
    }

    void Awake()
    {
        // Inst is null until this Awake runs, so other scripts must not call Inst before then.
        inst = this;
    }

    void Start()
    {
        // The chest is only shown here, never hidden; it stays off unless the flag was left true
        // when the reward was last taken.
        if (csData.Inst.GetBool(csWords.DAILY))
        {
            chest.SetActive(true);
        }
    }
    
    public void OpenDailyRewardChest()
    {
        chest.SetActive(false);
        csData.Inst.Set(csWords.DAILY, false);
        ReceiveReward();
    }
    
    public void ReceiveReward()
    {
        greatChestSpr.spriteName = "rewardChestClose";
        greatChestSpr.gameObject.SetActive(true);
        StartCoroutine(OpenTheRewardChest());
    }

    IEnumerator OpenTheRewardChest()
    {
        yield return new WaitForSeconds(0.3f);
        greatChestSpr.spriteName = "rewardChestOpen";
        chestFlash.Play();

        yield return new WaitForSeconds(1f);

        // One roll gives these shares: below 0.4 a golden box (40%), 0.4 to 0.75 iron (35%), 0.75
        // to 0.9 meat (15%), and the rest gems or iron (10%); a roll of 0.8 gives meat.
        float rnd = Random.Range(0f, 1f);

        if (rnd < 0.4f)
        {
            ///1. Golden Box X 1
            csGoldenChest.Inst.OpenRandomGoldChest(greatChestSpr.transform);
        }
        else if (rnd < 0.75f)
        {
            ///2. Iron X ( 10 ~ 24 )
            int amount = Random.Range(10, 25);

            csGameController.Inst.DisplayAward(3, amount);
            StartCoroutine(GenerateETC(amount, greatChestSpr.transform, 3));

            // Shown and animated amounts use the rolled value; amount is then reused as the new
            // saved total, so the display calls must come first.
            amount += csData.Inst.GetInt(csWords.IRON);

            csData.Inst.Set(csWords.IRON, amount);

            csWeaponManager.Inst.IronLabelUpdate(amount);
        }
        else if (rnd < 0.9f)
        {
            ///3. Meat X ( 1 ~ 3 ) #max 3
            int amount = Random.Range(1, 4);

            csGameController.Inst.DisplayAward(2, amount);
            StartCoroutine(GenerateETC(amount, greatChestSpr.transform, 2));

            amount += csData.Inst.GetInt(csWords.MEAT);

            csData.Inst.Set(csWords.MEAT, amount);

            csRebirthManager.Inst.MeatLabelUpdate(amount);
        }
        else
        {
            // When offline, the gem share falls back to the same iron reward as the second branch,
            // so no gem award is sent without a connection.
            if (csInternet.isConnected)
            {
                ///4. Gem X 5
                csTapjoy.Inst.AwardCurrency(csData.Inst.GemForChest);
                StartCoroutine(GenerateETC(csData.Inst.GemForChest, greatChestSpr.transform, 1));

            }
            else
            {
                ///5. no internet
                /// Iron X ( 10 ~ 24 )
                int amount = Random.Range(10, 25);

                csGameController.Inst.DisplayAward(3, amount);
                StartCoroutine(GenerateETC(amount, greatChestSpr.transform, 3));

                amount += csData.Inst.GetInt(csWords.IRON);

                csData.Inst.Set(csWords.IRON, amount);

                csWeaponManager.Inst.IronLabelUpdate(amount);
            }
        }
    }
    public IEnumerator GenerateETC(int amount, Transform tf, int code)
    {
        // Loops at most 51 times because repeat must pass 50 before it stops; amount is a local
        // copy, so the caller's count is not changed. An amount of 24 plays 24 effects over about
        // 1.2 seconds, and an amount of 0 hides the sprite at once.
        int repeat = 0;
        while (true)
        {
            if (repeat > 50 || amount <= 0)
            {
                if (greatChestSpr.gameObject.activeSelf)
                {
                    greatChestSpr.gameObject.SetActive(false);
                }
                break;
            }
            csHUDManager.Inst.RewardETCUpdate(tf.position, code);
            amount--;
            repeat++;
            yield return wait005;
        }
    }
}
