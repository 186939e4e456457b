/// <summary>
/// Two static flags, exiting and pausing, that any code can read or set; both start false.
/// </summary>
internal class SingletonGlobals
{
	public static bool exiting = false;

	public static bool pausing = false;
}
