using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>
    /// The provider's view of a metadata server: objects found by an XMLSelect search, one object by
    /// id, and adding or updating objects given as metadata XML.
    /// </summary>
    public interface IOMSObject
    {
        Collection<OMSObject> GetObjects(string className, string xmlSelect);
        OMSObject GetObject(string className, string id, string options, string templates);
        string AddObject(string repositoryId, string xml, string options);
        string AddObject(string xml, string options);
        void UpdateObject(OMSObject original, string xml, string options);
    }

    /// <summary>A dictionary whose indexer throws KeyNotFoundException for a missing key.</summary>
    public class OMSDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public OMSDictionary(IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
        }
    }

    /// <summary>A named association of an object and the objects it leads to.</summary>
    public class OMSAssociation
    {
        public OMSAssociation(string name)
        {
            Name = name;
            Objects = new Collection<OMSObject>();
        }

        public string Name { get; private set; }

        public Collection<OMSObject> Objects { get; private set; }
    }

    /// <summary>A Property object's value, as listed in an object's Properties association.</summary>
    public class OMSProperty
    {
        public OMSProperty(string defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public string DefaultValue { get; private set; }
    }

    /// <summary>
    /// One metadata object: its class, attributes and associations. A reference to an object (as the
    /// server gives an object already listed) holds the Id attribute only.
    /// </summary>
    public class OMSObject
    {
        private readonly OMSDictionary<string, string> m_Attributes = new OMSDictionary<string, string>(StringComparer.Ordinal);
        private readonly OMSDictionary<string, OMSAssociation> m_Associations = new OMSDictionary<string, OMSAssociation>(StringComparer.OrdinalIgnoreCase);

        public OMSObject(string className)
        {
            ClassName = className;
        }

        public OMSObject(string className, string id)
            : this(className)
        {
            AddAttribute("Id", id);
        }

        /// <summary>From the server's XML for the object: attributes, and one child element per association.</summary>
        public OMSObject(XmlNode node)
            : this(node.LocalName)
        {
            foreach (XmlAttribute attr in node.Attributes)
            {
                AddAttribute(attr.Name == "ObjRef" ? "Id" : attr.Name, attr.Value);
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (!(child is XmlElement))
                {
                    continue;
                }
                OMSAssociation association = new OMSAssociation(child.LocalName);
                foreach (XmlNode target in child.ChildNodes)
                {
                    if (target is XmlElement)
                    {
                        association.Objects.Add(new OMSObject(target));
                    }
                }
                AddAssociation(child.LocalName, association);
            }
        }

        public string ClassName { get; private set; }

        public string ID
        {
            get { return m_Attributes.ContainsKey("Id") ? m_Attributes["Id"] : null; }
        }

        public string Name
        {
            get { return m_Attributes.ContainsKey("Name") ? m_Attributes["Name"] : null; }
            set { m_Attributes["Name"] = value; }
        }

        public OMSDictionary<string, string> Attributes
        {
            get { return m_Attributes; }
        }

        public OMSDictionary<string, OMSAssociation> Associations
        {
            get { return m_Associations; }
        }

        /// <summary>The objects of the Properties association, by PropertyName (or Name).</summary>
        public OMSDictionary<string, OMSProperty> Properties
        {
            get
            {
                OMSDictionary<string, OMSProperty> properties = new OMSDictionary<string, OMSProperty>(StringComparer.Ordinal);
                if (m_Associations.ContainsKey("Properties"))
                {
                    foreach (OMSObject property in m_Associations["Properties"].Objects)
                    {
                        string name = property.Attributes.ContainsKey("PropertyName") && property.Attributes["PropertyName"].Length > 0
                            ? property.Attributes["PropertyName"] : property.Name;
                        if (name != null)
                        {
                            properties[name] = new OMSProperty(property.Attributes.ContainsKey("DefaultValue") ? property.Attributes["DefaultValue"] : null);
                        }
                    }
                }
                return properties;
            }
        }

        /// <summary>"ID" is the metadata "Id" attribute.</summary>
        public void AddAttribute(string name, string value)
        {
            m_Attributes[name == "ID" ? "Id" : name] = value;
        }

        public void AddAssociation(string name, OMSAssociation association)
        {
            m_Associations[name] = association;
        }

        /// <summary>
        /// Follows a path of association name, object selector, association name, ..., attribute
        /// name, separated by '/' or '\'. An object selector is an object's Name, '*' for any
        /// object, or "class=Name" for any object of that class. Null when nothing matches.
        /// </summary>
        public string GetAttributeFromPath(string path)
        {
            string[] parts = path.Split('/', '\\');
            return FromPath(this, parts, 0);
        }

        private static string FromPath(OMSObject obj, string[] parts, int index)
        {
            if (index == parts.Length - 1)
            {
                return obj.m_Attributes.ContainsKey(parts[index]) ? obj.m_Attributes[parts[index]] : null;
            }
            if (index + 2 > parts.Length - 1 || !obj.m_Associations.ContainsKey(parts[index]))
            {
                return null;
            }
            string selector = parts[index + 1];
            foreach (OMSObject target in obj.m_Associations[parts[index]].Objects)
            {
                bool match = selector == "*"
                    || (selector.StartsWith("class=", StringComparison.Ordinal) && target.ClassName == selector.Substring(6))
                    || target.Name == selector
                    || (target.m_Attributes.ContainsKey("PropertyName") && target.m_Attributes["PropertyName"] == selector);
                if (match)
                {
                    string value = FromPath(target, parts, index + 2);
                    if (value != null)
                    {
                        return value;
                    }
                }
            }
            return null;
        }

        /// <summary>Metadata XML of the object; an associated object that has an Id is written as a reference.</summary>
        public string ToXML()
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            using (XmlTextWriter xw = new XmlTextWriter(sw))
            {
                Write(xw, false);
            }
            return sw.ToString();
        }

        private void Write(XmlTextWriter xw, bool asReference)
        {
            xw.WriteStartElement(ClassName);
            if (asReference && ID != null)
            {
                xw.WriteAttributeString("ObjRef", ID);
                xw.WriteEndElement();
                return;
            }
            foreach (KeyValuePair<string, string> attr in m_Attributes)
            {
                xw.WriteAttributeString(attr.Key, attr.Value ?? string.Empty);
            }
            foreach (KeyValuePair<string, OMSAssociation> association in m_Associations)
            {
                xw.WriteStartElement(association.Key);
                foreach (OMSObject target in association.Value.Objects)
                {
                    target.Write(xw, true);
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }
    }
}
