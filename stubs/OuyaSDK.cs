// Stand-in for the OUYA SDK: this machine is no OUYA, unless a test switches runningOnOUYA.
public static class OuyaSDK {
	public static bool runningOnOUYA = false;

	public static bool IsOUYA() {
		return runningOnOUYA;
	}
}
