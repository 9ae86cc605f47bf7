/*
 * Spawns one of three colored ball prefabs under this object and moves it back and forth along
 * local X between -MoveWidth and +MoveWidth. Start picks the prefab from color, offsets it by
 * widthPosition times the road width, then calls SetMove. SetMove runs one leg as a DOTween
 * sequence whose end callback starts the next leg. CopyObject lets a pooled instance take a
 * template's settings and restart.
 */
using UnityEngine;
using DG.Tweening;

public class BallLR : MonoBehaviour
{
	public enum BallColor
	{
		RED,
		GREEN,
		YELLOW
	};

	public enum BallDirection
	{
		LEFT,
		RIGHT
	};
	
	public BallColor color;
	public BallDirection dir = BallDirection.RIGHT;
	public GameObject ballRed;
	public GameObject ballGreen;
	public GameObject ballYellow;
	/// <summary>
	/// Half the travel span; Start replaces it with the road width when the GameLogic singleton
	/// exists.
	/// </summary>
	float MoveWidth = 1.8f;
	public float widthPosition;
	[HideInInspector]
	public GameObject ball;

	public float moveDuration = 0.5f;
	
	Sequence seq;
	
	void Start()
	{
		// Removes a ball spawned earlier, so a restart through CopyObject leaves a single ball
		// child.
		if (ball != null)
		{
			Destroy(ball);
		}
		switch (color)
		{
			case BallColor.RED:
				ball = Instantiate(ballRed, transform);
				break;
			case BallColor.GREEN:
				ball = Instantiate(ballGreen, transform);
				break;
			case BallColor.YELLOW:
				ball = Instantiate(ballYellow, transform);
				break;
		}

		if (GameLogic.Instance != null)
		{
			MoveWidth = GameLogic.Instance.GetRoadWidth();
		}

		// widthPosition is a fraction of the road width: 0.5 with width 1.8 starts the ball 0.9
		// right of centre.
		ball.transform.Translate(widthPosition * MoveWidth, 0, 0);
		SetMove();
	}

	void SetMove()
	{
		// dir names the leg being started and is flipped here for the next one.
		float dest = MoveWidth;
		if (dir == BallDirection.LEFT)
		{
			dest = -dest;
			dir = BallDirection.RIGHT;
		}
		else
		{
			dir = BallDirection.LEFT;
		}

		// Time scales with the remaining distance to keep speed constant: with width 1.8 and the
		// ball at 0.9, a right leg covers 0.9 and takes 0.9 / 1.8 × 0.5 = 0.25 s.
		float duration = Mathf.Abs(dest - ball.transform.localPosition.x) / MoveWidth * this.moveDuration;

		// Kills the running leg first so two tweens never drive the same transform.
		if (seq != null)
		{
			seq.Kill();
			seq = null;
		}

		seq = DOTween.Sequence()
			.Append(ball.transform.DOLocalMoveX(dest, duration).SetEase(Ease.Linear))
			.AppendCallback(() =>
			{
				// The loop stops once the ball is deactivated and does not resume by itself.
				if (ball.activeSelf)
				{
					SetMove();
				}
			});
	}

	public void CopyObject(BallLR src)
	{
		this.color = src.color;
		this.dir = src.dir;
		this.widthPosition = src.widthPosition;
		this.moveDuration = src.moveDuration;
		src.ball = this.gameObject;
		Start();
	}
}
