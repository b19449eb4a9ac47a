/*
 * Spawns the 3D model for each treasure hunt hit under _3DObjectSpawn, whose children the GUI
 * controller's DestroyObjects removes before the next hit. Chest, diamond, gold and skeleton
 * models get a plus or minus effect through ShowTresureEffect. Grenade, bull skull, sword, knife
 * and shield models are only spawned.
 */
using UnityEngine;

public class Tresurehunt3DAnimation : MonoBehaviour {

	public GameObject _3DObjectSpawn;
	public GameObject Chest_1;
	public GameObject Chest_2;
	public GameObject Chest_3;
	public GameObject Chest_5;
	public GameObject Diamond;
	public GameObject Gold;

	public GameObject Skeleton_White;
	public GameObject Skeleton_Purple;
	public GameObject Skeleton_Red;
	public GameObject Grenade;

	public GameObject BullSkull;
	public GameObject Sword;
	public GameObject Kneif;
	public GameObject Shild;

	void Start () {
	
	}

	/// <summary>
	/// Expects a magnitude: ±1000 gives the diamond, 200, 300 and 500 pick Chest_2, Chest_3 and
	/// Chest_5, and any other value, 100 included, falls back to Chest_1.
	/// </summary>
	public void ChestAction(int score, bool minus)
    {
		if (score == 1000 || score == -1000)
		{
			DiamondAction(minus);
			return;
		}

		var itemobject = Chest_1;
         switch (score)
          {
			case 200:
                itemobject = Chest_2;
				break;
			case 300:
				itemobject = Chest_3;
				break;
			case 500:
				itemobject = Chest_5;
				break;

        }
		var spawnchest = NGUITools.AddChild(_3DObjectSpawn, itemobject);
		if (minus)
		{
			spawnchest.GetComponent<ShowTresureEffect>().ShowMinusEffect();
		}
		else
		{
			spawnchest.GetComponent<ShowTresureEffect>().ShowPulsEffect();
		}
		
    }

	void DiamondAction(bool minus = false)
    {
		var itemobject = Diamond;
		var spawnDiamond = NGUITools.AddChild(_3DObjectSpawn, itemobject);
		if (minus)
		{
			spawnDiamond.GetComponent<ShowTresureEffect>().ShowMinusEffect();
		}
		else
		{
			spawnDiamond.GetComponent<ShowTresureEffect>().ShowPulsEffect();
		}
	}

	public void GoldAction(bool minus = false)
	{
		var itemobject = Gold;
		var spawnGold = NGUITools.AddChild(_3DObjectSpawn, itemobject);
		if (minus)
		{
			spawnGold.GetComponent<ShowTresureEffect>().ShowMinusEffect();
		}
		else
		{
			spawnGold.GetComponent<ShowTresureEffect>().ShowPulsEffect();
		}
	}

	/// <summary>
	/// Takes a signed score where zero or below means minus, and negates positive scores so one
	/// switch covers both signs. For example, 300 becomes -300 with minus false, giving
	/// Skeleton_Purple with the plus effect. Magnitudes of 1000 or more get the grenade; values
	/// other than 300 and 500 get Skeleton_White.
	/// </summary>
	public void SkullAction(int score)
    {
		bool minus = true;
		if (score > 0)
		{
			score = score * -1;
			minus = false;
		}

		if (score <= -1000)
		{
			GranadeAction(minus);
			return;
		}

		var itemobject = Skeleton_White;
		switch (score)
		{
			case -300:
				itemobject = Skeleton_Purple;
				break;
			case -500:
				itemobject = Skeleton_Red;
				break;
		}

		var spawnSkull = NGUITools.AddChild(_3DObjectSpawn, itemobject);
		if (minus)
		{
			spawnSkull.GetComponent<ShowTresureEffect>().ShowMinusEffect();
		}
		else
		{
			spawnSkull.GetComponent<ShowTresureEffect>().ShowPulsEffect();
		}
	}

	void GranadeAction(bool minus = false)
    {
		var itemobject = Grenade;
		var spawnGranade = NGUITools.AddChild(_3DObjectSpawn, itemobject);
	}

	public void BullSkullAction()
    {
		var itemobject = BullSkull;
		var spawnBullSkull = NGUITools.AddChild(_3DObjectSpawn, itemobject);
    }

	public void KnifeAction()
    {
		var itemobject = Kneif;
		var spawnKnife = NGUITools.AddChild(_3DObjectSpawn, itemobject);
	}
	public void SwordAction()
	{
		var itemobject = Sword;
		var spawnSword = NGUITools.AddChild(_3DObjectSpawn, itemobject);
    }
	public void ShildAction()
	{
		var itemobject = Shild;
		var spawnSword = NGUITools.AddChild(_3DObjectSpawn, itemobject);
	}

}
