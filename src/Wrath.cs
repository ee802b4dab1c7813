/*
 * Runs a lightning-strike power-up against enemies. EnableWrathMode shows or hides a child object
 * and sets the "isThunder" animator flag on every enemy of each type the managers report as
 * present, and it turns the power-up buttons off or back on. WrathStrike spends one charge and
 * starts a per-type coroutine. That coroutine plays "ThunderStrike", waits, marks the enemy as
 * killed by wrath, destroys it, and then calls EnableWrathMode(false) to undo the highlighting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wrath : MonoBehaviour
{
	/// <summary>
	/// Cache for the Instance property; it is filled on the first lookup.
	/// </summary>
	private static Wrath wrath;

	private bool wrathmode = false;
	public bool enemyStriked = false;

    public bool WRATHMODE
    {
        get
        {
            return wrathmode;
        }
        set
        {
            wrathmode = value;
        }
    }

    void Start()
	{

	}

	private void Init()
	{
		CheckWrathMode();
	}

	/// <summary>
	/// Wrath mode counts as available when a mummy, fire or zombie enemy is present; the kraken
	/// flag is not checked here.
	/// </summary>
	private void CheckWrathMode()
	{
		if (ShapeManager._instance.isMummy || PlatformManager.Instance.isFire || PlatformManager.Instance.isZombie)
		{
			wrathmode = true;
		}
		else
		{
			wrathmode = false;
		}
	}

	/// <summary>
	/// The same flag drives both the child's visibility and the animation, so the two always stay
	/// in step. Disabling resets the enemies and buttons but leaves wrathmode as it was.
	/// </summary>
	public void EnableWrathMode(bool Enable)
	{
		CheckEnemy(PlatformManager.Instance.isFire, PlatformManager.Instance.FIRE_LIST, 2, Enable, Enable);
		CheckEnemy(ShapeManager._instance.isMummy, ShapeManager._instance.MUMMY_LIST, 11, Enable, Enable);
		CheckEnemy(PlatformManager.Instance.isZombie, PlatformManager.Instance.ZOMBIE_LIST, 2, Enable, Enable);
		CheckEnemy(PlatformManager.Instance.isKraken, PlatformManager.Instance.KRAKEN_LIST, 4, Enable, Enable);

		if (Enable)
		{
			wrathmode = true;
			GamePlay._instance.EnablePowerUps(false);
		}
		else
		{
			GamePlay._instance.CheckPowerUpButtons();
			GamePlay._instance.EnablePowerUps(true);
		}
	}

	/// <summary>
	/// Nothing happens unless IsEnemy is true. Child is an index into each enemy's transform
	/// children.
	/// </summary>
	private void CheckEnemy(bool IsEnemy, List<GameObject> EnemyList, int Child, bool GameObjectEnable, bool AnimationEnable)
	{
		if (IsEnemy)
		{
			foreach (GameObject enemy in EnemyList)
			{
				// This is a reference comparison. Kraken objects keep the target child one level
				// deeper, under their first child.
				if (EnemyList != PlatformManager.Instance.KRAKEN_LIST)
				{
					enemy.transform.GetChild(Child).gameObject.SetActive(GameObjectEnable);
					enemy.GetComponent<Animator>().SetBool("isThunder", AnimationEnable);
				}
				else
				{
					enemy.transform.GetChild(0).GetChild(Child).gameObject.SetActive(GameObjectEnable);
					enemy.GetComponent<Animator>().SetBool("isThunder", AnimationEnable);
				}
			}
		}
	}

	/// <summary>
	/// The charge is spent and the sound plays before the name is matched, so an unrecognised name
	/// still uses a charge but starts no coroutine.
	/// </summary>
	public void WrathStrike(GameObject EnemyToStrike, string EnemyName)
	{
		PlayerManager.Instance.WrathCount--;
        GameData.instance.PowerupUsedInLevel(LevelManager.instance.currentLevel, "GodsWrath");
        GamePlay._instance.UpdateStickers();
		AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.wrath, 1);
		switch (EnemyName)
		{
			case "Fire1":
				StartCoroutine(DestroyFire(EnemyToStrike, 2));
				break;
			case "Mummy":
				StartCoroutine(DestroyMummy(EnemyToStrike, 2));
				break;
			case "Zombie":
				StartCoroutine(DestroyZombie(EnemyToStrike, 2));
				break;
			case "Kraken":
				StartCoroutine(DestroyKraken(EnemyToStrike, 2));
				break;
		}
	}

	IEnumerator DestroyFire(GameObject enemy, float Time)
	{
		enemy.GetComponentInParent<Animator>().SetTrigger("ThunderStrike");
		// The delay lets the strike animation play before the enemy is removed.
		yield return new WaitForSeconds(Time);
		// wrathAttack is set before destruction so the enemy's own destroy logic can see that
		// wrath caused it.
		enemy.GetComponentInParent<Fire>().wrathAttack = true;
		enemy.GetComponentInParent<Fire>().DestroyFire();
		EnableWrathMode(false);
	}

	IEnumerator DestroyMummy(GameObject enemy, float Time)
	{
		enemy.GetComponentInParent<Animator>().SetTrigger("ThunderStrike");
		yield return new WaitForSeconds(Time);
		enemy.GetComponentInParent<Shapes>().wrathAttack = true;
		enemy.GetComponentInParent<Shapes>().SetState(Shapes.ShapeState.Destroy);
		EnableWrathMode(false);
        SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_WAR");
    }

	IEnumerator DestroyZombie(GameObject enemy, float Time)
	{
		enemy.GetComponentInParent<Animator>().SetTrigger("ThunderStrike");
		yield return new WaitForSeconds(Time);
		enemy.GetComponentInParent<Zombie>().wrathAttack = true;
		enemy.GetComponentInParent<Zombie>().SetState(Enemy.EnemyState.Destroy);
		EnableWrathMode(false);
		SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_ZOMBIE_DESTROYER");
	}

	IEnumerator DestroyKraken(GameObject enemy, float Time)
	{
		enemy.GetComponentInParent<Animator>().SetTrigger("ThunderStrike");
		yield return new WaitForSeconds(Time);
		enemy.GetComponentInParent<Kraken>().wrathAttack = true;
		enemy.GetComponentInParent<Kraken>().SetState(Enemy.EnemyState.Destroy);
		EnableWrathMode(false);
		SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_TENTACLE_TERROR");
	}

	/// <summary>
	/// This falls back to a scene search only while the cache is null, so the first caller pays the
	/// lookup cost.
	/// </summary>
	public static Wrath Instance
	{
		get
		{
			if (wrath == null)
			{
				wrath = FindObjectOfType<Wrath>();
			}
			return wrath;
		}
	}
}
