// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): XMPP addresses, parsed for real.
using System;
using System.Collections.Generic;

namespace Matrix
{
	/// <summary>An XMPP address user@server/resource.</summary>
	public class Jid
	{
		public string User { get; private set; }
		public string Server { get; private set; }
		public string Resource { get; private set; }

		public Jid(string jid)
		{
			jid = jid ?? string.Empty;
			int slash = jid.IndexOf('/');
			if (slash >= 0)
			{
				this.Resource = jid.Substring(slash + 1);
				jid = jid.Substring(0, slash);
			}
			int at = jid.IndexOf('@');
			this.User = at >= 0 ? jid.Substring(0, at) : null;
			this.Server = at >= 0 ? jid.Substring(at + 1) : jid;
		}

		public string Bare
		{
			get { return string.IsNullOrEmpty(this.User) ? this.Server : this.User + "@" + this.Server; }
		}

		public override string ToString()
		{
			return string.IsNullOrEmpty(this.Resource) ? this.Bare : this.Bare + "/" + this.Resource;
		}

		public override bool Equals(object obj)
		{
			Jid other = obj as Jid;
			return other != null && other.ToString() == this.ToString();
		}

		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}

		public static implicit operator Jid(string jid)
		{
			return jid == null ? null : new Jid(jid);
		}

		public static implicit operator string(Jid jid)
		{
			return jid == null ? null : jid.ToString();
		}
	}

	/// <summary>Compares addresses by their bare part (user@server), case aside.</summary>
	public class BareJidComparer : IComparer<Jid>
	{
		public int Compare(Jid x, Jid y)
		{
			return string.Compare(x == null ? null : x.Bare, y == null ? null : y.Bare, StringComparison.OrdinalIgnoreCase);
		}
	}
}
