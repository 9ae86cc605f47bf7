/*
 * A ball on the road: it rolls forward along z while it lives and the game is playing, steers
 * left and right (the player's from the touch drag, a rival's towards the map's AI guide of its
 * colour), jumps off jump boxes and takes their colour. The player's combo grows with each ball
 * of its colour and gives BallScore. Reaching the track's end goes to GameLogic.onEndReached.
 */
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
	public enum ScoreType
	{
		JUMP,
	}

	/// <summary>
	/// Set in Awake by a ball whose isAI is false; if there are several such balls, the last one to
	/// wake is kept.
	/// </summary>
	public static Player Instance;

	public bool isAI = false;
	public int aiIndex = 0;

	public GameObject sphere;
	public Transform cameraRig;

	public float speed = 10.0f;
	public float dragRate = 0.02f;
	public float jumpTime = 0.6f;
	public float jumpHeight = 3.0f;

	public ScoreType scoreType = ScoreType.JUMP;
	public string color = "Red";

	public bool IsLive = false;
	public float invincibleTime = 0;
	/// <summary>
	/// Grows by the frame time on every live, playing frame and is never lowered here.
	/// </summary>
	public float DashCoolTime = 1.0f;
	public int combo = 0;

	float jumpTimer = 0;
	float speedUpTime = 0;
	/// <summary>
	/// Pointer x of the previous frame, which lets Steer turn the drag into a per-frame difference.
	/// </summary>
	float lastX;
	Vector3 startPosition;
	GameObject trail;
	GameObject ball;
	SkinInfo skin;

	public bool IsJumping { get { return jumpTimer > 0; } }

	public bool IsInvincible { get { return invincibleTime > 0; } }

	public int BallScore { get { return 1 + combo; } }

	void Awake()
	{
		if (!isAI)
		{
			Instance = this;
		}
		// Saved once so that Start can put the ball back; Start is public and TailManager.SetSkin
		// calls it again.
		startPosition = transform.position;
	}

	public void Start()
	{
		transform.position = startPosition;
		sphere.transform.localPosition = Vector3.zero;
		IsLive = false;
		invincibleTime = jumpTimer = speedUpTime = 0;
		combo = 0;

		// A rival wears one of the skins that SkinManager pairs with the player's.
		var skins = SkinManager.Instance;
		skin = isAI ? skins.GetSkinInfo(SkinManager.aiSkinList[skins.skinId][aiIndex]) : skins.curSkinInfo;
		ChangeColor("Red");

		// Start may run again on the same ball, so the old trail is removed before a new one is
		// made; ChangeColor likewise replaces the old ball model.
		if (trail != null)
		{
			Destroy(trail);
		}
		var tail = TailManager.Instance.GetInfo(TailManager.Instance.tailId);
		if (tail != null)
		{
			trail = Instantiate(tail.gameObject, sphere.transform);
		}
	}

	void Update()
	{
		if (!IsLive || !GameController.Instance.IsPlaying())
		{
			return;
		}

		float dt = Time.deltaTime;
		invincibleTime -= dt;
		speedUpTime -= dt;
		DashCoolTime += dt;

		var pos = transform.position;
		// Example: speed 10 during a speed-up becomes 15 times the speed rate, so at a rate of 1
		// with 1/30 s frames the ball moves 0.5 units a frame.
		pos.z += speed * (speedUpTime > 0 ? 1.5f : 1.0f) * GameLogic.Instance.GetSpeedRate() * dt;
		pos.x = Mathf.Clamp(pos.x + Steer(pos), -GameLogic.Instance.GetRoadWidth(), GameLogic.Instance.GetRoadWidth());
		transform.position = pos;

		if (jumpTimer > 0)
		{
			jumpTimer -= dt;
			float t = Mathf.Clamp(1.0f - jumpTimer / jumpTime, 0, 1);
			// A parabola over the jump: with jumpTime 0.6 and 0.3 s left, t is 0.5 and the height
			// is jumpHeight. Once the timer passes zero, t is clamped to 1 and the ball is back at
			// height 0.
			sphere.transform.localPosition = new Vector3(0, jumpHeight * 4.0f * t * (1.0f - t), 0);
		}

		// Fires on every playing frame at or past the end until IsLive turns false or the game
		// stops playing.
		if (pos.z >= StageManager.Instance.trackLength && GameLogic.Instance.onEndReached != null)
		{
			GameLogic.Instance.onEndReached(this);
		}
	}

	float Steer(Vector3 pos)
	{
		if (isAI)
		{
			// Heads for the nearest guide of its colour ahead.
			GameObject guide = null;
			foreach (var map in StageManager.Instance.maps)
			{
				foreach (var g in map.aiGuides)
				{
					if (g.CompareTag(color) && g.transform.position.z > pos.z && (guide == null || g.transform.position.z < guide.transform.position.z))
					{
						guide = g;
					}
				}
			}
			// Moves at most speed times the frame time towards the guide, so speed 10 with 0.1 s
			// frames gives up to 1 unit. With no guide ahead, the ball goes straight.
			return guide == null ? 0 : Mathf.MoveTowards(pos.x, guide.transform.position.x, speed * Time.deltaTime) - pos.x;
		}

		float x = Input.mousePosition.x;
		// Gives no movement on the press frame, because lastX still holds the previous frame's
		// pointer, which may be far from the new touch. A 100 pixel drag at rate 0.02 moves 2
		// units.
		float move = (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)) ? (x - lastX) * dragRate : 0;
		lastX = x;
		return move;
	}

	public void Jump()
	{
		jumpTimer = jumpTime;
	}

	public void ChangeColor(string tag)
	{
		color = tag;

		if (ball != null)
		{
			Destroy(ball);
		}
		// Any tag other than Green or Yellow gets the skin's default ball.
		var model = (tag == "Green") ? skin.playerBall_Green : (tag == "Yellow") ? skin.playerBall_Yellow : skin.playerBall;
		if (model != null)
		{
			ball = Instantiate(model, sphere.transform);
		}
	}

	public void ShowGainPoint(int point, GameObject target)
	{
		var fx = Instantiate(ObjectManager.Instance.fxPoint);
		fx.transform.position = target.transform.position;
		var text = fx.GetComponent<UnityEngine.UI.Text>();
		if (text != null)
		{
			text.text = string.Format("+{0}", point);
		}
		DOTween.Sequence()
			.Append(fx.transform.DOMove(target.transform.position + Vector3.up * 2.0f, 0.5f))
			.AppendCallback(() => Destroy(fx));
	}

	public void ShowGainBallFx()
	{
		ShowFx("FxBallGlow");
	}

	public void ShowSpeedUpFx()
	{
		ShowFx("FxGlowParticle");
	}

	void ShowFx(string name)
	{
		var fx = ObjectManager.Instance.GetObject(name);
		if (fx == null)
		{
			return;
		}
		fx.transform.position = sphere.transform.position;
		fx.SetActive(true);
		DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => ObjectManager.Instance.PushObject(name, fx));
	}

	public bool CancelCombo()
	{
		bool lost = combo > 0;
		combo = 0;
		return lost;
	}

	public void SpeedUp()
	{
		// Sets the time rather than adding to it, so repeated speed-ups within a second do not
		// stack.
		speedUpTime = 1.0f;
	}

	public void FxZoomOutIn()
	{
		if (cameraRig == null)
		{
			return;
		}
		DOTween.Sequence()
			.Append(cameraRig.DOBlendableLocalMoveBy(new Vector3(0, 0, -2.0f), 0.25f))
			.Append(cameraRig.DOBlendableLocalMoveBy(new Vector3(0, 0, 2.0f), 0.25f));
	}
}
