/*
 * Burns what touches it: a cube or mummy that enters while in Move gets a death recorded and the
 * fire sound. Only if it is on this fire's floor does the burn coroutine grey it, play its Fire
 * animation and destroy it after one second. A mummy in Move also reports an achievement whatever
 * its floor, and a zombie is destroyed on contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fire : MonoBehaviour
{
    private int floor;
    public bool wrathAttack;
    
    public int Floor { get { return floor; } set { floor = value; } }

    private void Awake()
    {
        // Floor 0 unless set through Floor.
        floor = 0;
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Cube") || other.CompareTag("Mummy"))
        {
            if (other.GetComponent<Shapes>().GetState() == Shapes.ShapeState.Move)
            {
                other.GetComponent<PathDataHandler>().RecordDeath();
                AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.clipFire, 1f);  
                if (floor == other.gameObject.GetComponent<Shapes>().Floor)
                {
                    StartCoroutine(ChangeGameState(other.gameObject));
                }
                if (other.CompareTag("Mummy"))
                    SocialManager.instance.ReportAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            }
        }
        if (other.CompareTag("Zombie"))
        {
            other.GetComponent<Animator>().Play("Fire");
            other.GetComponent<Zombie>().SetState(Enemy.EnemyState.Destroy);
        }
    }

    public void DestroyFire()
    {
        PlatformManager.Instance.DestroyList(gameObject);
    }

    private IEnumerator ChangeGameState(GameObject other)
    {
        if (other.CompareTag("Cube"))
        {
            // isDestroyed keeps the burning cube from merging in Cubes.OnTriggerEnter2D.
            other.GetComponent<Cubes>().isDestroyed = true;
            if (PlayerManager.Instance.VibrationSettings == 0)
            {
                Handheld.Vibrate();
            }
            InputManager.Instance.inputDisable = true;
            other.transform.GetChild(4).GetComponent<SpriteRenderer>().color = new Color32(83, 83, 83, 255);
            // Called after the grey is set so the smoke turns grey too.
            other.GetComponent<Cubes>().ChangeSmokeColour();
        }
        other.GetComponent<Animator>().Play("Fire");
        other.GetComponent<Shapes>().isFire = true;
        yield return new WaitForSeconds(1f);
        other.GetComponent<Shapes>().SetState(Shapes.ShapeState.Destroy);
        StopCoroutine("ChangeGameState");
    }
}
