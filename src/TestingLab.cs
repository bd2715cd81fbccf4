/*
 * Sets up a practice scene with the static TestingGun and starts attacking. Each time all enemies
 * are gone, it spawns a new wave from both gates.
 */
using UnityEngine;

public class TestingLab : MonoBehaviour {
	public static TestingLab instance;
	public static GunData.TYPE TestingGun;
	float timeCount;
	// Use this for initialization
	void Start () {
		instance = this;
		PlayerController.instance.InitGunData (TestingGun);
		// upgradeTime is set before UpdateStats so that the stats are computed with it.
		PlayerController.instance.Data.upgradeTime = 5;
		PlayerController.instance.Data.UpdateStats ();

		GameManager.instance.IsStart = true;
		PlayerController.instance.StartAttack ();
		BtSpecial.instance.Init ();
	}
	bool callInit;
	// Update is called once per frame
	void Update () {
		if (Enemy.count <= 0 && !callInit) {
			// callInit makes sure only one wave is queued while the count stays at zero and the
			// new enemies have not appeared yet.
			callInit = true;
			InitWave ();
		} else if (Enemy.count > 0) {
			callInit = false;
		}
	}

	void InitWave ()
	{
		GameManager.instance.gateLeft.Add (Enemy.TYPE.NORMAL, Enemy.SIZE.LARGE, Enemy.DIRECTION.RIGHT, 2, 0.5f);
		GameManager.instance.gateLeft.Init ();

		GameManager.instance.gateRight.Add (Enemy.TYPE.NORMAL, Enemy.SIZE.LARGE, Enemy.DIRECTION.LEFT, 2, 0.5f);
		GameManager.instance.gateRight.Init ();
	}
}
