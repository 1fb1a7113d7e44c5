using System.Collections;

public static class CoroutineUtil {
	/// <summary>
	/// Runs the routine inside the calling coroutine, passing on each of its yields, so the caller
	/// goes on once it has finished.
	/// </summary>
	public static IEnumerator Yield(IEnumerator routine) {
		while (routine.MoveNext())
			yield return routine.Current;
	}
}
