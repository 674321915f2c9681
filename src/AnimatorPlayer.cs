using UnityEngine;

/// <summary>
/// Plays the states of the Animator on its object by name and tells whether the last one is still
/// running.
/// </summary>
public class AnimatorPlayer : MonoBehaviour
{
    Animator m_animator;
    string m_clipName;
    float m_playSpeed = 1f;
    int m_playFrame = -1;

    Animator animator {
        get {
            if (m_animator == null) {
                m_animator = GetComponent<Animator>();
            }
            return m_animator;
        }
    }

    public string CLIP_NAME {
        get { return m_clipName; }
    }

    public float PLAY_SPEED {
        get { return m_playSpeed; }
    }

    /// <summary>
    /// True until the clip reaches its end; a looping clip plays until Stop. A clip started this
    /// frame counts as playing, as the Animator applies it on its next update.
    /// </summary>
    public bool PLAYING {
        get {
            if (m_clipName == null || !gameObject.activeInHierarchy) {
                return false;
            }
            if (Time.frameCount == m_playFrame) {
                return true;
            }
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            return info.IsName(m_clipName) && (info.loop || info.normalizedTime < 1f);
        }
    }

    /// <summary>
    /// Plays the state from its start; a hidden object (an effect) is shown first.
    /// </summary>
    public void Play(string clipName, float speed = 1f) {
        gameObject.SetActive(true);
        m_clipName = clipName;
        m_playSpeed = speed;
        m_playFrame = Time.frameCount;
        animator.speed = speed;
        animator.Play(clipName, -1, 0f);
    }

    /// <summary>
    /// Stops the clip and hides the object that Play showed (a looping effect ends with it).
    /// </summary>
    public void Stop() {
        m_clipName = null;
        animator.speed = 0f;
        gameObject.SetActive(false);
    }
}
