/*
 * Moves the hero one grid cell at a time. SetMoveDirection stores the wanted direction; each
 * UpdateHero call starts a step when the hero is idle and the map reports the cell reachable,
 * slides toward that cell, and allows an instant reversal mid-step. It then plays an animation
 * chosen from STATUS and facing. Trigger contacts cause damage, freezing or falling into a
 * pitfall. Coroutines time the protection, freeze, dying, dropping and speed-up states.
 * SetHeroInfo must run before HP changes, and SetMap must run before UpdateHero.
 */
using System.Collections;
using UnityEngine;

public class Hero : MoveObject
{
	/// <summary>
	/// protecting waits 0.35 s before this period, so one hit's blink lasts about 1.68 s.
	/// </summary>
	public const float HURT_PROTECTING_TIME = 1.333f;
	public const float MOVE_SPEED = 1.6f;
	/// <summary>
	/// Fast moving gives 1.6 × 1.8 = 2.88 cells per second and also plays animations at 1.8× speed.
	/// </summary>
	public const float FAST_RATE = 1.8f;

	public AnimatorPlayer m_animPlayer;
	public AnimatorPlayer m_effectSkill;
	public AnimatorPlayer m_effectAdHP;
	public AnimatorPlayer m_effectSpeedup;
	public AnimatorPlayer m_effectInvincibe;
	public AnimatorPlayer m_effectAddCoin;
	public AnimatorPlayer m_effectRevive;

	private Map m_map;
	private HeroInfo m_heroInfo;

	private int m_hp;
	private eDirection m_direction;

	/// <summary>
	/// Held input direction. It persists after a step ends, so holding a direction keeps stepping.
	/// m_movingDir is the step in progress and m_direction is the facing used in animation names.
	/// </summary>
	private eDirection m_controlMovingDir;
	private eDirection m_movingDir;
	private int m_destX;
	private int m_destY;
	
	private bool m_inProtecting;
	/// <summary>
	/// Counts overlapping protecting coroutines, so the protection flag clears only when the last
	/// one ends.
	/// </summary>
	private int m_protectingCount;
	private bool m_inHole;
	private bool m_inFastMoving;

	public int X
	{
		// Rounds the sliding position, so X can change about halfway through a step.
		get { return Mathf.RoundToInt(m_position.x); }
	}
	
	public int Y
	{
		get { return Mathf.RoundToInt(m_position.y); }
	}

	public eHeroStatus STATUS
	{
		get;
		set;
	}

	public HeroStatusChangeSignal m_signalHeroStatusChange
	{
		get;
		set;
	}

	public HeroInfoChangeSignal m_signalHeroInfoChange
	{
		get;
		set;
	}

	public void SetHeroInfo(HeroInfo heroInfo)
	{
		STATUS = eHeroStatus.free;

		m_direction = eDirection.down;

		m_inProtecting = false;
		m_inHole = false;
		m_inFastMoving = false;
		
		m_movingDir = eDirection.None;
		m_controlMovingDir = eDirection.None;
		
		m_heroInfo = heroInfo;
		m_hp = m_heroInfo.m_initHP;
	}

	public void SetMap(Map map)
	{
		m_map = map;
		// Every map starts the hero at cell (5, 5).
		setPosition(5, 5);
	}

	public void Revive()
	{
		STATUS = eHeroStatus.free;
		m_inProtecting = false;
		m_inHole = false;
		m_inFastMoving = false;
		m_controlMovingDir = eDirection.None;

		m_hp = m_heroInfo.m_initHP;

		m_sprite.enabled = true;
		m_effectRevive.Play ("revive");

		// Grants 4 seconds of invincibility after the 0.35 s delay that protecting adds.
		Invincible (4);
	}
	
	public void SetMoveDirection(eDirection dir)
	{
		// Input is dropped while frozen or in the boss farewell. frozen() also clears any held
		// direction, so the hero stays still afterwards until new input arrives.
		if (STATUS == eHeroStatus.frozen || STATUS == eHeroStatus.semiFree) 
		{
			return;
		}

		m_controlMovingDir = dir;
	}

	public int HP
	{
		get { return m_hp; }
	}

	public bool IN_FAST_MOVING
	{
		get { return m_inFastMoving; }
	}
	
	public bool INVINCIBLE
	{
		get { return m_inProtecting; }
	}

	public void UseSkill()
	{
		m_effectSkill.Play ("use_skill");
	}
	
	/// <summary>
	/// Clamps HP to [0, m_initHP]: with 2 of 3 HP, +5 gives 3. A loss dispatches hurting, a gain
	/// plays the heal effect, and reaching 0 starts dying.
	/// </summary>
	public void UpdateHP(int incHP)
	{
		m_hp += incHP;

		if (m_hp < 0)
			m_hp = 0;

		if (m_hp > m_heroInfo.m_initHP)
			m_hp = m_heroInfo.m_initHP;

		if (incHP < 0) 
		{
			m_signalHeroStatusChange.Dispatch(eHeroStatus.hurting, m_hp, null);
		}

		if (incHP > 0) 
		{
			m_effectAdHP.Play ("add_hp");
		}

		if (m_hp == 0) 
		{
			STATUS = eHeroStatus.dying;
			StartCoroutine(dying());
		}

		m_signalHeroInfoChange.Dispatch ();
	}

	public void Invincible(int time)
	{
		StartCoroutine(protecting(0.0f, time, true));
	}

	public void PlayGetCoinEffect()
	{
		m_effectAddCoin.Play ("add_coin");
	}

	public void SpeedupMoving(int time)
	{
		StartCoroutine(speedingMoving(time));
	}

	public void UpdateHero()
	{
		if (STATUS == eHeroStatus.death) 
		{
			return;
		}

		if (STATUS == eHeroStatus.free) 
		{
			if (m_movingDir != eDirection.None) 
			{
				// An exact arrival test works because each axis is clamped onto the destination
				// below. Finishing a step while inside a pitfall starts the fall.
				if (Mathf.Abs(m_position.x - m_destX) < Mathf.Epsilon && Mathf.Abs(m_position.y - m_destY) < Mathf.Epsilon) 
				{
					m_movingDir = eDirection.None;

					if (m_inHole) 
					{
						drop ();
					}
				}
				else 
				{
					float x = m_position.x;
					float y = m_position.y;
					float moveSpeed = m_inFastMoving ? FAST_RATE * MOVE_SPEED : MOVE_SPEED;

					switch (m_movingDir) 
					{
					case eDirection.left:
						// Each axis is clamped to the destination so a large frame step cannot
						// overshoot: x 4.98 moving right by 0.05 stops at 5.
						x -= moveSpeed * Time.deltaTime;
						if (x < m_destX) 
						{
							x = m_destX;
						}
						break;
					case eDirection.right:
						x += moveSpeed * Time.deltaTime;
						if (x > m_destX) 
						{
							x = m_destX;
						}
						break;
					case eDirection.up:
						y += moveSpeed * Time.deltaTime;
						if (y > m_destY) 
						{
							y = m_destY;
						}
						break;
					case eDirection.down:
						y -= moveSpeed * Time.deltaTime;
						if (y < m_destY) 
						{
							y = m_destY;
						}
						break;
					}

					setPosition(x, y);
				}
			}

			// A new step starts only when idle. The facing turns even if the cell is blocked. A
			// blocked cell goes to MoveTend and clears the input, so pushing again needs a new
			// SetMoveDirection.
			if (m_movingDir == eDirection.None && m_controlMovingDir != eDirection.None) 
			{
				int x = X;
				int y = Y;

				switch (m_controlMovingDir) 
				{
				case eDirection.left:
					x--;
					break;
				case eDirection.right:
					x++;
					break;
				case eDirection.up:
					y++;
					break;
				case eDirection.down:
					y--;
					break;
				}

				m_direction = m_controlMovingDir;

				if (m_map.CanArrive(x, y)) 
				{
					m_movingDir = m_controlMovingDir;
					m_destX = x;
					m_destY = y;
				} 
				else 
				{
					m_map.MoveTend (x, y);
					m_controlMovingDir = eDirection.None;
				}
			}
			else if (m_controlMovingDir != eDirection.None) 
			{
				switch (m_controlMovingDir) 
				{
				case eDirection.left:
					if (m_movingDir == eDirection.right) 
					{
						m_direction = m_movingDir = eDirection.left;
						m_destX--;
					}
					break;
				case eDirection.right:
					if (m_movingDir == eDirection.left) 
					{
						m_direction = m_movingDir = eDirection.right;
						m_destX++;
					}
					break;
				case eDirection.up:
					if (m_movingDir == eDirection.down) 
					{
						m_direction = m_movingDir = eDirection.up;
						m_destY++;
					}
					break;
				case eDirection.down:
					if (m_movingDir == eDirection.up) 
					{
						m_direction = m_movingDir = eDirection.down;
						m_destY--;
					}
					break;
				}
			}
		}

		// Builds the clip name from a status prefix and the direction enum's name. Statuses
		// without a prefix, such as death, leave the current clip playing.
		string animName = null;

		if (STATUS == eHeroStatus.free) 
		{
			if (m_movingDir == eDirection.None) 
			{
				animName = "stay_" + m_direction;
			} else 
			{
				animName = "move_" + m_direction;
			}
		} 
		else if (STATUS == eHeroStatus.semiFree) 
		{
			animName = "stay_" + m_direction;
		}
		else if (STATUS == eHeroStatus.hurting) 
		{
			animName = "hurt_" + m_direction;
		}
		else if (STATUS == eHeroStatus.droping) 
		{
			animName = "drop_" + m_direction;
		}
		else if (STATUS == eHeroStatus.dying)
		{
			animName = "die_" + m_direction;
		}
		else if (STATUS == eHeroStatus.frozen) 
		{
			animName = "stone_" + m_direction;
		}

		if (animName != null) 
		{
			float speed = m_inFastMoving ? FAST_RATE : 1.0f;
			// Replays only when the clip or its speed changes, so a looping clip is not restarted
			// every frame.
			if (m_animPlayer.CLIP_NAME != animName)
			{
				m_animPlayer.Play(animName, speed);
			} 
			else 
			{
				if (Mathf.Abs(m_animPlayer.PLAY_SPEED - speed) > float.Epsilon)
				{
					m_animPlayer.Play(animName, speed);
				}
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Every trigger collider the hero meets must carry a BaseMapObject component.
		switch (other.GetComponent<BaseMapObject>().m_type) 
		{
		case eMapObject.pitfall:
			m_inHole = true;
			break;
		case eMapObject.spike:
		case eMapObject.arrow:
		case eMapObject.rockfall:
		case eMapObject.dangerWater:
		case eMapObject.bullet:
		case eMapObject.bat:
			hurt ();
			break;
		case eMapObject.medusaLight:
			frozen();
			break;
		case eMapObject.tomb:
			PlayGetCoinEffect();
			break;
		case eMapObject.arrowTrap:
		case eMapObject.lootBox:
		case eMapObject.effect:
		case eMapObject.water:
		case eMapObject.waterBullet:
		case eMapObject.helpStone:
		case eMapObject.hero:
		case eMapObject.monsterBox:
			break;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.GetComponent<BaseMapObject>().m_type == eMapObject.pitfall) 
		{
			m_inHole = false;
		}
	}

	private void setPosition(float x, float y)
	{
		m_position.x = x;
		m_position.y = y;
		refreshPosition ();
	}
	
	/// <summary>
	/// Refused once the hero is already dropping, dying or dead.
	/// </summary>
	private void drop()
	{
		if (STATUS == eHeroStatus.droping || STATUS == eHeroStatus.dying || STATUS == eHeroStatus.death) 
		{
			return;
		}

		STATUS = eHeroStatus.droping;

		StartCoroutine(droping());
	}

	/// <summary>
	/// Waits for the current clip to finish, hides the sprite, then reports death 0.3 s later.
	/// </summary>
	IEnumerator droping()
	{
		while (m_animPlayer.PLAYING) 
		{
			yield return null;
		}

		m_sprite.enabled = false;

		yield return new WaitForSeconds(0.3f);

		STATUS = eHeroStatus.death;
		m_signalHeroStatusChange.Dispatch(eHeroStatus.death, 0, null);
	}

	/// <summary>
	/// Damage is ignored while protected or inside a pitfall, and applies only when free or frozen.
	/// A surviving hero goes to hurting, and protecting sets STATUS to free 0.35 s later, which
	/// also ends a freeze early.
	/// </summary>
	private void hurt(int subHP = 1)
	{
		if (m_inProtecting || m_inHole) 
		{
			return;
		}

		if (STATUS != eHeroStatus.free && STATUS != eHeroStatus.frozen) 
		{
			return;
		}

		UpdateHP (-subHP);

		if (m_hp > 0) 
		{
			STATUS = eHeroStatus.hurting;
			StartCoroutine(protecting(0.35f, HURT_PROTECTING_TIME, false));
		}
	}

	private void frozen()
	{
		// Freezing again while frozen does not extend the 3 seconds; a dropping or dying hero is
		// not frozen.
		if (STATUS == eHeroStatus.frozen || STATUS == eHeroStatus.droping || STATUS == eHeroStatus.dying || STATUS == eHeroStatus.death) 
		{
			return;
		}

		STATUS = eHeroStatus.frozen;
		m_controlMovingDir = eDirection.None;
		StartCoroutine (frozing ());
	}

	IEnumerator frozing()
	{
		yield return new WaitForSeconds(3.0f);
		// Frees the hero only if still frozen, so a hurt taken meanwhile is not overridden here.
		if (STATUS == eHeroStatus.frozen)
		{
			STATUS = eHeroStatus.free;
		}
	}

	IEnumerator protecting(float delayTime, float protectingTime, bool invincible)
	{
		m_inProtecting = true;
		m_protectingCount++;

		if (invincible) 
		{
			m_effectInvincibe.Play("invincible");
		}

		yield return new WaitForSeconds(0.35f);

		// Sets free whatever STATUS is at this point, for invincibility as well as for a hit.
		STATUS = eHeroStatus.free;

		if (invincible) 
		{
			yield return new WaitForSeconds(protectingTime);
		} 
		else 
		{
			// Ping-pongs the sprite's alpha toward 0.5 every 0.3 s as a blink. Afterwards the
			// tween is destroyed and the colour reset, because destroying the tween alone would
			// leave the alpha partway.
			TweenAlpha ta = TweenAlpha.Begin(m_sprite.gameObject, 0.3f, 0.5f);
			ta.style = UITweener.Style.PingPong;
			yield return new WaitForSeconds(protectingTime);
			Destroy (ta);
			m_sprite.color = Color.white;
		}

		// Protection ends with the last of the protections that overlap.
		if (--m_protectingCount > 0)
		{
			yield break;
		}

		m_inProtecting = false;

		if (invincible) 
		{
			m_effectInvincibe.Stop();
		}
	}

	IEnumerator dying()
	{
		// Plays the hero's death sound, then reports death one second later.
		ServiceLnk.Instance.AUDIO_SERVICE.PlaySoundEffect (m_heroInfo.m_dieSound, 1.0f, 1.0f, false);

		yield return new WaitForSeconds(1.0f);
		STATUS = eHeroStatus.death;
		m_signalHeroStatusChange.Dispatch(eHeroStatus.death, 0, null);
	}

	IEnumerator speedingMoving(int time)
	{
		m_inFastMoving = true;
		m_effectSpeedup.Play("speed_up");

		yield return new WaitForSeconds(time);

		m_inFastMoving = false;
		m_effectSpeedup.Stop();
	}
}
