/*
 * The kind of run: the plain run, which challenges also use, or a race against rival balls.
 */
public enum GameMode
{
	NORMAL,
	RACE
}
