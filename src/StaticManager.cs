/*
 * Static flags and values shared between scene scripts; they persist across scene loads until
 * reassigned.
 */
using UnityEngine;

public class StaticManager 
{
	public static float InitialCarPosition;
	public static int SphereScore;
	public static bool SphereStatus;
	public static bool BarrierStatus; 
	public static bool CarIsRun;
	public static bool GameIsOver;
	public static bool LevelChange;
	public static int CurrentCar = 0;
}
