/*
 * Turns the raw accelerometer into a calibrated, smoothed tilt vector that all callers share
 * through static state. Each read of value subtracts the stored calibration reading, truncates the
 * result to two decimals, blends it into a running low-pass state and scales it by sensitivity.
 */
using UnityEngine;

public class Accelerometer : MonoBehaviour
{
	private static float
		kFilteringFactor = 0.3f,
		sensitivity = 200;
	
	private static Vector3
		position,
		prevValue;
	
	private static bool
		inverse;
	
	public static Vector2 value
	{
		get
		{
			// Every read advances the filter, so reading value twice in one frame smooths twice.
			Vector3 temp = lowPassFilter(Input.acceleration - position);
			
			return new Vector2(-temp.y, inverse ? temp.z : -temp.x);
		}
	}
	
	public static Vector3 acceleration
	{
		get
		{
			return Input.acceleration;
		}
	}
	
	public static Vector3 defaultPosition
	{
		set
		{
			prevValue = position = value;
			
			// When the device was held with more of its pull on x than on z, the vertical output
			// is taken from z instead of -x.
			inverse = Mathf.Abs(position.x) > Mathf.Abs(position.z);
		}
	}
	
	public static Vector3 updateDefaultPosition()
	{
		return defaultPosition = Input.acceleration;
	}

	private static Vector3 lowPassFilter(Vector3 arg)
	{
		arg = round(arg);
		
		// Blends 30% new sample with 70% old state. From a zero state, an input x of 0.1 gives
		// 0.03, which is returned as 0.03 * 200 = 6.
		prevValue.x = arg.x * kFilteringFactor + prevValue.x * (1.0f - kFilteringFactor);
	    prevValue.y = arg.y * kFilteringFactor + prevValue.y * (1.0f - kFilteringFactor);
	    prevValue.z = arg.z * kFilteringFactor + prevValue.z * (1.0f - kFilteringFactor);
		
	    return prevValue * sensitivity;
	}
	
	private static Vector3 round(Vector3 arg)
	{
		// Truncates toward zero: 0.129 becomes 0.12 and -0.129 becomes -0.12.
		return new Vector3((int)(arg.x * 100.0f) / 100.0f, (int)(arg.y * 100.0f) / 100.0f, (int)(arg.z * 100.0f) / 100.0f);
	}
}
