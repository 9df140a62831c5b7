// Stand-in for UnityEngine.Coroutine (the Unity engine cannot be had here): a running coroutine of a
// MonoBehaviour. The Player loop resumes it when what it waits for is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		private int waitFrame;
		private float waitUntilTime = float.NegativeInfinity;
		internal bool atEndOfFrame;
		private Coroutine waitCoroutine;
		private AsyncOperation waitOperation;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		/// <summary>May it go on now (in the coroutine pass after Update)?</summary>
		internal bool ready()
		{
			if(done || atEndOfFrame || Time.frameCount <= waitFrame) {
				return false;
			}
			if(Time.time < waitUntilTime) {
				return false;
			}
			if(waitCoroutine != null && !waitCoroutine.done) {
				return false;
			}
			if(waitOperation != null && !waitOperation.isDone) {
				return false;
			}
			return true;
		}

		/// <summary>Runs the coroutine to its next yield.</summary>
		internal void step()
		{
			waitUntilTime = float.NegativeInfinity;
			waitCoroutine = null;
			waitOperation = null;
			atEndOfFrame = false;
			while(!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch(Exception e) {
					Debug.LogException(e, owner);
					done = true;
					return;
				}
				if(done) {
					return;
				}
				if(!more) {
					stack.Pop();
					if(stack.Count == 0) {
						done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if(nested != null) {
					stack.Push(nested);
					continue;
				}
				waitFrame = Time.frameCount;
				if(y is WaitForSeconds) {
					waitUntilTime = Time.time + ((WaitForSeconds)y).seconds;
				} else if(y is WaitForEndOfFrame) {
					atEndOfFrame = true;
				} else if(y is Coroutine) {
					waitCoroutine = (Coroutine)y;
				} else if(y is AsyncOperation) {
					waitOperation = (AsyncOperation)y;
				}
				return;
			}
		}

		internal void stop()
		{
			done = true;
		}
	}
}
