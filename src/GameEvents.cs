/*
 * Central list of notification names used with the notification center. Each value equals its
 * field name, so these constants and plain literals such as "OnFireNodeExplode" refer to the same
 * notification. A handler only runs when poster and observer use the same name.
 */
using UnityEngine;

public class GameEvents {
	public const string OnToolSelect = "OnToolSelect";
	public const string OnBombPlanted = "OnBombPlanted";
	public const string OnBombExplode = "OnBombExplode";
	public const string OnBallBreakerUsed = "OnBallBreakerUsed";
	public const string OnCannonStartAim = "OnCannonStartAim";
	public const string OnCannonShot = "OnCannonShot";
	public const string OnCutterCutStick = "OnCutterCutStick";
	public const string OnBulletExplode = "OnBulletExplode";
	public const string OnBombCutStick = "OnBombCutStick";
	public const string OnStickJointBreak = "OnStickJointBreak";
	public const string OnLevelCompleted = "OnLevelCompleted";
	public const string OnLevelStarted = "OnLevelStarted";
	public const string OnToolsUsed = "OnToolsUsed";
	public const string OnPerfectScore = "OnPerfectScore";
	public const string OnFireNodeExplode = "OnFireNodeExplode";
	public const string OnWeakNodeDestroyed = "OnWeakNodeDestroyed";
}
