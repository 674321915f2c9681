/// <summary>
/// Camera states; Approching is the only one declared.
/// </summary>
public enum eCameraStatus
{
    Approching,
}
