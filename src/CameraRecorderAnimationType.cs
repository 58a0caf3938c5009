/// <summary>
/// Replay camera shots. GameManager draws a random shot from the first four; Sky, LookUpward and
/// Bullet only come from its schedule; Default is the value before any shot.
/// </summary>
public enum CameraRecorderAnimationType { LookAt, Rotate, Forword, Beside, Sky, LookUpward, Bullet, Default }
