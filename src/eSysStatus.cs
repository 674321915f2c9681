/// <summary>
/// System states: paused or resumed, two values in all.
/// </summary>
public enum eSysStatus
{
    pause,
    resume,
}
