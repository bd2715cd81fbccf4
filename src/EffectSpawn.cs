/*
 * Spawns pooled flying icons for coins, stamina and gems that travel from a source point toward
 * the position of a matching "done" object, spreading them out over time with coroutines. Each
 * public Spawn method starts one coroutine, and each pass of its loop takes an object from MyPool,
 * places it about one unit above fromPos with slight random jitter and rotation, configures its
 * CoinEffect, then waits before the next. Coin and gem icons get a callback that replays the
 * target's particle effect, while stamina icons get none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectSpawn : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's first frame has run.
    /// </summary>
    public static EffectSpawn instance;
    public GameObject gemEffDone;
    public GameObject coinEffDone;
    public GameObject staminaEffDone;

    void Start()
    {   
        instance = this;
    }
    
    public void SpawnCoin(int value, Vector3 fromPos, Vector3 toPos)
    {
        StartCoroutine(SpawnCoin1(value, fromPos, toPos));
    }
    IEnumerator SpawnCoin1(int value, Vector3 fromPos, Vector3 toPos)
    {
        // Integer division sets the icon count, and the loop runs tmp + 1 times. For example, 450
        // gives 2 and so 3 icons, anything from 10200 up is capped at 50 and gives 51 icons, and
        // values under 200 still give one.
        int tmp = value/ 200;        
        tmp = Mathf.Min(tmp, 50);
        for (int i = 0; i <= tmp; i++)
        {
            var coinEff = MyPool.SpawnObj("Effect", "CoinEff", fromPos + new Vector3(Random.Range(-0.05f, 0.05f), 1 + Random.Range(-0.05f, 0.05f)), Quaternion.Euler(Vector3.forward * Random.Range(0, 360)));
            coinEff.parent = transform;
            coinEff.transform.localScale = new Vector3(80, 80, 80);
            coinEff.GetComponent<CoinEffect>().target = coinEffDone.transform.position;
            coinEff.GetComponent<CoinEffect>().velocity = 5;
            coinEff.GetComponent<CoinEffect>().timeTrace = 1;
            coinEff.gameObject.layer = this.gameObject.layer;
            coinEff.GetComponent<CoinEffect>().Init(OnCoinDone);
            coinEff.GetComponent<CoinEffect>().rotation = 720;
            yield return new WaitForSeconds(0.03f);
        }
        
    }

    public void SpawnStamina(int value, Vector3 fromPos, Vector3 toPos)
    {
        StartCoroutine(SpawnStamina1(value, fromPos, toPos));
    }
    IEnumerator SpawnStamina1(int value, Vector3 fromPos, Vector3 toPos)
    {
        // The loop runs value + 1 times with no cap, so 0 still spawns one icon and a negative
        // value spawns none.
        for (int i = 0; i <= value; i++)
        {
            var coinEff = MyPool.SpawnObj("Effect", "StaminaEff", fromPos + new Vector3(Random.Range(-0.05f, 0.05f), 1 + Random.Range(-0.05f, 0.05f)), Quaternion.Euler(Vector3.forward * Random.Range(0, 360)));
            coinEff.parent = transform;
            coinEff.transform.localScale = new Vector3(40, 40, 40);
            coinEff.GetComponent<CoinEffect>().target = staminaEffDone.transform.position;
            coinEff.GetComponent<CoinEffect>().velocity = 5;
            coinEff.GetComponent<CoinEffect>().timeTrace = 1;
            coinEff.gameObject.layer = this.gameObject.layer;
            coinEff.GetComponent<CoinEffect>().Init(null);
            coinEff.GetComponent<CoinEffect>().rotation = 720;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Clear before Play restarts the burst from empty each time the callback fires, so repeated
    /// arrivals retrigger it.
    /// </summary>
    void OnCoinDone()
    {
        coinEffDone.SetActive(true);
        coinEffDone.GetComponent<ParticleSystem>().Clear(true);
        coinEffDone.GetComponent<ParticleSystem>().Play(true);
    }
    void OnGemDone()
    {
        gemEffDone.SetActive(true);
        gemEffDone.GetComponent<ParticleSystem>().Clear(true);
        gemEffDone.GetComponent<ParticleSystem>().Play(true);
    }
    
    public void SpawnGem(int value, Vector3 fromPos, Vector3 toPos)
    {
        StartCoroutine(SpawnGem1(value, fromPos, toPos));
    }
    IEnumerator SpawnGem1(int value, Vector3 fromPos, Vector3 toPos)
    {
        int tmp = 0;
        // Integer Random.Range excludes its upper bound, so this picks 10 to 19, or 3 to 9
        // otherwise, and the loop then spawns one more than that.
        if(value > 500)
        {
            tmp = Random.Range(10, 20);
        }
        else
        {
            tmp = Random.Range(3, 10);
        }
        for (int i = 0; i <= tmp; i++)
        {
            var coinEff = MyPool.SpawnObj("Effect", "GemEff", fromPos + new Vector3(Random.Range(-0.05f, 0.05f), 1 + Random.Range(-0.05f, 0.05f)), Quaternion.Euler(Vector3.forward * Random.Range(0, 360)));
            coinEff.parent = transform;
            coinEff.transform.localScale = new Vector3(80, 80, 80);
            coinEff.GetComponent<CoinEffect>().target = gemEffDone.transform.position;
            coinEff.GetComponent<CoinEffect>().velocity = 5;
            coinEff.GetComponent<CoinEffect>().timeTrace = 1;
            coinEff.gameObject.layer = this.gameObject.layer;
            coinEff.GetComponent<CoinEffect>().Init(OnGemDone);
            coinEff.GetComponent<CoinEffect>().rotation = 720;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
