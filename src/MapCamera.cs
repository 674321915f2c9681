/*
 * Keeps the camera 80 units above the hero each frame, plus one queued shake offset per frame. It
 * also drives the light mask material's "_LightRange" between a small default, a temporary wider
 * range and a boss range. FollowHero starts the following, LightFocusOn stops it and jumps to a
 * target, and FlashMask plays a boss intro pan. m_signalCameraStatusChange must be assigned before
 * FlashMask reaches its final dispatch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapCamera : MonoBehaviour
{

    public CameraStatusChangeSignal m_signalCameraStatusChange { private get; set; }
	public SpriteRenderer m_lightMask;

	public Transform      m_flashMask;

	private const float   Y_OFFSET                = 80f;
	private const float   MIN_LIGHT_RANGE         = 0.27f;
	private const float   MAX_LAIGHT_RANGE        = 0.57f;
	private const float   MEET_BOSS_RANGE         = 0.75f;

	private Transform     m_heroTransform;

	private Vector2       m_curCamPosition;
	private Vector2       m_cameraOffset          = Vector2.zero;

	private readonly Queue<Vector2> m_shockQueue  = new Queue<Vector2>();

	private bool          m_expanding             = false;



    #region MonoBehaviour

    /// <summary>
    /// The position is set before the queue is read, so each frame uses the offset dequeued on the
    /// previous frame.
    /// </summary>
    void Update()
    {
        if (m_heroTransform != null)
        {
            m_curCamPosition = m_heroTransform.localPosition + new Vector3(0, Y_OFFSET);

            transform.localPosition = m_curCamPosition + m_cameraOffset;
        }

		// One queued offset is used per frame. After the queue empties, the offset goes back to
		// zero.
		if (m_shockQueue.Count > 0)
		{
			m_cameraOffset = m_shockQueue.Dequeue();
		}
		else
		{
			m_cameraOffset = Vector2.zero;
		}
    }

    #endregion

    public void FollowHero(Transform heroTrans)
    {
        m_heroTransform = heroTrans;
        m_curCamPosition = heroTrans.localPosition + new Vector3(0, Y_OFFSET);
        transform.localPosition = m_curCamPosition;

		// Each new follow also resets the light range to MIN_LIGHT_RANGE.
		m_lightMask.material.SetFloat("_LightRange", MIN_LIGHT_RANGE);
    }

    public void SetBossLightRange(bool tween = false)
    {
        if (tween)
        {
            TweenMaterial.Begin(m_lightMask.gameObject, 0.3f, "_LightRange", MEET_BOSS_RANGE);
        }
        else
        {
            m_lightMask.material.SetFloat("_LightRange", MEET_BOSS_RANGE);
        }
    }

    public void LightFocusOn(Transform trans)
    {
        // With m_heroTransform cleared, Update stops moving the camera, shake offsets included,
        // until FollowHero is called again.
        m_heroTransform = null;
        transform.localPosition = trans.position + new Vector3(0, Y_OFFSET);
    }

	public void FlashMask(Transform bossPos, Transform heroPos)
	{
		StartCoroutine(flashingMask(bossPos, heroPos));
	}

	/// <summary>
	/// Calls made while an expansion is running are ignored, so expansions do not stack. One cycle
	/// keeps IN_EXPANDING true for 0.6 s plus keepTime, so a keepTime of 2 gives 2.6 s.
	/// </summary>
	public void ExpandRange(float keepTime)
	{
		if (m_expanding)
		{
			return;
		}

		StartCoroutine(expandingRange(keepTime));
	}

	public bool IN_EXPANDING
	{
		get
		{
			return m_expanding;
		}
	}

	/// <summary>
	/// Queues ten random offsets, with x in 0..2 and y in 0..10 units, so one shake lasts ten
	/// frames. A call made during a shake appends ten more.
	/// </summary>
	public void Shock()
	{
		for (int i = 0; i < 10; ++i)
		{
			m_shockQueue.Enqueue(new Vector2(UnityEngine.Random.value * 2, UnityEngine.Random.value * 10));
		}
	}

    #region Private functions

    private IEnumerator flashingMask(Transform bossPos, Transform heroPos)
    {
		// The flash mask sweeps from x -1800 to 1800 over 1 s, while the camera moves underneath
		// it.
		var tween = TweenPosition.Begin(m_flashMask.gameObject, 1f, new Vector3(1800, 0));
		tween.from = new Vector3(-1800, 0);

		yield return new WaitForSeconds(0.3f);

		// The pan toward the boss runs its 0.3 s before the tween below replaces it on the same
		// object (TweenPosition.Begin reuses the component).
		TweenPosition.Begin(gameObject, 0.3f, bossPos.position + new Vector3(-1000, Y_OFFSET));

		yield return new WaitForSeconds(0.3f);

		// The camera slides in from 1800 units to the right of the hero to its usual follow
		// position.
		var tween3 = TweenPosition.Begin(gameObject, 0.5f, heroPos.localPosition + new Vector3(0, Y_OFFSET));
		tween3.from = heroPos.localPosition + new Vector3(1800, Y_OFFSET);

		yield return new WaitForSeconds(0.5f);
        // Dispatched about 1.1 seconds after start: 0.3 s, 0.3 s and 0.5 s.
        m_signalCameraStatusChange.Dispatch(eCameraStatus.Approching);
    }

	private IEnumerator expandingRange(float keepTime)
	{
		m_expanding = true;

		// The range widens to MAX_LAIGHT_RANGE over 0.3 s, holds for keepTime, then narrows back
		// to MIN_LIGHT_RANGE over 0.3 s.
		TweenMaterial.Begin(m_lightMask.gameObject, 0.3f, "_LightRange", MAX_LAIGHT_RANGE);

		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(keepTime);

		TweenMaterial.Begin(m_lightMask.gameObject, 0.3f, "_LightRange", MIN_LIGHT_RANGE);

		yield return new WaitForSeconds(0.3f);

		m_expanding = false;
	}

    #endregion
}
