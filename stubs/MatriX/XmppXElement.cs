// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): the XML element base, kept for real on System.Xml.Linq.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Matrix.Xml
{
	/// <summary>
	/// An XMPP element: a real XElement whose typed children (subclasses) keep their type.
	/// Child tags without a namespace of their own take the element's namespace.
	/// </summary>
	public class XmppXElement : XElement
	{
		public XmppXElement(string ns, string tagName) : base(XName.Get(tagName, ns ?? string.Empty))
		{
		}

		public string GetAttribute(string name)
		{
			return (string)this.Attribute(name);
		}

		public int GetAttributeInt(string name)
		{
			int value;
			return int.TryParse(this.GetAttribute(name), out value) ? value : 0;
		}

		public void SetAttribute(string name, string value)
		{
			this.SetAttributeValue(name, value);
		}

		/// <summary>Text of the first child tag of that name (in this element's namespace), or null.</summary>
		public string GetTag(string tagName)
		{
			XElement tag = this.Element(this.Name.Namespace + tagName);
			return tag == null ? null : tag.Value;
		}

		public XElement SetTag(string tagName, string value)
		{
			return this.SetTag(this.Name.Namespace, tagName, value);
		}

		/// <summary>Sets the text of the child tag, adding the tag when missing; returns the tag.</summary>
		public XElement SetTag(XNamespace ns, string tagName, string value)
		{
			XElement tag = this.Element(ns + tagName);
			if (tag == null)
			{
				tag = new XElement(ns + tagName);
				this.Add(tag);
			}
			tag.Value = value ?? string.Empty;
			return tag;
		}

		public void RemoveTag(string tagName)
		{
			this.Elements(this.Name.Namespace + tagName).Remove();
		}

		public T Element<T>() where T : XElement
		{
			return this.Elements().OfType<T>().FirstOrDefault();
		}

		public IEnumerable<T> Elements<T>() where T : XElement
		{
			return this.Elements().OfType<T>();
		}

		public void RemoveTag<T>() where T : XElement
		{
			this.Elements<T>().ToList().ForEach(x => x.Remove());
		}

		/// <summary>Replaces every child of type T with the given element (none when null).</summary>
		public void Replace<T>(T value) where T : XElement
		{
			this.RemoveTag<T>();
			if (value == null)
			{
				return;
			}
			// XContainer.Add copies an element that has a parent, and the copy would lose its type.
			if (value.Parent != null)
			{
				value.Remove();
			}
			this.Add(value);
		}

		public override string ToString()
		{
			return this.ToString(SaveOptions.DisableFormatting);
		}
	}

	/// <summary>
	/// Records which class stands for which element, and builds what the server sends with them, as the library's parser does.
	/// </summary>
	public static class Factory
	{
		private static readonly Dictionary<XName, Type> types = new Dictionary<XName, Type>
		{
			{ XName.Get("iq", "jabber:client"), typeof(Matrix.Xmpp.Client.Iq) },
			{ XName.Get("message", "jabber:client"), typeof(Matrix.Xmpp.Client.Message) },
			{ XName.Get("presence", "jabber:client"), typeof(Matrix.Xmpp.Client.Presence) },
			{ XName.Get("x", Matrix.Xmpp.Muc.User.X.NameSpace), typeof(Matrix.Xmpp.Muc.User.X) },
			{ XName.Get("item", Matrix.Xmpp.Muc.User.X.NameSpace), typeof(Matrix.Xmpp.Muc.User.Item) },
		};

		public static void RegisterElement<T>(string ns, string tagName) where T : XmppXElement
		{
			types[XName.Get(tagName, ns ?? string.Empty)] = typeof(T);
		}

		/// <summary>The element the text holds, each element of it as the class registered for its name.</summary>
		internal static XmppXElement Parse(string xml)
		{
			return (XmppXElement)Factory.Build(XElement.Parse(xml));
		}

		private static XElement Build(XElement source)
		{
			Type type;
			XElement element = types.TryGetValue(source.Name, out type) ? (XElement)Activator.CreateInstance(type) : new XmppXElement(source.Name.NamespaceName, source.Name.LocalName);
			element.Add(source.Attributes().Where(x => !x.IsNamespaceDeclaration));
			foreach (XNode node in source.Nodes())
			{
				element.Add(node is XElement ? Factory.Build((XElement)node) : node);
			}
			return element;
		}
	}
}
