/*
 * How strongly dcUtil.Vibrate shakes the device.
 */
public enum VibrateLevel
{
	Light,
	Medium,
	Heavy
}
