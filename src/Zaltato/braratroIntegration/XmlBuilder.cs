/*
 * Writes XML text tag by tag into a StringBuilder, keeping a stack of open elements so that End
 * always closes the most recently opened one. A start tag stays open after Tag so that Attr can
 * append to it; the next Tag or End closes it. End writes a self-closing tag when no child was
 * added. Attribute values are turned into text by converters registered per exact runtime type and
 * are then escaped.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zaltato.braratroIntegration
{
    internal class XmlBuilder
    {
        public delegate String Xml(object value);
        private class BuilderXmlEntity
        {
            internal string tag;
            internal bool hasInnerData;

            public BuilderXmlEntity(string tagName)
            {
                tag = tagName;
                hasInnerData = false;
            }
        }

        private const string header = @"<?xml version=""1.0"" encoding=""UTF-8""?>";

        /// <summary>
        /// Shared by every builder and keyed on the exact type, so a converter for a base type is
        /// not used for a derived one. A second registration for the same type is ignored.
        /// </summary>
        private static readonly Dictionary<Type, Xml> converters = new Dictionary<Type, Xml>();

        public static void AddConverter<T>(Xml converter)
        {
            Type type = typeof(T);
            if (!converters.ContainsKey(type))
            {
                converters.Add(type, converter);
            }
        }

        private bool isTagOpen;

        private readonly StringBuilder sb = new StringBuilder(1024);
        private readonly Stack<BuilderXmlEntity> stack = new Stack<BuilderXmlEntity>();

        public XmlBuilder() 
        {
        }

        public override string ToString()
        {
            return sb.ToString();
        }

        /// <summary>
        /// Replaces &amp; first so that the &amp; of the entities added afterwards is not escaped
        /// again; for example, a&lt;b becomes a&amp;lt;b, not a&amp;amp;lt;b.
        /// </summary>
        internal string Mask(string source)
        {
            return source.Replace(@"&", @"&amp;").Replace(@"'", @"&apos;").Replace(@"""", @"&quot;").Replace(@"<", @"&lt;").Replace(@">", @"&gt;");
        }

        /// <summary>
        /// A null value, or one whose type has no converter, writes no attribute. Call this only
        /// while a start tag is still open, that is, before any child Tag.
        /// </summary>
        internal XmlBuilder Attr(object value, string name)
        {
            if(value != null)
            {
                Type type = value.GetType();
                Xml converter;
                converters.TryGetValue(type, out converter);
                if(converter != null)
                {
                    string str = converter(value);
                    sb.Append(" ").Append(name).Append(@"=""").Append(Mask(str)).Append(@"""");
                }
            }
            return this;
        }

        private XmlBuilder CloseTag()
        {
            if (isTagOpen)
            {
                sb.Append(">");
            }
            isTagOpen = false;
            return this;
        }

        /// <summary>
        /// Marks the parent as having content so that its End writes a full closing tag, and ends
        /// the parent's start tag with '&gt;' before this one begins.
        /// </summary>
        internal XmlBuilder Tag(string name)
        {
            if(stack.Count != 0)
            {
                stack.Peek().hasInnerData = true;
            }
            CloseTag();
            isTagOpen = true;
            BuilderXmlEntity entity = new BuilderXmlEntity(name);
            stack.Push(entity);
            sb.Append("<").Append(entity.tag);
            return this;
        }

        /// <summary>
        /// With no open tag, Stack.Pop throws InvalidOperationException.
        /// </summary>
        internal XmlBuilder End()
        {
            BuilderXmlEntity entity = stack.Pop();
            if(entity.hasInnerData)
            {
                sb.Append("</").Append(entity.tag).Append(">");
            }
            else
            {
                sb.Append("/>");
            }
            isTagOpen = false;
            return this;
        }

        private void Clear()
        {
            sb.Length = 0;
            sb.Append(header);
        }
    }
}
