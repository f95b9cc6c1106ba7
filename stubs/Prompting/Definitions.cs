// Stand-in for the maker's library com.garretra.prompts.definitions: the prompt definitions (name, labels, default, fixed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using com.garretra.prompts.groups;
using com.garretra.util.xmlpersist;

namespace com.garretra.prompts.definitions
{
    public interface PromptDefinitionInterface
    {
        string getPromptName();
        string getPromptLabel(CultureInfo culture);
        object getDefaultValue();
        bool DefaultValueSet { get; }
        bool isFixed();
    }

    /// <summary>A prompt whose value is a list of chosen items.</summary>
    public interface SelectableDefinitionInterface : PromptDefinitionInterface
    {
        int getMaximumValueCount();
        int getMinimumValueCount();
    }

    public abstract class PromptDefinition : PromptDefinitionInterface, PersistenceInterface
    {
        private string _name;
        private readonly Dictionary<string, string> _labels = new Dictionary<string, string>();
        private object _defaultValue;
        private bool _defaultSet;
        private bool _fixed;

        /// <summary>The group the definition was added to.</summary>
        public PromptGroup Group { get; internal set; }

        protected PromptDefinition() { }

        protected PromptDefinition(string name)
        {
            _name = name;
        }

        internal abstract string TypeName { get; }

        public string getPromptName() { return _name; }

        public void setPromptName(string name) { _name = name; }

        public void setPromptLabel(string label, CultureInfo culture)
        {
            _labels[culture.Name] = label;
        }

        /// <summary>The label in the culture asked for, else any label given, else the name.</summary>
        public string getPromptLabel(CultureInfo culture)
        {
            return Labels.pick(_labels, culture) ?? _name;
        }

        public object getDefaultValue() { return _defaultValue; }

        public void setDefaultValue(object value)
        {
            _defaultValue = value;
            _defaultSet = true;
        }

        public bool DefaultValueSet { get { return _defaultSet; } }

        public bool isFixed() { return _fixed; }

        public void setFixed(bool value) { _fixed = value; }

        /// <summary>A value as text, for XML and for the prompt dialog.</summary>
        public virtual string valueToText(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>A value read back from text.</summary>
        public virtual object textToValue(string text)
        {
            return text;
        }

        public virtual XmlElement toXml(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("Definition");
            e.SetAttribute("type", TypeName);
            if (_name != null) e.SetAttribute("name", _name);
            if (_fixed) e.SetAttribute("fixed", "true");
            Labels.write(doc, e, "Label", _labels);
            if (_defaultSet)
            {
                Values.write(doc, e, "Default", this, _defaultValue);
            }
            return e;
        }

        internal virtual void readXml(XmlElement e)
        {
            _name = e.HasAttribute("name") ? e.GetAttribute("name") : null;
            _fixed = e.GetAttribute("fixed") == "true";
            Labels.read(e, "Label", _labels);
            XmlElement d = e["Default"];
            if (d != null)
            {
                setDefaultValue(Values.read(d, this));
            }
        }

        internal static PromptDefinition fromXml(XmlElement e)
        {
            PromptDefinition d;
            switch (e.GetAttribute("type"))
            {
                case "Integer": d = new IntegerDefinition(null); break;
                case "ModalGroup": d = new ModalGroupDefinition(); break;
                case "Text": d = new TextDefinition(null); break;
                default: throw new FormatException("Unknown prompt definition type '" + e.GetAttribute("type") + "'");
            }
            d.readXml(e);
            return d;
        }
    }

    public class TextDefinition : PromptDefinition
    {
        public TextDefinition(string name) : base(name) { }

        internal override string TypeName { get { return "Text"; } }
    }

    public class IntegerDefinition : PromptDefinition
    {
        private int? _maximum;

        public IntegerDefinition(string name) : base(name) { }

        internal override string TypeName { get { return "Integer"; } }

        public void setMaximum(int maximum) { _maximum = maximum; }

        public int? getMaximum() { return _maximum; }

        /// <summary>Text that is no whole number, or is above the maximum, is refused.</summary>
        public override object textToValue(string text)
        {
            if (text == null) return null;
            int value = int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (_maximum.HasValue && value > _maximum.Value)
            {
                throw new ArgumentOutOfRangeException(getPromptName(), value, "Value is above the maximum " + _maximum.Value);
            }
            return value;
        }

        public override XmlElement toXml(XmlDocument doc)
        {
            XmlElement e = base.toXml(doc);
            if (_maximum.HasValue) e.SetAttribute("maximum", _maximum.Value.ToString(CultureInfo.InvariantCulture));
            return e;
        }

        internal override void readXml(XmlElement e)
        {
            if (e.HasAttribute("maximum")) _maximum = int.Parse(e.GetAttribute("maximum"), CultureInfo.InvariantCulture);
            base.readXml(e);
        }
    }

    /// <summary>
    /// The choice among the ModalChoiceGroups of the group it stands in; its value is the list of the chosen
    /// groups' values (exactly one).
    /// </summary>
    public class ModalGroupDefinition : PromptDefinition, SelectableDefinitionInterface
    {
        public ModalGroupDefinition() { }

        internal override string TypeName { get { return "ModalGroup"; } }

        public int getMaximumValueCount() { return 1; }

        public int getMinimumValueCount() { return 1; }

        /// <summary>The choices offered: the modal choice subgroups of the definition's group.</summary>
        public List<ModalChoiceGroup> getChoices()
        {
            List<ModalChoiceGroup> choices = new List<ModalChoiceGroup>();
            if (Group != null)
            {
                foreach (PromptGroup g in Group.getPromptSubgroups())
                {
                    if (g is ModalChoiceGroup) choices.Add((ModalChoiceGroup)g);
                }
            }
            return choices;
        }
    }

    internal static class Labels
    {
        internal static string pick(Dictionary<string, string> labels, CultureInfo culture)
        {
            string label;
            if (culture != null && labels.TryGetValue(culture.Name, out label)) return label;
            foreach (string l in labels.Values) return l;
            return null;
        }

        internal static void write(XmlDocument doc, XmlElement parent, string name, Dictionary<string, string> labels)
        {
            foreach (KeyValuePair<string, string> kv in labels)
            {
                XmlElement l = doc.CreateElement(name);
                l.SetAttribute("culture", kv.Key);
                l.InnerText = kv.Value;
                parent.AppendChild(l);
            }
        }

        internal static void read(XmlElement parent, string name, Dictionary<string, string> labels)
        {
            foreach (XmlNode n in parent.ChildNodes)
            {
                if (n is XmlElement && n.Name == name)
                {
                    labels[((XmlElement)n).GetAttribute("culture")] = n.InnerText;
                }
            }
        }
    }

    /// <summary>A prompt value in XML: a list (of items) or a single item, as text of its definition.</summary>
    internal static class Values
    {
        internal static void write(XmlDocument doc, XmlElement parent, string name, PromptDefinition def, object value, string promptName = null)
        {
            XmlElement v = doc.CreateElement(name);
            if (promptName != null) v.SetAttribute("name", promptName);
            if (value == null)
            {
                v.SetAttribute("null", "true");
            }
            else if (value is IList && !(value is string))
            {
                v.SetAttribute("list", "true");
                foreach (object item in (IList)value)
                {
                    XmlElement i = doc.CreateElement("Item");
                    i.InnerText = def.valueToText(item) ?? "";
                    v.AppendChild(i);
                }
            }
            else
            {
                v.InnerText = def.valueToText(value);
            }
            parent.AppendChild(v);
        }

        internal static object read(XmlElement v, PromptDefinition def)
        {
            if (v.GetAttribute("null") == "true") return null;
            if (v.GetAttribute("list") == "true")
            {
                ArrayList list = new ArrayList();
                foreach (XmlNode n in v.ChildNodes)
                {
                    if (n is XmlElement && n.Name == "Item") list.Add(def is SelectableDefinitionInterface ? n.InnerText : def.textToValue(n.InnerText));
                }
                return list;
            }
            return def.textToValue(v.InnerText);
        }
    }
}
