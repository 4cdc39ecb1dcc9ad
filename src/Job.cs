using System.Collections;

/// <summary>
/// A coroutine run on JobManager that can be killed, also from inside itself.
/// </summary>
public class Job
{
	private bool _running = true;

	/// <summary>
	/// Starts the coroutine at once; it runs to its first yield before this returns.
	/// </summary>
	public static Job make( IEnumerator coroutine )
	{
		Job job = new Job();
		JobManager.instance.StartCoroutine( job.Run( coroutine ) );
		return job;
	}

	public void kill()
	{
		_running = false;
	}

	private IEnumerator Run( IEnumerator coroutine )
	{
		while( _running && coroutine.MoveNext() )
		{
			yield return coroutine.Current;
		}
	}
}
