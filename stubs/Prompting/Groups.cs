// Stand-in for the maker's library com.garretra.prompts.groups: prompt groups, modal groups and their choices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using com.garretra.prompts.definitions;
using com.garretra.util.xmlpersist;

namespace com.garretra.prompts.groups
{
    public interface PromptGroupInterface
    {
        /// <summary>The group's definitions; with includeSubgroups, those of every subgroup too, depth first.</summary>
        IList getPromptDefinitions(bool includeSubgroups);
        IList getPromptSubgroups();
        string getPromptGroupLabel(CultureInfo culture);
    }

    public class PromptGroup : PromptGroupInterface, PersistenceInterface
    {
        private readonly List<PromptDefinition> _definitions = new List<PromptDefinition>();
        private readonly List<PromptGroup> _subgroups = new List<PromptGroup>();
        private readonly Dictionary<string, string> _labels = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _descriptions = new Dictionary<string, string>();

        public PromptGroup() { }

        internal virtual string Kind { get { return "Prompt"; } }

        public void addPromptDefinition(PromptDefinition definition)
        {
            definition.Group = this;
            _definitions.Add(definition);
        }

        public void addPromptSubgroup(PromptGroup group)
        {
            _subgroups.Add(group);
        }

        public IList getPromptSubgroups()
        {
            return new ArrayList(_subgroups);
        }

        public IList getPromptDefinitions(bool includeSubgroups)
        {
            ArrayList list = new ArrayList();
            collect(list, includeSubgroups);
            return list;
        }

        private void collect(ArrayList list, bool includeSubgroups)
        {
            list.AddRange(_definitions);
            if (includeSubgroups)
            {
                foreach (PromptGroup g in _subgroups) g.collect(list, true);
            }
        }

        public void setPromptGroupLabel(string label, CultureInfo culture)
        {
            _labels[culture.Name] = label;
        }

        public string getPromptGroupLabel(CultureInfo culture)
        {
            return Labels.pick(_labels, culture);
        }

        public void setPromptGroupDescription(string description, CultureInfo culture)
        {
            _descriptions[culture.Name] = description;
        }

        public string getPromptGroupDescription(CultureInfo culture)
        {
            return Labels.pick(_descriptions, culture);
        }

        public virtual XmlElement toXml(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("PromptGroup");
            e.SetAttribute("kind", Kind);
            Labels.write(doc, e, "Label", _labels);
            Labels.write(doc, e, "Description", _descriptions);
            foreach (PromptDefinition d in _definitions) e.AppendChild(d.toXml(doc));
            foreach (PromptGroup g in _subgroups) e.AppendChild(g.toXml(doc));
            return e;
        }

        internal static PromptGroup fromXml(XmlElement e)
        {
            PromptGroup g;
            switch (e.GetAttribute("kind"))
            {
                case "Modal": g = new ModalGroup(); break;
                case "ModalChoice": g = new ModalChoiceGroup(e.GetAttribute("value")); break;
                case "Prompt": g = new PromptGroup(); break;
                default: throw new FormatException("Unknown prompt group kind '" + e.GetAttribute("kind") + "'");
            }
            Labels.read(e, "Label", g._labels);
            Labels.read(e, "Description", g._descriptions);
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n.Name == "Definition") g.addPromptDefinition(PromptDefinition.fromXml((XmlElement)n));
                else if (n.Name == "PromptGroup") g.addPromptSubgroup(fromXml((XmlElement)n));
            }
            return g;
        }
    }

    /// <summary>A group of which one ModalChoiceGroup is chosen, through its ModalGroupDefinition.</summary>
    public class ModalGroup : PromptGroup
    {
        public ModalGroup() { }

        internal override string Kind { get { return "Modal"; } }
    }

    /// <summary>One choice of a ModalGroup: a label, the value it stands for, and its own prompts.</summary>
    public class ModalChoiceGroup : PromptGroup
    {
        private readonly string _value;

        internal ModalChoiceGroup(string value)
        {
            _value = value;
        }

        public ModalChoiceGroup(string label, CultureInfo culture, string value)
        {
            setPromptGroupLabel(label, culture);
            _value = value;
        }

        internal override string Kind { get { return "ModalChoice"; } }

        public string getChoiceValue() { return _value; }

        public override XmlElement toXml(XmlDocument doc)
        {
            XmlElement e = base.toXml(doc);
            e.SetAttribute("value", _value);
            return e;
        }
    }
}
