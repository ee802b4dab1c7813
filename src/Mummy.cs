/*
 * Drives an enemy shape that moves on the shared move cycle and attacks cubes it touches. While
 * enabled, Move is subscribed to PlatformManager's OnMummyMove event and ResetChecks to
 * OnPlatformStop. A trigger contact with a Cube on the same Floor starts a coroutine. That
 * coroutine plays the attack, disables input, sets this mummy to Idle and, after 0.6 s, puts the
 * cube into the Destroy state.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mummy : Shapes {

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        anim.SetTrigger("isStart");

        IsMummy = true;
    }

    void OnEnable()
    {
        PlatformManager.Instance.OnMummyMove += Move;
        PlatformManager.Instance.OnPlatformStop += ResetChecks;
    }

    void OnDisable()
    {
        // Unsubscribes only when the manager can still be found.
        if(PlatformManager.Instance != null)
        {
            PlatformManager.Instance.OnMummyMove -= Move;
            PlatformManager.Instance.OnPlatformStop -= ResetChecks;
        }
    }


    void Move()
    {
        // Once an attack has set inputDisable, later OnMummyMove events no longer move this mummy.
        if (!InputManager.Instance.inputDisable)
        {
            MoveOpposite(true, false);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The Floor comparison means a cube overlapping the mummy on a different floor does not
        // trigger an attack.
        if (other.CompareTag("Cube") && other.gameObject.GetComponent<Shapes>().Floor == Floor)
        {
            StartCoroutine(ChangeGameState(other.gameObject));
        }
    }

    IEnumerator ChangeGameState(GameObject other)
    {

        anim.SetTrigger("MummyAttack");
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.MummyAttack, 1.0f);
        // Vibration happens only when VibrationSettings equals 0.
        if(PlayerManager.Instance.VibrationSettings == 0)
        {
            Handheld.Vibrate();
        }
        
        // Nothing in this coroutine turns input back on.
        InputManager.Instance.inputDisable = true;

        other.GetComponent<Animator>().Play("Mummy_Attack");
        
        SetState(ShapeState.Idle);

        // The 0.6 s wait lets the attack animation play before the cube is set to Destroy.
        yield return new WaitForSeconds(0.6f);
        other.GetComponent<Cubes>().SetState(ShapeState.Destroy);

        StopCoroutine("ChangeGameState");
    }
}
