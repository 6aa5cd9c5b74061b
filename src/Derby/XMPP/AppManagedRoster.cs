/*
 * Keeps an ordered list of roster entries keyed by user id, each with a nickname that can be
 * changed. Add ignores ids already present, and Update and Remove ignore unknown ids. All three go
 * through Find, which compares ids with case-sensitive ordinal equality.
 */
using System.Collections.Generic;

namespace Derby.XMPP
{
	public class AppManagedRoster
	{
		public List<AppRoster> List { get; private set; }
		public AppManagedRoster() {
			List = new List<AppRoster>();
		}

		/// <summary>
		/// A null or empty id never matches in Find, so an entry with such an id is appended on
		/// every call.
		/// </summary>
		public void Add(string i_userId, string i_nickname) {
			var item = Find(i_userId);
			if (item != null) {
				return;
			}
			List.Add(new AppRoster(i_userId, i_nickname));
		}

		public void Update(string i_userId, string i_nickname) {
			var item = Find(i_userId);
			if (item == null) {
				return;
			}
			item.Nickname = i_nickname;
		}

		public void Remove(string i_userId) {
			var item = Find(i_userId);
			if (item == null) {
				return;
			}
			List.Remove(item);
		}

		public AppRoster Find(string i_userId)
		{
			if( string.IsNullOrEmpty(i_userId) || this.List == null || this.List.Count == 0) {
				return null;
			}

			return this.List.Find(x=>x.Id==i_userId);
		}

		/// <summary>
		/// 別のリストをマージする
		/// </summary>
		public void Merge(AppManagedRoster i_managedRoster)
		{
			// Entries already present keep this roster's nickname, and new ones are appended in
			// the other list's order.
			foreach(var currentRoster in i_managedRoster.List) {
				// すでに存在する場合は何もしない.
				if (Find(currentRoster.Id) != null) {
					continue;
				}

				Add(currentRoster.Id, currentRoster.Nickname);
			}
		}
	}

	public class AppRoster
	{
		public string Id { get; private set; }
		public string Nickname { get; set; }
		public AppRoster(string i_id, string i_nickName)
		{
			Id = i_id;
			Nickname = i_nickName;
		}

	}
}
