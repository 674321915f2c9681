/*
 * Covers the screen with a shader fade on the Background image's material, driven by
 * ShowLoadingSignal. Show and hide each come either instant or animated over ANIM_TIME. The
 * animated paths run coroutines that step _FadeRange on each frame before snapping to the final
 * values. Each path that completes calls the stored callback: show paths call it with the object
 * active, hide paths call it just before deactivating the object. Every path sets _LightRange to
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class UILoadingMediator : BaseMediator
{
    // ====================================================================
    //                              Constants
    // ====================================================================

    private const float ANIM_TIME = 0.4f;

    // ====================================================================
    //                              Properties
    // ====================================================================
    
    [Inject]
    public ShowLoadingSignal m_signalShowLoading { get; set; }
    
    // ====================================================================
    //                              Attributes
    // ====================================================================
    Material m_material;

    /// <summary>
    /// Holds only the callback of the latest request; it is overwritten on each request and not
    /// cleared after it runs.
    /// </summary>
    System.Action m_callback;

    // ====================================================================
    //                            Public Methods
    // ====================================================================

    public override void OnRegister()
    {
        base.OnRegister();

        // The material is fetched once and reused by every fade step.
        m_material = m_ui.GetWidget<RawImage>("Background").material;

        // A _FadeRange of 0 is the value the show paths end on; the hide paths end on 1.
        setLightParam(0, 0);

        m_signalShowLoading.AddListener(onShowLoading);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        m_signalShowLoading.RemoveListener(onShowLoading);
    }

    // ====================================================================
    //                            Private Methods
    // ====================================================================

    private void onShowLoading(bool show, bool instant,Action callback)
    {
        // Only the latest callback is kept; a second request before the fade ends replaces the
        // first, and its fade stops.
        StopAllCoroutines();
        // Routes the four show/instant combinations to their paths.
        m_callback = callback;
        if (show)
        {
            if (instant)
            {
                setLoading();
            }
            else
            {
                showLoading();
            }

        }
        else
        {
            if (instant)
            {
                setHide();
            }
            else
            {
                hideLoading();
            }
        }
    }

    /// <summary>
    /// Jumps straight to the shown state, activates the object, then runs the callback before
    /// returning.
    /// </summary>
    private void setLoading()
    {
        m_ui.GetWidget("WaittingLogo").SetEnable(true);
        setLightParam(0f, 0f);

        gameObject.SetActive(true);
        if (m_callback != null)
        {
            m_callback();
        }
    }

    /// <summary>
    /// The callback runs before deactivation, so it sees the object still active.
    /// </summary>
    private void setHide()
    {
        m_ui.GetWidget("WaittingLogo").SetEnable(false);
        setLightParam(0f, 1f);

        if (m_callback != null)
        {
            m_callback();
        }
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Starts from the hidden values, with the logo off until the fade finishes.
    /// </summary>
    private void showLoading()
    {
        gameObject.SetActive(true);
        m_ui.GetWidget("WaittingLogo").SetEnable(false);
        setLightParam(0f, 1f);
        StartCoroutine(showingLoading());
    }

    private IEnumerator showingLoading()
    {
        // fadeTime is about 0.133 s and curveTime about 0.267 s. _FadeRange falls linearly from 1
        // to 0 over curveTime, then holds at 0; at timer 0.133 it is 0.5.
        var fadeTime = 8 / 60f;
        var curveTime = ANIM_TIME - fadeTime;
        var timer = 0f;
        while(timer <= ANIM_TIME)
        {
            m_material.SetFloat("_FadeRange", timer < curveTime ? (1-(timer / curveTime)) : 0f);
            timer += Time.deltaTime;
            yield return null;
        }
        // Snaps to the exact end values, since the last frame's timer seldom lands on ANIM_TIME.
        setLightParam(0f, 0f);
        m_ui.GetWidget("WaittingLogo").SetEnable(true);
        // Waits one more frame after showing the logo before the callback runs.
        yield return null;
        if (m_callback != null)
        {
            m_callback();
        }

    }

    private void hideLoading()
    {
        gameObject.SetActive(true);
        m_ui.GetWidget("WaittingLogo").SetEnable(false);
        setLightParam(0f, 0f);
        StartCoroutine(hidingLoading());
    }

    private IEnumerator hidingLoading()
    {
        // The reverse curve: _FadeRange holds 0 for the first 0.133 s, then rises linearly to 1 at
        // 0.4 s; at timer 0.267 it is (0.267 - 0.133) / 0.267 = 0.5.
        var interval = 8 / 60f;
        var curveTime = ANIM_TIME - interval;

        var timer = 0f;
        while (timer <= ANIM_TIME)
        {
            m_material.SetFloat("_FadeRange", timer <= interval ? 0f : (timer - interval) / curveTime);
            timer += Time.deltaTime;
            yield return null;
        }
        setLightParam(0f, 1f);

        yield return null;
        if (m_callback != null)
        {
            m_callback();
        }

        // Deactivation comes last, after the callback has run.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets both shader properties together, so no path leaves one of them stale.
    /// </summary>
    private void setLightParam(float lightRange,float fadeRange)
    {
        m_material.SetFloat("_LightRange", lightRange);
        m_material.SetFloat("_FadeRange", fadeRange);
    }
}
