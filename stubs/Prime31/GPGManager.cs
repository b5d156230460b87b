// Stand-in for the Prime31 Play Game Services plugin, not its code: the sign-in service's events.
using System;

namespace Prime31
{
	/// <summary>
	/// The real service answers authenticate() later, from the device; here the answer is given at
	/// once, and one given while its event has no handler waits for the first handler that subscribes
	/// (Achievements.Start authenticates before it subscribes). A new answer replaces one not heard.
	/// </summary>
	public static class GPGManager
	{
		static Action<string> _succeeded, _failed;
		static string _unheardSuccess, _unheardFailure;

		public static event Action<string> authenticationSucceededEvent
		{
			add { _succeeded += value; Hear(ref _unheardSuccess, value); }
			remove { _succeeded -= value; }
		}

		public static event Action<string> authenticationFailedEvent
		{
			add { _failed += value; Hear(ref _unheardFailure, value); }
			remove { _failed -= value; }
		}

		public static event Action userSignedOutEvent;

		internal static void raiseAuthentication(bool succeeded, string message)
		{
			_unheardSuccess = _unheardFailure = null;
			Action<string> handler = succeeded ? _succeeded : _failed;
			if (handler != null)
				handler(message);
			else if (succeeded)
				_unheardSuccess = message;
			else
				_unheardFailure = message;
		}

		internal static void raiseUserSignedOut()
		{
			if (userSignedOutEvent != null)
				userSignedOutEvent();
		}

		static void Hear(ref string unheard, Action<string> handler)
		{
			if (unheard == null)
				return;
			string message = unheard;
			unheard = null;
			handler(message);
		}
	}
}
