/*
 * Shows a level's bonus objective: for COMBO, OnEnable fills every label with the goal, and Check
 * reveals the archive object and unlocks star 1 (UNTOUCH) or star 2 (COMBO) when the condition
 * holds; Active sets visibility directly.
 */
using UnityEngine;

public class Archive : MonoBehaviour
{
	private void OnEnable()
	{
		if (this.type == Archive.ArchiveType.COMBO)
		{
			// On level 8 the COMBO trigger is read as a time limit in seconds, not a combo count,
			// and Check uses the same split.
			if (MapDetail.selectedLevel == 8)
			{
				for (int i = 0; i < this.text.Length; i++)
				{
					this.text[i].text = "Clear mission within " + Constant.GetComboTrigger(MapDetail.selectedMap, MapDetail.selectedLevel) + "s";
				}
			}
			else
			{
				for (int j = 0; j < this.text.Length; j++)
				{
					this.text[j].text = Constant.GetComboTrigger(MapDetail.selectedMap, MapDetail.selectedLevel) + "x combos";
				}
			}
		}
	}

	public void Check()
	{
		if (type == Archive.ArchiveType.UNTOUCH)
		{
			if (PlayerController.instance.unTouch)
			{
				Constant.UnLockStars(MapDetail.selectedMap, MapDetail.selectedLevel, 1, MapDetail.GAME_MODE);
				archive.SetActive(true);
			}
		}
		else if (type == Archive.ArchiveType.COMBO)
		{
			if (MapDetail.selectedLevel == 8)
			{
				// Elapsed time must be at or under the trigger, e.g. a trigger of 60 passes at 60
				// or less.
				if (GameManager.instance.timeCount <= Constant.GetComboTrigger(MapDetail.selectedMap, MapDetail.selectedLevel))
				{
					archive.SetActive(true);
					Constant.UnLockStars(MapDetail.selectedMap, MapDetail.selectedLevel, 2, MapDetail.GAME_MODE);
				}
			}
			else if (Constant.IsDoneComboTrigger(Combo.instance.highestCombo, MapDetail.selectedMap, MapDetail.selectedLevel))
			{
				archive.SetActive(true);
				Constant.UnLockStars(MapDetail.selectedMap, MapDetail.selectedLevel, 2, MapDetail.GAME_MODE);
			}
		}
		else
		{
			// KILL reveals the archive with no condition and unlocks no star here.
			archive.SetActive(true);
		}
	}

	public void Active(bool check)
	{
		archive.SetActive(check);
	}

	public Archive.ArchiveType type;

	public GameObject archive;

	public UILabel[] text;

	public enum ArchiveType
	{
		KILL,
		UNTOUCH,
		COMBO
	}
}
