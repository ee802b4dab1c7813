/*
 * Runs an enemy as a per-frame state machine: Move steps toward NewPosition and becomes Stop on
 * arrival, and Stop becomes Idle once PlatformManager reports the platforms stopped and idle.
 * Attack turns into Move after a delay unless the mummy was destroyed. Move and Attack record path
 * keyframes every frame, and Respawn re-registers the enemy and returns to Idle.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum EnemyState
    {
        Idle,
        Attack,
        Move,
        Stop,
        Destroy,
        Respawn
    }
    private float moveSpeed = 12f;
    private EnemyState currentState;
    private Vector2 newPosition;
    public bool isMummyDestroyed;
    public bool isCubeDestroyed;
    public bool isZombieDestroyed;
    public bool isKraken;
    #region exposed_metthods
    public Vector2 NewPosition { set { newPosition = value; } }
    public void SetState(EnemyState newState)
    {
        currentState = newState;
    }
    public EnemyState GetState()
    {
        return currentState;
    }
    void Update()
    {
        switch (currentState)
        {
            case EnemyState.Idle:

                // While platforms are idle but not yet stopped, an idle enemy keeps asking
                // PlatformManager to stop them each frame.
                if (!PlatformManager.Instance.platformStop && PlatformManager.Instance.platformIdle)
                {
                    PlatformManager.Instance.StopElements();
                }
                break;
            case EnemyState.Attack:
                // After 0.31 seconds the enemy switches to Move, unless the mummy was destroyed in
                // the meantime. One delayed call is queued at a time.
                if (!IsInvoking("AttackDelay"))
                    Invoke("AttackDelay", 0.31f);
                gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                break;
            case EnemyState.Move:
                // At 12 units per second and a 0.02 s frame each step covers 0.24; MoveTowards
                // lands exactly on the target once closer than a step, so the zero-distance test
                // is reached.
                transform.position = Vector2.MoveTowards(transform.position, newPosition, moveSpeed * Time.deltaTime);
                gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                if (Vector2.Distance(transform.position, newPosition) <= 0)
                {
                    currentState = EnemyState.Stop;
                }
                break;
            case EnemyState.Stop:

                if (PlatformManager.Instance.platformStop && PlatformManager.Instance.platformIdle)
                {
                    currentState = EnemyState.Idle;
                }
                break;
            case EnemyState.Destroy:
                // The state is not changed here, so DestroyList is called again every frame while
                // the state stays Destroy.
                PlatformManager.Instance.DestroyList(gameObject);
                break;
            case EnemyState.Respawn:
                // Marks the path handler as undoing and reverses a kraken animation before the
                // enemy is re-added to PlatformManager.
                gameObject.GetComponent<PathDataHandler>().isUndo = true;
                CheckReverseAnim();
                PlatformManager.Instance.AddEnemy(gameObject);
                currentState = EnemyState.Idle;
                break;
        }
    }
    void CheckReverseAnim()
    {
        if (isKraken)
        {
            gameObject.GetComponent<Animator>().SetTrigger("ReverseKraken");
            isMummyDestroyed = false;
            isKraken = false;
        }
    }
    void AttackDelay()
    {
        if (!isMummyDestroyed)
        {
            currentState = EnemyState.Move;
        }
    }
    #endregion
}
