/*
 * Keeps the list of requests for one unit and runs each request's Update as a coroutine on the
 * executer MonoBehaviour. When a request finishes, it relays that as OnFinishedUnitRequest along
 * with the target GameObject. Adding a request first drops every listed request on the same
 * Transform, so at most one request per target stays in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace HijackUnit
{
	/// <summary>
	/// 繁鎌
	/// </summary>
	public class UnitBase<T> where T : RequestBasic
	{

		#region Field
		protected MonoBehaviour executer;	//犯い。
		protected List<T> requests = new List<T>();	//章秘打鎚窮屈侮。
		
		public event Action<UnitBase<T> , GameObject> OnFinishedUnitRequest{
			add{
				onFinishedUnitRequest += value;
			}
			remove{
				onFinishedUnitRequest -= value;
			}
		}
		private event Action<UnitBase<T> , GameObject> onFinishedUnitRequest;


		#endregion

		public UnitBase(MonoBehaviour i_behaviour){
			executer = i_behaviour;
		}

		#region public method
		/// <summary>
		/// 會済徃章秘繁求附追撹。
		/// </summary>
		/// <param name="i_request">追窪打鎚窮繁藩オ。</param>
		public T Add(T i_request)
		{
			//捲号穉伉丙TransformぞコIObjectのRequestranがれた屳都。
			var _index = requests.Count - 1;
			// Walks backwards so that RemoveAt does not shift entries that have not been visited
			// yet.
			for(;0 <= _index;_index--)
			{
				var _request = requests[_index];
				if(_request.Target != i_request.Target) continue;
				executer.StopCoroutine(_request.Update());
				requests.RemoveAt(_index);
				// When the same request object is being re-added, this removal keeps the
				// subscription below from attaching the handler twice.
				i_request.OnFinishedRequest -= OnFinishedRequest;
			}

			i_request.OnFinishedRequest += OnFinishedRequest;
			requests.Add(i_request);
			
			executer.StartCoroutine(i_request.Update());
			return i_request;
		}

		/// <summary>
		/// iObject篇弸醇descriptorがコルーチン匯弸あるか否か。
		/// </summary>
		/// <param name="i_target">serchTarget</param>
		public bool IsExecuteRequest(GameObject i_target)
		{
			//さは響済匯音析。
			if(requests == null || requests.Count <= 0) return false;
			
			// Finished requests stay in the list because OnFinishedRequest only unsubscribes. So a
			// target whose motion has ended still counts here.
			var _targets = requests.Select(x=> x.Target).ToList();
			if(_targets == null || _targets.Count <= 0) return false;
			
			//掲Y貧匯。
			var _target = _targets.Find(x=> x.gameObject == i_target);
			// Uses Unity's object truth test, which is false for a destroyed Transform.
			return (_target)? true : false;
		}

		public void RemoveRequest()
		{
		}


		#endregion

		#region private method
		/// <summary>
		/// Requestan瞳炊成侮央秘。
		/// </summary>
		private void OnFinishedRequest(RequestBasic i_request)
		{
			// Unsubscribing here means a request that is added again gets exactly one handler when
			// Add subscribes it.
			i_request.OnFinishedRequest -= OnFinishedRequest;
			executer.StopCoroutine(i_request.Update());
			if(onFinishedUnitRequest != null)onFinishedUnitRequest((this), i_request.Target.gameObject);
		}


		#endregion

	}
}
