
/// <summary>
/// One released version of the bundle: its version string and its ordinal in the release history.
/// </summary>
public class TrackedBundleVersionInfo
{
	public readonly string version;
	public readonly int ordinal;

	public TrackedBundleVersionInfo (string version, int ordinal)
	{
		this.version = version;
		this.ordinal = ordinal;
	}
}
