using UnityEngine;

/// <summary>
/// Plays a clip of the Animator on a UI object: the one named, or the default clip set on it.
/// </summary>
public class UIAnimatorPlayer : MonoBehaviour
{
    public string m_defaultClip;

    Animator m_animator;

    public void PlayClip(string clipName = null) {
        if (string.IsNullOrEmpty(clipName)) {
            clipName = m_defaultClip;
        }
        if (string.IsNullOrEmpty(clipName)) {
            return;
        }
        gameObject.SetActive(true);
        if (m_animator == null) {
            m_animator = GetComponent<Animator>();
        }
        if (m_animator != null) {
            m_animator.Play(clipName, -1, 0f);
        }
    }
}
