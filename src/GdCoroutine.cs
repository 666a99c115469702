using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A coroutine stepped by hand: its owner calls Update once a frame. The routine yields null to wait a
/// frame, a float to wait that many seconds of game time, or an IEnumerator to run it nested.
/// </summary>
public class GdCoroutine {



	readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	IEnumerator next;	// set by SetNext: replaces the whole stack at the next step
	float waitSec;
	int runId;			// changes on Start and Stop, so a step in progress knows it was replaced



	#region Properties
	// True before the first Start, after the routine has ended and after Stop.
	public bool ended {
		get { return stack.Count == 0 && next == null; }
	}

	// While true, Update does nothing.
	public bool paused { get; set; }
	#endregion



	// Replaces what runs, paused or not; the first step comes with the next Update.
	public void Start( IEnumerator e ) {
		Stop();
		paused = false;
		if ( e != null ) {
			stack.Push( e );
		}
	}

	// Switches to e at the next step, dropping the whole nested stack.
	public void SetNext( IEnumerator e ) {
		next = e;
	}

	public void Stop() {
		stack.Clear();
		next = null;
		waitSec = 0f;
		runId++;
	}

	// Steps the routine once.
	public void Update() {
		if ( paused ) {
			return;
		}
		if ( next != null ) {
			Start( next );
		}
		if ( waitSec > 0f ) {
			waitSec -= Time.deltaTime;
			// A little slack, so a wait of n frames' time is not one frame longer by rounding.
			if ( waitSec > 1e-4f ) {
				return;
			}
			waitSec = 0f;
		}

		int id = runId;
		while ( stack.Count > 0 ) {
			IEnumerator e = stack.Peek();
			bool more;
			try {
				more = e.MoveNext();
			} catch {
				if ( id == runId ) Stop();
				throw;
			}
			// Started, stopped or switched from inside the step: the old routine is never resumed.
			if ( id != runId || next != null ) {
				return;
			}
			if ( !more ) {
				stack.Pop();
				continue;
			}
			object y = e.Current;
			if ( y is IEnumerator nested ) {
				stack.Push( nested );
				continue;
			}
			if ( y is float sec ) {
				waitSec = sec;
			}
			return;
		}
	}
}
