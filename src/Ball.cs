/*
 * Moves the ball one step per physics tick and reacts to what its bone hits. Start subscribes to
 * DataModel's start, revival and bone-collision delegates, and OnBoneCollider sorts each forwarded
 * hit by tag into landing, acceleration, win or loss handlers. FixedUpdate grows a downward speed,
 * pins y at BALL_Y_BOUNDS and reports the overshoot through SetBallTrans, while the landing and
 * gameOver flags halt it.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	public Transform trans;
	public Animator animator;

	public Rigidbody rigid;
	public GameObject fallingEffect;
	public ParticleSystem colliderEffect;
	public GameObject accelerateEffect;

	public ParticleSystem diedEffect;
	public ParticleSystem markEffect;

	public AudioSource audioSource;
	public AudioSource accelerateAudioSource;

	public ParticleSystem girlParticleSystem;

	public GameObject bone;

	public GameObject downRoleModel;
	public GameObject landRoleModel;

	/// <summary>
	/// Speeds are y offsets per FixedUpdate, with negative meaning down; starting from -0.08 and
	/// adding -0.002 per step, the speed reaches the -0.13 cap after 25 steps.
	/// </summary>
	public const float InitSpeedValue = -0.08f;
	public const float speedAccValue = -0.002f;
	public const float maxSpeedValue = -0.13f;
	public const float superMaxSpeedValue = -0.13f;

	public const float maxAnimatorSpeed = 10f;
	public const float speedAnimatorValue = 0.01f;

	const float BALL_X_BOUNDS = 6.42f;
	const float BALL_Y_BOUNDS = 7.74f;
	const float BALL_Z_BOUNDS = -28f;

	const string ANIMATOR_UP = "up";
	const string ANIMATOR_DOWN = "down";
	const string ANIMATOR_LAND = "land";
	const string ANIMATOR_BOTTOM = "bottom";
	const string ANIMATOR_VICTORY = "victory";
	const string ANIMATOR_IDLE = "idle";

	Vector3 currentSpeed;

	int accelerateCount = 0;

	DataModel model;

	float currentY;

	bool gameOver = false;
	bool win = false;

	int pauseCount = 0;
	bool landing = false;

	BoneCollider boneCollider;

	bool isFlying = false;

	bool isFirst = true;
	int count = 0;
	// Use this for initialization

	void Start ()
	{
		model = SingleInstance<DataModel>.Instance;
		model.startGameDelegate += OnStartGame;
		model.revivalGameDelegate += OnRevivalGame;
		model.boneColliderDelegate += OnBoneCollider;

		boneCollider = bone.GetComponent<BoneCollider>();

		Reset();
	}

	/// <summary>
	/// Restores a new-game state with speed InitSpeedValue at the born position, but leaves landing
	/// set, so FixedUpdate holds the ball still until OnJumpEnd runs.
	/// </summary>
	public void Reset()
	{
		isFirst = true;
		win = false;
		landing = false;
		gameOver = false;
		accelerateCount = 0;
		currentSpeed.y = 0;

		landing = true;
		currentSpeed.y = 0;
		RoleAnimator(2);

		fallingEffect.SetActive(true);
		accelerateEffect.SetActive (false);
		fallingEffect.transform.localScale = new Vector3 (0.4f, 0.5f, 0.15f);

		currentSpeed = new Vector3 (0, InitSpeedValue, 0);

		// BALL_BORN_Y 7.46 is below BALL_Y_BOUNDS, so the first moving step lifts the ball to 7.74.
		trans.localPosition = new Vector3 (Define.BALL_BORN_X, Define.BALL_BORN_Y, Define.BALL_BORN_Z);
	}

	void OnStartGame(string levelId)
	{
		Reset();
	}

	/// <summary>
	/// Setting breakCount to BREAK_COUNT makes OnBoneCollider treat the next danger hit as safe;
	/// the ball then falls from y 10 at once, since landing is cleared.
	/// </summary>
	void OnRevivalGame(string levelId)
	{
		win = false;
		model.breakCount = Define.BREAK_COUNT;
		gameOver = false;
		accelerateCount = 0;

		fallingEffect.SetActive(true);
		accelerateEffect.SetActive (false);

		currentSpeed = new Vector3(0, -0.1f, 0);

		trans.localPosition = new Vector3 (BALL_X_BOUNDS, 10f, Define.BALL_BORN_Z);

		RoleAnimator(1);

		landing = false;
	}

	/// <summary>
	/// Hits are ignored after game over, and safe hits are ignored while isFlying is set (Flying
	/// clears it 0.4 seconds after a handled hit); a danger hit counts as safe when the buff is on
	/// or breakCount has reached BREAK_COUNT.
	/// </summary>
	void OnBoneCollider(Collider collider)
	{
		if(gameOver || (collider.tag == Define.TAG_SAFE && isFlying))
		{
			return;
		}
		isFlying = true;
        Invoke("Flying", 0.4f);
		
		if(collider.tag == Define.TAG_ACCELERATE)
		{
			AccelerateCollider(collider.gameObject);
		}
		else if(collider.tag == Define.TAG_BOTTOM)
		{
			BottomCollider();
		}
		else if(collider.tag == Define.TAG_DANGER)
		{
			if(model.haveAccelerateBuff || (model.breakCount >= Define.BREAK_COUNT))
			{
				SafeCollider(collider);
			}
			else
			{
				DangerCollider();
			}
		}
		else if(collider.tag == Define.TAG_SAFE)
		{
			SafeCollider(collider);
		}
	}

	/// <summary>
	/// Ends a landing; FixedUpdate resumes from a speed of -0.09.
	/// </summary>
	public void OnJumpEnd()
	{
		landing = false;
		currentSpeed.y = -0.09f;
	}


    void Flying()
    {
        isFlying = false;
    }

	void FixedUpdate()
	{
		if(gameOver)
		{
			StopAccelerateSound();
			fallingEffect.SetActive(false);
			accelerateEffect.SetActive(false);
			fallingEffect.SetActive(false);
			return;
		}
		if(landing)
			return;

		// Apex of an upward bounce: from 0.08 the speed drops by 0.002 per step, and once the next
		// drop would reach zero or below, the speed is set to 0 and the pause starts.
		if(currentSpeed.y > 0 && currentSpeed.y + speedAccValue <= 0)
		{
			pauseCount = 1;
			currentSpeed.y = 0;
			return;
		}
		
		// The ball holds for six steps in all: the apex step plus five more while pauseCount
		// climbs to 6; on the next step pauseCount is reset to 0 and motion resumes.
		if(pauseCount > 0 && pauseCount <= 6)
		{
			if(pauseCount < 6)
			{
				pauseCount ++;
				return;
			}
			else
			{
				pauseCount = 0;
			}
		}
		
		currentSpeed.y += speedAccValue;
		if(currentSpeed.y <= maxSpeedValue)
		{
			currentSpeed.y = maxSpeedValue;
		}

		animator.speed += speedAnimatorValue;
		if(animator.speed >= maxAnimatorSpeed)
		{
			animator.speed = maxAnimatorSpeed;
		}

		EffectHandler();

		// If the next y falls below BALL_Y_BOUNDS, the model gets that unclamped y and speed and
		// the ball is pinned at the bound; otherwise the model gets the bound with zero speed.
		bool needTrigger = false;
		currentY = trans.localPosition.y + currentSpeed.y;

		if(currentY < BALL_Y_BOUNDS)
		{
			model.SetBallTrans(currentY, currentSpeed, true);
			currentY = BALL_Y_BOUNDS;
			needTrigger = true;
		}

		trans.localPosition = new Vector3( BALL_X_BOUNDS, currentY , BALL_Z_BOUNDS + 0.15f);
		model.ballY = trans.localPosition.y;

		if(!needTrigger)
		{
			model.SetBallTrans(BALL_Y_BOUNDS, Vector3.zero, true);
		}
	}

	/// <summary>
	/// Acts only while the ball moves down without the buff: speeds from -0.08 to -0.13 show the
	/// accelerate effect if breakCount is above 2 and the falling trail otherwise, and slower
	/// speeds show the plain trail. The girl particles follow the ball on every call.
	/// </summary>
	void EffectHandler()
	{
		if(currentSpeed.y < 0 && !model.haveAccelerateBuff)
		{
			if(currentSpeed.y <= InitSpeedValue && currentSpeed.y >= maxSpeedValue)
			{
				if(model.breakCount > 2)
				{
					if(fallingEffect.activeSelf)
					{
						fallingEffect.SetActive(false);
					}

					if(!accelerateEffect.activeSelf)
					{
						accelerateEffect.SetActive(true);
						PlayAccelerateSound(Define.ACCELERATE_SOUND);
					}
				}
				else
				{
					if(accelerateEffect.activeSelf)
					{
						accelerateEffect.SetActive(false);
						StopAccelerateSound();
					}

					if(!fallingEffect.activeSelf)
					{
						fallingEffect.SetActive(true);
					}

					float index = (currentSpeed.y - maxSpeedValue) * 20;
					index = 0.4f;
					// The z scale comes to 0.15 + 0.4 = 0.55.
					fallingEffect.transform.localScale = new Vector3(0.4f, 0.5f, 0.15f + index);
				}
			}
			else if(currentSpeed.y < maxSpeedValue)
			{
				if(fallingEffect.activeSelf)
				{
					fallingEffect.SetActive(false);
				}

				if(!accelerateEffect.activeSelf)
				{
					accelerateEffect.SetActive(true);
					PlayAccelerateSound (Define.ACCELERATE_SOUND);
				}
			}
			else
			{
				if(accelerateEffect.activeSelf)
				{
					accelerateEffect.SetActive(false);
					StopAccelerateSound();
				}

				if(!fallingEffect.activeSelf)
				{
					fallingEffect.SetActive(true);
					fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);
				}
			}
		}

		girlParticleSystem.transform.localPosition = new Vector3(BALL_X_BOUNDS, trans.localPosition.y + 0.252f, -28.289f);
	}

	void OnCollisionEnter (Collision collision)
	{
	}

	void OnCollisionExit (Collision collision)
	{
	}

	void OnCollisionStay (Collision collision)
	{
	}

	/// <summary>
	/// Codes map to clips as 0 up, 1 down, 2 land at speed 1.7, 3 victory and -1 idle; other codes
	/// do nothing. Each clip restarts from time 0 and resets the speed that FixedUpdate keeps
	/// raising.
	/// </summary>
	void RoleAnimator(int state)
	{
		switch (state)
		{
			case 0:
			{
				animator.speed = 1;
				animator.Play(ANIMATOR_UP, 0, 0);
				break;
			}
			case 1:
			{
				animator.speed = 1;
				animator.Play(ANIMATOR_DOWN, 0, 0);
				break;
			}
			case 2:
			{
				animator.speed = 1.7f;
				animator.Play(ANIMATOR_LAND, 0, 0);
				break;
			}
			case 3:
			{
				animator.speed = 1;
				animator.Play(ANIMATOR_VICTORY, 0, 0);
				break;
			}
			case -1:
			{
				animator.speed = 1;
				animator.Play(ANIMATOR_IDLE, 0, 0);
				break;
			}
		}
	}

	/// <summary>
	/// Handles a safe landing without the buff: restores the falling trail and plays the hit
	/// effects at the ball. At BREAK_COUNT the floor breaks through breakdownDelegate; otherwise
	/// the hit sound plays. breakCount returns to 0 in both cases.
	/// </summary>
	void ThreeBuffBreak(Collider collider)
	{
		if(accelerateEffect.activeSelf)
		{
			accelerateEffect.SetActive(false);
			StopAccelerateSound();
		}
		if(!fallingEffect.activeSelf)
		{
			fallingEffect.SetActive(true);
		}

		fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);

		colliderEffect.transform.localPosition = transform.localPosition;
		markEffect.transform.localPosition = transform.localPosition;

		colliderEffect.Play();
		markEffect.Play ();

		if(model.breakCount >= Define.BREAK_COUNT)
		{
			// The floor is named by the collider's grandparent, and breakFloorName stops one floor
			// from firing breakdownDelegate twice.
			string floorName = collider.gameObject.transform.parent.parent.name;
			if(model.breakFloorName != floorName)
			{
				model.breakFloorName = floorName;
				model.breakdownDelegate();
			}
		}
		else
		{
			PlaySound(Define.NORMAL_COLLIDER_SOUND);
		}

		

		model.breakCount = 0;
	}

	/// <summary>
	/// With the buff on, each landing clears breakCount and breaks a floor while accelerateFloor is
	/// below ACCELERATE_FLOOR. At that limit the buff ends, and an upward speed of 0.08 gives the
	/// bounce and apex pause in FixedUpdate.
	/// </summary>
	void AccelerateBreak(Collider collider)
	{
		if(model.haveAccelerateBuff)
		{
			model.breakCount = 0;
			if(model.accelerateFloor < Define.ACCELERATE_FLOOR)
			{
				string floorName = collider.gameObject.transform.parent.parent.name;
				if(model.breakFloorName != floorName)
				{
					model.breakFloorName = floorName;
					model.breakdownDelegate();
				}
			}
			else
			{
				model.accelerateFloor = 0;
				model.haveAccelerateBuff = false;
				currentSpeed.y = 0.08f;

				RoleAnimator(2);

				if(accelerateEffect.activeSelf)
				{
					accelerateEffect.SetActive(false);
					StopAccelerateSound();
				}

				if(!fallingEffect.activeSelf)
				{
					fallingEffect.SetActive(true);
				}

				fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);

				colliderEffect.transform.localPosition = transform.localPosition;
				markEffect.transform.localPosition = transform.localPosition;

				colliderEffect.Play();
				markEffect.Play ();
			}
		}
	}

	void SafeCollider(Collider collider)
	{
		if(model.haveAccelerateBuff)
		{
			AccelerateBreak(collider);
		}
		else
		{
			landing = true;
			currentSpeed.y = 0;

			RoleAnimator(2);
			ThreeBuffBreak(collider);
		}
	}

	/// <summary>
	/// On a loss, the death burst takes the danger color at colorIndex, and gameOver makes
	/// FixedUpdate turn the trails off.
	/// </summary>
	void DangerCollider()
	{
		landing = true;
		currentSpeed.y = 0;

		diedEffect.transform.localPosition = transform.localPosition;
		ParticleSystem.MainModule main = diedEffect.main;
		main.startColor = model.dangerColors[model.colorIndex];

		diedEffect.Play();

		gameOver = true;
		win = false;
		model.GameOver(false);
		RoleAnimator(-1);
		PlaySound(Define.GAMEOVER_SOUND);
	}

	/// <summary>
	/// A win on reaching the bottom, with a white burst and the victory animation.
	/// </summary>
	void BottomCollider()
	{
		landing = true;
		currentSpeed.y = 0;

		diedEffect.transform.localPosition = transform.localPosition;
		ParticleSystem.MainModule main = diedEffect.main;
		main.startColor = Color.white;

		diedEffect.Play();

		gameOver = true;
		win = true;
		model.GameOver(true);

		RoleAnimator(3);

		AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound(Define.VICTORY_SOUND);
		audioSource.clip = clip;
		audioSource.Play();
		PlaySound(Define.VICTORY_SOUND);
	}

	/// <summary>
	/// Turns on the buff with accelerateFloor reset, swaps the falling trail for the accelerate
	/// effect, and removes the picked-up object.
	/// </summary>
	void AccelerateCollider(GameObject go)
	{
		accelerateCount ++;

		if(!accelerateEffect.activeSelf)
		{
			accelerateEffect.SetActive (true);
			PlayAccelerateSound (Define.ACCELERATE_SOUND);
		}

		if(fallingEffect.activeSelf)
		{
			fallingEffect.SetActive(false);
		}

		model.haveAccelerateBuff = true;
		model.accelerateFloor = 0;
		// Takes breakCount, or 1 when breakCount is 0: a breakCount of 0 gives 1, and 3 gives 3.
		model.accelerateNotCollider = (model.breakCount == 0)?1:model.breakCount;
		// The pickup jumps the speed straight to the -0.13 cap.
		currentSpeed.y = maxSpeedValue;
		Destroy(go);
		PlaySound(Define.EAT_RADISH_SOUND);
	}

	void CoverHandler()
	{
	}

	/// <summary>
	/// All these sounds share audioSource, so a new clip cuts off one still playing.
	/// </summary>
	void PlaySound(string sound)
	{
		AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound(sound);
		audioSource.clip = clip;
		audioSource.Play();
	}

	void PlayAccelerateSound(string sound)
	{
	}

	void StopAccelerateSound()
	{
		accelerateAudioSource.Stop();
	}
}
