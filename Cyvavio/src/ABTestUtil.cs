/*
 * Builds an A/B test group's file path by replacing every "control" in the path with the group
 * name.
 */
using UnityEngine;

public class ABTestUtil
{
	public static string GetABTestFilePath( string filepath, string abTestGroup )
	{
		return filepath.Replace( "control", abTestGroup );
	}
}
