/*
 * Moves a zombie enemy along a fixed, repeating route. gridOrder is a comma-separated list of grid
 * indices, and TurnOrder gives one L, R or U animation for each step. Each PlatformManager
 * element-move event sends the zombie to the index under the cursor, then advances the cursor,
 * wrapping at the end. ReverseMoves steps the cursor back by one. Touching a Cube destroys it and
 * stops the zombie, and touching a Mummy while undo is idle kills it.
 */
using System.Collections;
using UnityEngine;

public class Zombie : Enemy
{
	public string gridOrder;
	public string TurnOrder;
	private string[] positions;
	private string[] turns;
	private string pos;

	private string turn;

	private int lastIndex;
	private int nextPos;
	private int nextMove;

	public bool wrathAttack;

	private void Start()
	{
		positions = gridOrder.Split(new[] { ',' });
		turns = TurnOrder.Split(new[] { ',' });
		lastIndex = positions.Length - 1;
		CheckMoves();
	}

	private void OnEnable()
	{
		PlatformManager.Instance.OnElementMove += Move;
	}

	private void OnDisable()
	{
		PlatformManager.Instance.OnElementMove -= Move;
	}

	private void CheckMoves()
	{
		// Setting -1 lets the +1 in SetMoves land on 0. With gridOrder "3,4,5", Start moves the
		// cursor to 1 (index 4), and later calls go to 2, then 0, then 1, so positions[0] is first
		// reached on the second lap.
		if (nextMove == lastIndex)
		{
			nextMove = -1;
			SetMoves(1);
		}
		else
			SetMoves(1);
	}

	public void ReverseMoves()
	{
		// The net effect is one step back, since -2 is followed by +1; from 0 the cursor wraps to
		// lastIndex.
		if (nextMove == 0)
		{
			nextMove = lastIndex - 1;
			SetMoves(1);
		}
		else
		{
			nextMove -= 2;
			SetMoves(1);
		}
	}

	private void SetMoves(int moves)
	{
		nextMove += moves;
		pos = positions[nextMove];
		// int.Parse accepts surrounding spaces but throws on a non-numeric entry.
		nextPos = int.Parse(pos);
	}

	private void Move()
	{
		if (!isCubeDestroyed)
		{
			NewPosition = GridManager.Instance.GridPositions[nextPos];
			CheckTurn();
			SetState(EnemyState.Move);
			CheckMoves();
		}
	}

	private void CheckTurn()
	{
		// turns must be at least as long as positions. Entries are compared exactly, so any other
		// value fires no trigger.
		turn = turns[nextMove];
		switch (turn)
		{
			case "L":
				gameObject.GetComponent<Animator>().SetTrigger("DownLeft");
				break;
			case "R":
				gameObject.GetComponent<Animator>().SetTrigger("DownRight");
				break;
			case "U":
				gameObject.GetComponent<Animator>().SetTrigger("DownUp");
				break;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Cube"))
		{
			other.transform.GetChild(4).GetComponent<SpriteRenderer>().color = PlayerManager.Instance.CurrentCubeColor;
				other.GetComponent<Cubes>().ChangeSmokeColour();
			GetComponent<Animator>().SetTrigger("ZombieAttack");
			AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.ZombieCube, 1);
			StartCoroutine(ChangeGameState(other.gameObject));
			// Once this is set, Move ignores all later element-move events.
			isCubeDestroyed = true;
		}
		if (other.CompareTag("Mummy"))
		{
			// Mummies are killed only while the undo system reports Idle.
			if (UndoSysytem.Instance.GetState() == UndoSysytem.UndoState.Idle)
				StartCoroutine(KillMummy(other.gameObject));
		}
	}

	private IEnumerator ChangeGameState(GameObject other)
	{
		if (PlayerManager.Instance.VibrationSettings == 0)
		{
			Handheld.Vibrate();
		}
		InputManager.Instance.inputDisable = true;
		other.GetComponent<Animator>().SetTrigger("ZombieAttack");
		yield return new WaitForSeconds(.15f);
		SetState(EnemyState.Idle);
		yield return new WaitForSeconds(.4f);
		other.GetComponent<Shapes>().SetState(Shapes.ShapeState.Destroy);
		StopCoroutine("ChangeGameState");
	}

	private IEnumerator KillMummy(GameObject other)
	{

		other.GetComponent<PathDataHandler>().RecordDeath();
		SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID");
		AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.ZombieMummy, 1);
		other.GetComponent<Animator>().SetTrigger("ZombieAttack");
		// The mummy stops at once but is destroyed only after the one-second wait.
		other.GetComponent<Shapes>().SetState(Shapes.ShapeState.Stop);
		other.GetComponent<Shapes>().isZombie = true;
		yield return new WaitForSeconds(1);
		other.GetComponent<Shapes>().SetState(Shapes.ShapeState.Destroy);
		StopCoroutine("KillMummy");
	}
}
