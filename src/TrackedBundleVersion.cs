/*
 * Holds a fixed list of release entries, each pairing a version string with a sequential number
 * starting at 0, plus the current release; the constructor fills history in order, oldest first.
 */
using UnityEngine;
using System.Collections;

public class TrackedBundleVersion
{   
	public static readonly string bundleIdentifier = "com.velvevia.littleagent";
	public static readonly TrackedBundleVersionInfo Version_1_0 = new TrackedBundleVersionInfo("1.0",0);
	public static readonly TrackedBundleVersionInfo Version_1_0_2 = new TrackedBundleVersionInfo("1.0.2",1);
	public static readonly TrackedBundleVersionInfo Version_1_0_3 = new TrackedBundleVersionInfo("1.0.3",2);
	public static readonly TrackedBundleVersionInfo Version_1_0_4 = new TrackedBundleVersionInfo("1.0.4",3);
	public static readonly TrackedBundleVersionInfo Version_1_0_5 = new TrackedBundleVersionInfo("1.0.5",4);
	public static readonly TrackedBundleVersionInfo Version_1_0_7 = new TrackedBundleVersionInfo("1.0.7",5);
	public static readonly TrackedBundleVersionInfo Version_1_0_8 = new TrackedBundleVersionInfo("1.0.8",6);
	
	public ArrayList history = new ArrayList();
	/// <summary>
	/// The constructor appends this instance as the last history entry, not the Version_1_0_8
	/// field, though both carry the same string and number.
	/// </summary>
	public TrackedBundleVersionInfo current = new TrackedBundleVersionInfo("1.0.8",6);

	public TrackedBundleVersion ()
	{
		history.Add(Version_1_0);
		history.Add(Version_1_0_2);
		history.Add(Version_1_0_3);
		history.Add(Version_1_0_4);
		history.Add(Version_1_0_5);
		history.Add(Version_1_0_7);
		history.Add(current);
	}
}
