/*
 * Wins the level when a cube enters whose sprite child matches this goal's color and local scale;
 * input is disabled at once and the Win state follows 0.6 seconds later.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    private Color goalColor;
    // Start is called before the first frame update
    void Start()
    {
        goalColor = GetComponent<SpriteRenderer>().color;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Cube"))
        {
            Color otherColor = other.transform.GetChild(4).GetComponent<SpriteRenderer>().color;
            // Merges grow the cube, so its scale must have reached this goal's.
            if (goalColor == otherColor && other.transform.GetChild(4).localScale == gameObject.transform.localScale)
            {
                InputManager.Instance.inputDisable = true;
                Invoke("ChangeGameState", 0.6f);
            }
        }
    }

    void ChangeGameState()
    {
        GameManager.instance.SetGameState(GameManager.GameState.GameOver, GameManager.GameOverState.Win);
    }
}
