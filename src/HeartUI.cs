/*
 * Shows the player's health as a row of heart icons, redrawing only when the health value changes.
 */
using UnityEngine;

public class HeartUI : MonoBehaviour {

	public static HeartUI instance;
	public GameObject lowhp;

	public Sprite[] hearts;

	float heart;

	void Start () {
		instance = this;
	}

	void Update () {

		if(PlayerController.instance != null)
		if(PlayerController.instance.Data.health != heart)
		{
			heart = PlayerController.instance.Data.health;

			// The warning shows only for 0 < health <= 1, so at 0 it is hidden.
			if(heart <= 1 && heart > 0)
			{
				lowhp.SetActive(true);
				SoundManager.PlaySound("danger");
			}
			else
			{
				lowhp.SetActive(false);
			}

			// Child i is visible when i < health; for example, health 3 shows children 0 to 2.
			for(int i=0; i<this.transform.childCount; i++)
			{
				this.transform.GetChild(i).gameObject.SetActive(i < heart);

				// For health 2.5, children 0 and 1 get the full sprite, child 2 gets hearts[1],
				// and the children after it stay hidden.
				if(i+1>heart && heart % 1 > 0 && i < heart)
				{
					this.transform.GetChild(i).gameObject.SetActive(true);
					this.transform.GetChild(i).GetComponent<UI2DSprite>().sprite2D = hearts[1];
				}
				else
				{
					this.transform.GetChild(i).GetComponent<UI2DSprite>().sprite2D = hearts[0];
				}
			}
			// Repositions the grid so the remaining visible hearts close the gaps left by hidden
			// ones.
			this.GetComponent<UIGrid>().Reposition();
		}
	}
}
