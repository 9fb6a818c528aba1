// Stand-in for the Android display metrics plugin (DisplayMetricsAndroid): a density of 1.
public static class DisplayMetricsAndroid
{
	public static float Density { get { return 1f; } }
}
