/*
 * Runs a boss that fills a cooldown meter while the hero's column is 9 or more, reporting progress
 * through BossStatusChangeSignal. When the meter fills, it calls the subclass hook onBoost one
 * second later and restarts the meter three seconds after that. Touching the hero once plays a
 * farewell pop, shrinks the boss away and dispatches GameOverSignal with HERO_DIE false. Awake
 * pulls the shared game model and signals from the game context's injection binder, and reset
 * reruns Awake to restore the starting state.
 */
using UnityEngine;
using System.Collections;

public class BaseBoss : StaticObject 
{
	public float coolDownTime;

	public Transform helloPop;
	public Transform byePop;

	protected IGameCtxModel m_modelGameCtx;
	protected BossStatusChangeSignal m_signalBossStatusChange;
	protected GameOverSignal m_signalGameOver;

	private bool m_start;
	private float m_timer;
	private bool m_meet;
	
	void Awake()
	{
		var gameCtx = GameRoot.Instance.GAME_CONTEXT;
		m_modelGameCtx = gameCtx.injectionBinder.GetInstance<IGameCtxModel>();
		m_signalBossStatusChange = gameCtx.injectionBinder.GetInstance<BossStatusChangeSignal>();
		m_signalGameOver = gameCtx.injectionBinder.GetInstance<GameOverSignal>();

		m_start = true;
		m_meet = false;
		m_timer = 0.0f;
		helloPop.gameObject.SetActive(false);
		byePop.gameObject.SetActive(false);
	}

	public override void reset()
	{
		base.reset();
		Awake();
	}

	override public void onHitOtherObject(GameObject other)
	{
		// m_meet makes the farewell run only once. Every object reported here must carry a
		// BaseMapObject component.
		if (!m_meet && other.GetComponent<BaseMapObject>().m_type == eMapObject.hero) 
		{
			m_meet = true;
			StartCoroutine(sayingBye());
		}
	}

	public void SayHello()
	{
		StartCoroutine(sayingHello());
	}

	public void ClearCooldown()
	{
		m_timer = 0.0f;
	}

	IEnumerator sayingBye()
	{
		// semiFree makes Hero.SetMoveDirection ignore input, so the hero stands still while the
		// farewell plays.
		m_modelGameCtx.HERO.STATUS = eHeroStatus.semiFree;
		m_modelGameCtx.MAP_CAMERA.SetBossLightRange(true);

		yield return null;
		byePop.localScale = Vector2.zero;
		byePop.gameObject.SetActive(true);
		TweenScale.Begin(byePop.gameObject, 0.5f, Vector3.one);
		yield return new WaitForSeconds(2.0f);
		byePop.gameObject.SetActive(false);

		// Scales x to 0 over 0.5 s, and the next wait matches that tween before the boss is marked
		// dead.
		TweenScale.Begin(gameObject, 0.5f, new Vector3(0.0f, 1.0f));
		yield return new WaitForSeconds(0.5f);

		m_modelGameCtx.HERO.STATUS = eHeroStatus.free;
		// From here on onUpdate returns false, so its owner can drop this boss.
		m_isAlive = false;
		m_signalGameOver.HERO_DIE = false;
		m_signalGameOver.Dispatch(10, false);
	}

	IEnumerator sayingHello()
	{
		yield return new WaitForSeconds(1.0f);

		helloPop.localScale = Vector2.zero;
		helloPop.gameObject.SetActive(true);
		TweenScale.Begin(helloPop.gameObject, 0.5f, Vector3.one);
		yield return new WaitForSeconds(2.0f);


		m_modelGameCtx.MAP_CAMERA.FlashMask(transform, m_modelGameCtx.HERO.transform);

		yield return new WaitForSeconds(2.0f);
		helloPop.gameObject.SetActive(false);
	}
	
	public override bool onUpdate (float deltaTime)
	{
		// Both guards keep m_isAlive as the result without touching the timer: m_start is off
		// during the delayStart window, and m_meet is set after the hero has been met.
		if (!m_start || m_meet) 
		{
			return m_isAlive;
		}

		// Works out to X < 9, so with the hero at X 8 the meter holds and at X 9 it runs.
		if (m_modelGameCtx.HERO.X - 10 + 1 < 0) 
		{
			return m_isAlive;
		}

		m_timer += deltaTime;

		if (m_timer > coolDownTime) 
		{
			m_timer = 0.0f;

			// Reports an empty meter and then a full one, each with value 1.0, before the skill
			// window starts.
			m_signalBossStatusChange.Dispatch(false, 1.0f);
			m_signalBossStatusChange.Dispatch(true, 1.0f);

			StartCoroutine(delayStart());

			// Pauses the meter until delayStart sets m_start again, four seconds later.
			m_start = false;
		} 
		else 
		{
			// Reports the meter's progress: with coolDownTime 5 and m_timer 2.5 this dispatches
			// 0.5.
			m_signalBossStatusChange.Dispatch(false, m_timer / coolDownTime);
		}

		return m_isAlive;
	}

	/// <summary>
	/// Empty hook that delayStart calls one second after the meter fills; Medusa and Minotaur
	/// override it with their skills.
	/// </summary>
	virtual protected void onBoost()
	{

	}

	IEnumerator delayStart()
	{
		yield return new WaitForSeconds(1.0f);
		onBoost();
		yield return new WaitForSeconds(3.0f);
		m_start = true;
	}
}
