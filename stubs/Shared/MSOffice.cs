// Stand-in for the maker's Office helper library (GARRETRA.Shared.MSOffice): late-bound property
// access (Reflector), the host's version (OfficeEnvironment, OfficeVersion) and type checks (AMOXL).
using System;
using System.Globalization;
using System.Reflection;

namespace GARRETRA.Shared.MSOffice
{
    /// <summary>The Office major version (12 = 2007, 16 = 2016 and later); Unknown until read.</summary>
    public enum OfficeVersion
    {
        Unknown = 0
    }

    /// <summary>Reads properties of host objects by name, in a culture the host accepts.</summary>
    public static class Reflector
    {
        private static CultureInfo s_DefaultCulture = CultureInfo.CurrentCulture;

        public static CultureInfo DefaultCulture
        {
            get { return s_DefaultCulture; }
            set { s_DefaultCulture = value; }
        }

        /// <summary>When set, failed calls are not traced.</summary>
        public static bool SuppressExceptionReporting { get; set; }

        /// <summary>
        /// Reads a property by name; with arguments, reads the indexed form (get_Name(args)).
        /// </summary>
        public static object GetProp(object target, string name, params object[] args)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            Type t = target.GetType();
            try
            {
                if (args == null || args.Length == 0)
                    return t.InvokeMember(name, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null, target, null, s_DefaultCulture);
                return t.InvokeMember("get_" + name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, args, s_DefaultCulture);
            }
            catch (TargetInvocationException e)
            {
                if (!SuppressExceptionReporting)
                    System.Diagnostics.Trace.WriteLine("Reflector.GetProp " + name + ": " + e.InnerException);
                throw e.InnerException;
            }
        }

        /// <summary>
        /// A culture is valid when it is a specific culture the host can read its properties in
        /// (reading the application's Version succeeds).
        /// </summary>
        public static bool IsValidCulture(object app, CultureInfo culture)
        {
            if (app == null || culture == null || culture.IsNeutralCulture)
                return false;
            CultureInfo old = s_DefaultCulture;
            try
            {
                s_DefaultCulture = culture;
                GetProp(app, "Version");
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                s_DefaultCulture = old;
            }
        }

        /// <summary>
        /// The first valid culture of: the current culture, the host's UI language, en-US.
        /// </summary>
        public static bool GetValidCulture(object app, out CultureInfo culture)
        {
            CultureInfo candidate = CultureInfo.CurrentCulture;
            if (IsValidCulture(app, candidate))
            {
                culture = candidate;
                return true;
            }
            try
            {
                int lcid = (int)GetProp(GetProp(app, "LanguageSettings"), "LanguageID", Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI);
                candidate = new CultureInfo(lcid);
                if (IsValidCulture(app, candidate))
                {
                    culture = candidate;
                    return true;
                }
            }
            catch
            {
            }
            culture = new CultureInfo("en-US");
            return IsValidCulture(app, culture);
        }
    }

    /// <summary>The version of one host application, read from the running application.</summary>
    public class OfficeApplicationEnvironment
    {
        private OfficeVersion m_Version = OfficeVersion.Unknown;

        public OfficeVersion Version
        {
            get { return m_Version; }
        }

        /// <summary>Reads the application's Version ("16.0") and keeps its major number.</summary>
        public void SetVersionFromApp(object app)
        {
            if (app == null)
                return;
            string v = Convert.ToString(Reflector.GetProp(app, "Version"), CultureInfo.InvariantCulture);
            int dot = v.IndexOf('.');
            int major;
            if (int.TryParse(dot < 0 ? v : v.Substring(0, dot), NumberStyles.Integer, CultureInfo.InvariantCulture, out major))
                m_Version = (OfficeVersion)major;
        }
    }

    public static class OfficeEnvironment
    {
        private static readonly OfficeApplicationEnvironment s_Excel = new OfficeApplicationEnvironment();

        public static OfficeApplicationEnvironment Excel
        {
            get { return s_Excel; }
        }
    }

    /// <summary>Checks and wraps Excel objects handed around as plain objects.</summary>
    public static class AMOXL
    {
        public class Application
        {
            public static bool Is(object o)
            {
                return o is Microsoft.Office.Interop.Excel.Application;
            }
        }

        public class Workbook
        {
            private readonly Microsoft.Office.Interop.Excel.Workbook m_Workbook;

            private Workbook(Microsoft.Office.Interop.Excel.Workbook wb)
            {
                m_Workbook = wb;
            }

            public static bool Is(object o)
            {
                return o is Microsoft.Office.Interop.Excel.Workbook;
            }

            /// <summary>Throws when the object is not a workbook.</summary>
            public static Workbook CheckedCreate(object o)
            {
                if (!Is(o))
                    throw new ArgumentException("The object is not an Excel workbook.", "o");
                return new Workbook((Microsoft.Office.Interop.Excel.Workbook)o);
            }

            public object ActiveSheet
            {
                get { return m_Workbook.ActiveSheet; }
            }
        }
    }
}
