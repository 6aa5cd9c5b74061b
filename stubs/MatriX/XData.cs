// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): data forms (jabber:x:data), kept as real XML.
using System;
using System.Linq;
using System.Xml.Linq;
using Matrix.Xml;

namespace Matrix.Xmpp.XData
{
	public enum FormType
	{
		Form,
		Submit,
		Cancel,
		Result,
	}

	/// <summary>&lt;x xmlns="jabber:x:data"&gt;: a form of fields.</summary>
	public class Data : XmppXElement
	{
		public const string NameSpace = "jabber:x:data";

		public Data() : base(NameSpace, "x")
		{
		}

		public FormType Type
		{
			get
			{
				FormType type;
				return Enum.TryParse(this.GetAttribute("type"), true, out type) ? type : FormType.Form;
			}
			set { this.SetAttribute("type", value.ToString().ToLowerInvariant()); }
		}

		/// <summary>The field with that var, or null.</summary>
		public Field GetField(string var)
		{
			return this.Elements<Field>().FirstOrDefault(x => x.Var == var);
		}
	}

	/// <summary>A form field: its var and its &lt;value&gt; children.</summary>
	public class Field : XmppXElement
	{
		public Field() : base(Data.NameSpace, "field")
		{
		}

		public string Var
		{
			get { return this.GetAttribute("var"); }
		}

		/// <summary>The first value, or null.</summary>
		public string GetValue()
		{
			return this.GetTag("value");
		}

		/// <summary>Replaces every value with this one.</summary>
		public void SetValue(string value)
		{
			this.RemoveTag("value");
			this.AddValue(value);
		}

		public void SetValue(bool value)
		{
			this.SetValue(value ? "1" : "0");
		}

		public void SetValueBool(bool value)
		{
			this.SetValue(value);
		}

		public void AddValue(string value)
		{
			this.Add(new XElement(this.Name.Namespace + "value", value ?? string.Empty));
		}
	}
}
