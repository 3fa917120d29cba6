/*
 * Holds game tuning values as static fields, plus a lazily created singleton whose properties
 * return fixed numbers. The first access to Instance adds a new Config GameObject if none has been
 * assigned.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
	public static float LookHorizontalMax = 60f;
	public static float LookVerticalMin = -10f;
	public static float LookVerticalMax = 20f;
	public static float MoveLimit = 10f;
	public static float MoveSpeedStanding = 10f;
	public static float MoveSpeedCrouching = 4f;
	public static float BasicEnemyMoveTime = 1f;
	public static float FloatEnemyHighY = 3f;
	public static float FloatEnemyLowY = 2f;
	public static float EnemyBulletSpeedMin = 20f;
	
	private static Config instance;
	public static Config Instance {
		get {
			if (instance == null) {
				var obj = new GameObject("Config");
				instance = obj.AddComponent<Config>();
			}
			return instance;
		}
	}
	
	public int InvertY {
		get {
			return -1;
		}
	}
		
	public float MouseSensitivityX {
		get {
			return 5f;
		}
	}
	
	public float MouseSensitivityY {
		get {
			// InvertY is -1, so the vertical sensitivity is -2, which flips mouse Y in
			// Inputs.GetLookDirection.
			return 2*InvertY;
		}
	}
	
	public float HeroForwardSpeed {
		get {
			return 10f;
		}
	}
	
	public float StartCameraRotation {
		get {
			return 6f;
		}
	}
}
