/*
 * Wraps an XElement tree in a simple node object with name, text value, child nodes and attribute
 * lookup. Parse loads a whole stream and wraps its root. The constructor builds the full child
 * tree at once by recursing over every element.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Collections.Generic;

namespace BraraTor.Data.Serialization
{
	public class XmlNode
	{
		XElement element;
		List<XmlNode> children = new List<XmlNode> ();

		public XmlNode (XElement element)
		{
			this.element = element;
			foreach (var child in element.Elements ())
				children.Add (new XmlNode (child));
		}

		public string Name {
			get { return element.Name.LocalName; }
		}

		public string Value {
			// Elements that contain child elements report null, so only leaf elements expose text.
			get { return element.HasElements ? null : element.Value; }
		}

		public List<XmlNode> Children {
			get { return children; }
			// Replacing the list changes only this wrapper, not the underlying XElement.
			set { children = value; }
		}

		public string this [string index] {
			get {
				// A missing attribute gives null rather than an exception.
				var att = element.Attribute (index);
				if (att != null)
					return att.Value;

				return null;
			}
		}

		public static XmlNode Parse (Stream stream)
		{
			var document = XDocument.Load (stream);
			return new XmlNode (document.Root);
		}

		public override string ToString ()
		{
			return "XmNode: " + Name;
		}
	}
}
