// Stand-in for Photon Chat's ChatClient over an in-process chat cloud: friends' online status and private messages.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
	public static class ChatUserStatus
	{
		public const int Offline = 0;
		public const int Online = 2;
	}

	public class AuthenticationValues
	{
		public string UserId;

		public AuthenticationValues(string userId)
		{
			UserId = userId;
		}
	}

	public interface IChatClientListener
	{
		void OnConnected();
		void OnPrivateMessage(string sender, object message, string channelName);
		void OnStatusUpdate(string user, int status, bool gotMessage, object message);
	}

	public class ChatClient
	{
		internal static ChatClient current;
		internal static Dictionary<string, int> statuses = new Dictionary<string, int>();
		internal static List<KeyValuePair<string, object>> sent = new List<KeyValuePair<string, object>>();

		internal List<string> friends = new List<string>();
		private readonly IChatClientListener listener;
		private readonly List<Action<IChatClientListener>> incoming = new List<Action<IChatClientListener>>();

		public string UserId { get; private set; }
		public bool CanChat { get; private set; }

		public ChatClient(IChatClientListener listener)
		{
			this.listener = listener;
		}

		/// <summary>
		/// Unlike Photon Chat, appVersion is ignored and no server is contacted; the only failure
		/// is a missing user id.
		/// </summary>
		public bool Connect(string appVersion, AuthenticationValues authValues)
		{
			if (authValues == null || string.IsNullOrEmpty(authValues.UserId))
			{
				return false;
			}
			UserId = authValues.UserId;
			current = this;
			Enqueue(l =>
			{
				CanChat = true;
				l.OnConnected();
			});
			return true;
		}

		public void Service()
		{
			while (incoming.Count > 0)
			{
				Action<IChatClientListener> message = incoming[0];
				incoming.RemoveAt(0);
				message(listener);
			}
		}

		public bool AddFriends(string[] friendIDs)
		{
			if (!CanChat)
			{
				return false;
			}
			foreach (string friend in friendIDs)
			{
				int status;
				if (!friends.Contains(friend))
				{
					friends.Add(friend);
				}
				if (statuses.TryGetValue(friend, out status) && status != ChatUserStatus.Offline)
				{
					Enqueue(l => l.OnStatusUpdate(friend, status, false, null));
				}
			}
			return true;
		}

		public bool SendPrivateMessage(string target, object message)
		{
			if (!CanChat)
			{
				return false;
			}
			sent.Add(new KeyValuePair<string, object>(target, message));
			return true;
		}

		internal void Enqueue(Action<IChatClientListener> message)
		{
			incoming.Add(message);
		}
	}
}
