/*
 * Static helpers that format messages with string.Format and send them to the Unity console as
 * logs, warnings or errors, plus assertions. Each [Conditional] symbol is checked where a call is
 * compiled, so these #defines govern only calls inside this file; a call with several attributes
 * stays if any one symbol is defined.
 */
#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_WARN

using UnityEngine;
using System.Diagnostics;

public class D {
	[Conditional("DEBUG_LEVEL_LOG")]
	public static void log( string format, params object[] paramList )
	{
		UnityEngine.Debug.Log( string.Format( format, paramList ) );
	}
	
	[Conditional("DEBUG_LEVEL_WARN")]
	public static void warn( string format, params object[] paramList )
	{
		UnityEngine.Debug.LogWarning( string.Format( format, paramList ) );
	}
	
	[Conditional("DEBUG_LEVEL_ERROR")]
	public static void error( string format, params object[] paramList )
	{
		UnityEngine.Debug.LogError( string.Format( format, paramList ) );
	}
	
	[Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG")]
	public static void assert( bool condition )
	{
		// The one-argument form pauses the editor on failure, while the two-argument form only
		// logs; the local DEBUG_LEVEL_LOG define keeps both inner calls.
		D.assert( condition, string.Empty, true );
	}
	
	[Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG")]
	public static void assert( bool condition, string assertString )
	{
		D.assert(condition, assertString, false);
	}
	
	[Conditional("UNITY_EDITOR"), Conditional("DEBUG_LEVEL_LOG")]
	public static void assert( bool condition, string assertString, bool pauseOnFail )
	{
		if (!condition) {
			UnityEngine.Debug.LogError("Assert failed:" + assertString);
			if(pauseOnFail){
				UnityEngine.Debug.Break();
			}
		}
	}
}
