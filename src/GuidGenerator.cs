/*
 * Treats a string as a valid GUID only when it is non-empty and exactly 36 characters, the length
 * of the hyphenated form; the characters themselves are not checked.
 */
using UnityEngine;


public static class GuidGenerator
{
	private const int GuidStringLength = 36;
	
	public static bool IsGuidValid(string guid)
	{
		if (string.IsNullOrEmpty(guid))
		{
			return false;
		}
		
		if (guid.Length != GuidStringLength)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns the same result as the one-argument check on guid.
	/// </summary>
	public static bool IsGuidValid(int objectInstanceID, string guid)
	{
        if (!IsGuidValid (guid))
        {
			return false;
		}
        
		return true;
	}
}
