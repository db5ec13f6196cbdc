using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio.Core.UI.UserFeedback {
	/*
	 * The base class for access to UserFeedbackModal.
	 *
	 * Currently this is just a contract, in order to use the modal you should call Initialize when it's instantiated
	 *
	 */
	public class UserFeedbackModal : MonoBehaviour {
	
		[System.Serializable]
		public class FeedbackArgObj {
			public string Key = string.Empty;
			public string Value = string.Empty;
		}
	
		protected Dictionary<string, string> _Args = new Dictionary<string, string>();
		protected string _EventId = null;
	
		/// <summary>
		/// A null args list throws before eventId is kept.
		/// </summary>
		public virtual void Initialize(List<FeedbackArgObj> args, string eventId) {
			for (int a = 0; a < args.Count; a++) {
				// Dictionary.Add throws on a duplicate or null key, so a repeated Key aborts the
				// loop and leaves earlier pairs stored; calling Initialize twice with the same
				// keys also throws.
				_Args.Add(args[a].Key, args[a].Value);
			}
			_EventId = eventId;
		}
		
	}
}
