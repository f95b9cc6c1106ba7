// Stand-in for the maker's library com.garretra.prompts: prompt values over a prompt group, read from XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using com.garretra.prompts.definitions;
using com.garretra.prompts.groups;
using com.garretra.util.xmlpersist;

namespace com.garretra.prompts
{
    public interface PromptValuesInterface
    {
        PromptGroupInterface getPromptGroup();
        /// <summary>The values set, keyed by their PromptDefinitionInterface.</summary>
        IDictionary getPromptValues();
    }

    public class PromptValues : PromptValuesInterface, PersistenceInterface
    {
        private readonly PromptGroup _group;
        private readonly Hashtable _values = new Hashtable();

        public PromptValues(PromptGroup group)
        {
            if (group == null) throw new ArgumentNullException("group");
            _group = group;
        }

        public PromptGroupInterface getPromptGroup() { return _group; }

        public IDictionary getPromptValues()
        {
            return (IDictionary)_values.Clone();
        }

        /// <summary>The first definition of that name (in subgroups too when recursive), or null.</summary>
        public PromptDefinitionInterface getPromptDefinition(string name, bool recursive)
        {
            foreach (PromptDefinitionInterface d in _group.getPromptDefinitions(recursive))
            {
                if (d.getPromptName() == name) return d;
            }
            return null;
        }

        public void setPromptValue(PromptDefinitionInterface definition, object value)
        {
            _values[definition] = value;
        }

        public bool isPromptValueSet(PromptDefinitionInterface definition)
        {
            return _values.ContainsKey(definition);
        }

        /// <summary>The value set, else the definition's default.</summary>
        public object getPromptValue(PromptDefinitionInterface definition)
        {
            if (_values.ContainsKey(definition)) return _values[definition];
            return definition.getDefaultValue();
        }

        public XmlElement toXml(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("PromptValues");
            e.AppendChild(_group.toXml(doc));
            foreach (PromptDefinition d in _group.getPromptDefinitions(true))
            {
                if (_values.ContainsKey(d)) Values.write(doc, e, "Value", d, _values[d], d.getPromptName());
            }
            return e;
        }

        internal static PromptValues fromXml(XmlElement e)
        {
            XmlElement g = e["PromptGroup"];
            if (g == null) throw new FormatException("Prompt values without a prompt group");
            PromptValues pv = new PromptValues(PromptGroup.fromXml(g));
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n.Name != "Value") continue;
                PromptDefinition d = (PromptDefinition)pv.getPromptDefinition(((XmlElement)n).GetAttribute("name"), true);
                if (d == null) throw new FormatException("Value for unknown prompt '" + ((XmlElement)n).GetAttribute("name") + "'");
                pv.setPromptValue(d, Values.read((XmlElement)n, d));
            }
            return pv;
        }
    }

    public static class PromptUtil
    {
        /// <summary>
        /// Reads a prompt model object (a PromptGroup or PromptValues) from its XML. The class loader and
        /// context arguments of the original are not needed here.
        /// </summary>
        public static object newObjectFromXML(Stream stream, object loader, object context)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            XmlElement root = doc.DocumentElement;
            switch (root.Name)
            {
                case "PromptGroup": return PromptGroup.fromXml(root);
                case "PromptValues": return PromptValues.fromXml(root);
                default: throw new FormatException("Not a prompt model element: " + root.Name);
            }
        }
    }
}
