/*
 * One state of the game: Begin enters it, End leaves it and begins nextState, which becomes
 * GameController's current state.
 */
public class GameState
{
	public GameState nextState;

	public virtual void Begin()
	{
	}

	public virtual void End()
	{
		GameController.Instance.curState = nextState;
		nextState.Begin();
	}
}
