/*
 * Schedules UnityAction callbacks on one shared MonoBehaviour. Each public method starts a
 * coroutine that waits a number of end-of-frame points or scaled seconds, invokes the action once
 * or repeatedly, and returns the Coroutine handle. The repeating variants loop forever, so they
 * end only when their handle is passed to StopDoAction or the manager is released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace WeltaVel
{
    public class CoroutineManager : MonoSingleton<CoroutineManager>
	{
		public override void OnRelease()
		{
			// Ends every pending and repeating callback started here, and any handles callers
			// still hold no longer refer to a running coroutine.
			StopAllCoroutines();
		}
		
		public void StopDoAction(Coroutine coroutine)
		{
			StopCoroutine(coroutine);
		}
		/// <summary>
		/// 等1帧后执行
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		public Coroutine WaitFrameDoAction(UnityAction action)
		{
			return StartCoroutine(YieldFrameDoAction(action, 1));
		}
		/// <summary>
		/// 等n帧后执行
		/// </summary>
		/// <param name="action"></param>
		/// <param name="frame"></param>
		/// <returns></returns>
		public Coroutine WaitFrameDoAction(UnityAction action, int frame)
		{
			return StartCoroutine(YieldFrameDoAction(action, frame));
		}
		/// <summary>
		/// 执行一帧等m帧再执行行，如此往复执行
		/// </summary>
		/// <param name="action"></param>
		/// <param name="repeatRate"></param>
		/// <returns></returns>
		public Coroutine WaitFrameRunAction(UnityAction action, int frame, int repeatRate)
		{
			// Example: frame 2 and repeatRate 3 invoke the action at the end of the second frame,
			// then at the end of every third frame after that. repeatRate must be positive so the
			// loop yields between calls.
			return StartCoroutine(YieldFrameRunAction(action, frame, repeatRate));
		}
		/// <summary>
		/// 等n秒后执行
		/// </summary>
		/// <param name="action"></param>
		/// <param name="time"></param>
		/// <returns></returns>
		public Coroutine WaitTimeDoAction(UnityAction action, float time)
		{
			// time is measured by WaitForSeconds in scaled time, so a time scale of zero holds the
			// action back.
			return StartCoroutine(YieldTimeDoAction(action, time));
		}
		/// <summary>
		/// 等n秒进行一次一帧的执行
		/// </summary>
		/// <param name="action">UnityAction</param>
		/// <param name="repeatRate">重复周期 秒</param>
		/// <returns></returns>
		public Coroutine WaitTimeRunAction(UnityAction action, float time, float repeatRate)
		{
			return StartCoroutine(YieldTimeRunAction(action, time, repeatRate));
		}
		
		#region -------search------
		//等n帧后执行
		private IEnumerator YieldFrameDoAction(UnityAction action, int frame)
		{
			for (int i = 0; i < frame; i++)
				yield return aframe;
			// With frame 0 or less the loop is skipped, and the action runs at once inside
			// StartCoroutine, before the handle is returned.
			action.Invoke();
		}

		//执行一帧等n帧再执行
		private IEnumerator YieldFrameRunAction(UnityAction action, int frame, int repeatRate)
		{
			for (int i = 0; i < frame; i++)
				yield return aframe;
			while (true)
			{
				action.Invoke();
				for (int i = 0; i < repeatRate; i++)
					yield return aframe;
			}
		}
		//在time秒后执行action
		private IEnumerator YieldTimeDoAction(UnityAction action, float time)
		{
			yield return new WaitForSeconds(time);
			action.Invoke();
		}
		//time秒后执行,之后每点n秒一执行一帧
		private IEnumerator YieldTimeRunAction(UnityAction action, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				action.Invoke();
				yield return new WaitForSeconds(repeatRate);
			}
		}
		#endregion
		
		/// <summary>
		/// All frame-based coroutines reuse this one WaitForEndOfFrame, so no yield object is
		/// allocated per frame.
		/// </summary>
		private WaitForEndOfFrame aframe = new WaitForEndOfFrame();
	}
}
