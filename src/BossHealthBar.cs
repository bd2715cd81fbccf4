/*
 * Shows the boss's remaining health as a fill bar: it hides itself on Awake, appears with a fade
 * when a boss calls Init, and refreshes the fill every frame.
 */
using UnityEngine;

public class BossHealthBar : MonoBehaviour
{
    public static BossHealthBar instance;
    public UISprite progress;
    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    private float healthMax;
    private Enemy aBoss;

    public void Init(Enemy boss)
    {
        aBoss = boss;
        healthMax = boss.Heart;
        gameObject.SetActive(true);
        GetComponent<TweenAlpha>().PlayForward();
    }

    void Update()
    {
        if(aBoss != null)
        {
            // Heart is divided by the Heart read at Init and floored at 0, so 250 of 1000 gives
            // 0.25 and overkill shows an empty bar.
            float curPercent = Mathf.Max(0, aBoss.Heart / healthMax);
            progress.fillAmount = curPercent;
        }
    }
}
