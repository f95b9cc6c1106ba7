// Stand-in for Microsoft.Office.Core (the Office shared library): ribbon interfaces, command bars,
// document properties and the enums the add-in uses, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    /// <summary>Implemented by an add-in that supplies ribbon markup.</summary>
    public partial interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    /// <summary>The loaded ribbon, handed to the add-in's onLoad callback.</summary>
    public partial interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
    }

    /// <summary>The ribbon control a callback is made for.</summary>
    public partial interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10
    }

    public enum MsoAutomationSecurity
    {
        msoAutomationSecurityLow = 1,
        msoAutomationSecurityByUI = 2,
        msoAutomationSecurityForceDisable = 3
    }

    public enum MsoAppLanguageID
    {
        msoLanguageIDInstall = 1,
        msoLanguageIDUI = 2
    }

    public enum MsoDocProperties
    {
        msoPropertyTypeNumber = 1,
        msoPropertyTypeBoolean = 2,
        msoPropertyTypeDate = 3,
        msoPropertyTypeString = 4,
        msoPropertyTypeFloat = 5
    }

    /// <summary>The language settings of the host; each setting is read by its id.</summary>
    public partial class LanguageSettings
    {
        private readonly Dictionary<MsoAppLanguageID, int> m_Ids = new Dictionary<MsoAppLanguageID, int>();

        public LanguageSettings(int lcid)
        {
            m_Ids[MsoAppLanguageID.msoLanguageIDInstall] = lcid;
            m_Ids[MsoAppLanguageID.msoLanguageIDUI] = lcid;
        }

        public int get_LanguageID(MsoAppLanguageID Id)
        {
            return m_Ids[Id];
        }

        public void set_LanguageID(MsoAppLanguageID Id, int lcid)
        {
            m_Ids[Id] = lcid;
        }
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
    public delegate void _CommandBarsEvents_OnUpdateEventHandler();

    /// <summary>A control on a command bar.</summary>
    public partial class CommandBarControl
    {
        internal CommandBarControls m_Owner;

        public CommandBarControl()
        {
            Visible = true;
            Enabled = true;
        }

        public string Caption { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public string Tag { get; set; }
        public bool BeginGroup { get; set; }
        public object Parameter { get; set; }
        public int Id { get; set; }
        public object Application { get; set; }

        /// <summary>1-based position among its siblings.</summary>
        public int Index
        {
            get { return m_Owner == null ? 0 : m_Owner.IndexOf(this) + 1; }
        }

        public void Delete(object Temporary)
        {
            if (m_Owner != null)
            {
                m_Owner.Remove(this);
                m_Owner = null;
            }
        }
    }

    public partial class CommandBarButton : CommandBarControl
    {
        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>Clicks the button: raises Click and reports whether a handler cancelled the default.</summary>
        public bool Execute()
        {
            bool cancel = false;
            if (Click != null)
                Click(this, ref cancel);
            return cancel;
        }
    }

    public partial class CommandBarPopup : CommandBarControl
    {
        private readonly CommandBar m_Bar;

        public CommandBarPopup()
        {
            m_Bar = new CommandBar(string.Empty);
        }

        public CommandBar CommandBar
        {
            get { return m_Bar; }
        }

        public CommandBarControls Controls
        {
            get { return m_Bar.Controls; }
        }
    }

    /// <summary>The controls of one command bar, in order.</summary>
    public partial class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarControl> m_Items = new List<CommandBarControl>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public CommandBarControl this[object Index]
        {
            get { return m_Items[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>Adds a button or a popup; Before is a 1-based position, anything else appends.</summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarControl ctrl;
            if (Type is MsoControlType && (MsoControlType)Type == MsoControlType.msoControlPopup)
                ctrl = new CommandBarPopup();
            else
                ctrl = new CommandBarButton();
            if (Id is int)
                ctrl.Id = (int)Id;
            if (Parameter != null && !(Parameter is System.Reflection.Missing))
                ctrl.Parameter = Parameter;
            ctrl.m_Owner = this;
            if (Before is int && (int)Before >= 1 && (int)Before <= m_Items.Count)
                m_Items.Insert((int)Before - 1, ctrl);
            else
                m_Items.Add(ctrl);
            return ctrl;
        }

        internal int IndexOf(CommandBarControl ctrl)
        {
            return m_Items.IndexOf(ctrl);
        }

        internal void Remove(CommandBarControl ctrl)
        {
            m_Items.Remove(ctrl);
        }

        internal IEnumerable<CommandBarControl> All()
        {
            foreach (CommandBarControl c in m_Items)
            {
                yield return c;
                CommandBarPopup p = c as CommandBarPopup;
                if (p != null)
                    foreach (CommandBarControl inner in p.Controls.All())
                        yield return inner;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<CommandBarControl>(m_Items).GetEnumerator();
        }
    }

    public partial class CommandBar
    {
        private readonly CommandBarControls m_Controls = new CommandBarControls();

        public CommandBar(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public CommandBarControls Controls
        {
            get { return m_Controls; }
        }
    }

    /// <summary>The host's command bars.</summary>
    public partial class CommandBars : IEnumerable
    {
        private readonly List<CommandBar> m_Bars = new List<CommandBar>();

        public CommandBar Add(string name)
        {
            CommandBar bar = new CommandBar(name);
            m_Bars.Add(bar);
            return bar;
        }

        /// <summary>First control of the given type and id (either may be Missing) on any bar.</summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
        {
            // The Visible argument is ignored here, so hidden controls match too; in Office,
            // passing true limits the search to visible controls.
            foreach (CommandBar bar in m_Bars)
            {
                foreach (CommandBarControl c in bar.Controls.All())
                {
                    if (Type is MsoControlType && ((MsoControlType)Type == MsoControlType.msoControlPopup) != (c is CommandBarPopup))
                        continue;
                    if (Id is int && c.Id != (int)Id)
                        continue;
                    if (Tag is string && c.Tag != (string)Tag)
                        continue;
                    return c;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<CommandBar>(m_Bars).GetEnumerator();
        }
    }

    /// <summary>One document property.</summary>
    public partial class DocumentProperty
    {
        internal DocumentProperties m_Owner;

        public string Name { get; set; }
        public object Value { get; set; }
        public MsoDocProperties Type { get; set; }

        public void Delete()
        {
            if (m_Owner != null)
                m_Owner.m_Items.Remove(Name);
        }
    }

    /// <summary>A document's built-in or custom properties, by name.</summary>
    public partial class DocumentProperties : IEnumerable
    {
        internal readonly Dictionary<string, DocumentProperty> m_Items = new Dictionary<string, DocumentProperty>(StringComparer.OrdinalIgnoreCase);

        public int Count
        {
            get { return m_Items.Count; }
        }

        /// <summary>An unknown name throws, as the host does.</summary>
        public DocumentProperty this[object Index]
        {
            get
            {
                DocumentProperty p;
                // Only a name is accepted here, and a numeric index throws, whereas Office also
                // takes a 1-based position.
                if (Index is string && m_Items.TryGetValue((string)Index, out p))
                    return p;
                throw new ArgumentException("Invalid property name: " + Index);
            }
        }

        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource)
        {
            // LinkToContent and LinkSource are ignored here, so a property is never linked to
            // document content as it can be in Office.
            if (m_Items.ContainsKey(Name))
                throw new ArgumentException("A property of this name already exists: " + Name);
            DocumentProperty p = new DocumentProperty();
            p.Name = Name;
            p.Value = Value;
            p.Type = Type is MsoDocProperties ? (MsoDocProperties)Type : MsoDocProperties.msoPropertyTypeString;
            p.m_Owner = this;
            m_Items.Add(Name, p);
            return p;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<DocumentProperty>(m_Items.Values).GetEnumerator();
        }
    }
}
