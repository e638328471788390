/*
 * Runs an action a given number of frames later, through a coroutine on the passed MonoBehaviour.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public static class MonoBehaviourExtensions
{
	public static void Invoke(this MonoBehaviour my, int delayFrameCount, System.Action action)
	{
		my.StartCoroutine(DelayMethod(delayFrameCount, action));
	}

	private static IEnumerator DelayMethod(int delayFrameCount, System.Action action)
	{
		// A count of 0 still defers the action to the end of the current frame.
		if(delayFrameCount == 0)
		{
			yield return new WaitForEndOfFrame();
		}
		else
		{
			for (int i = 0; i < delayFrameCount; i++)
			{
				yield return null;
			}
		}
		action();
	}
}
