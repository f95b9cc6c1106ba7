/*
 * Wraps Excel interop reads and calls so that each COM object returned comes back paired with a
 * COMObjectToken from the inherited getToken, and so that Excel failures are logged instead of
 * thrown. ExcelObjectAccess holds the internal static getters. Each one checks its input for null,
 * reads one member, asks for a token only when the result is non-null, and on any exception logs
 * the message and returns whatever result it had. Single objects return their token through an out
 * parameter, while collection getters put the collection and its token into an ExcelCollection,
 * whose getWrapper gives each element its own token. The public eoa_ extension methods call these
 * getters and pack object and token into an ExcelTypeWrapper, so callers handle wrappers rather
 * than raw tokens.
 */
using System;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;

namespace GARRETRA.FM.Common
{
    /// <summary>Wrapper functions to manage Excel object access.</summary>
    internal class ExcelObjectAccess : COMObjectAccess
    {
        /// <summary>Retrieves a Range object that represent's the active cell in a worksheet, or in a workbook, or it can be null if there is no active cell.</summary>
        internal static Microsoft.Office.Interop.Excel.Range ActiveCell(Microsoft.Office.Interop.Excel.Application app,
                                                                        out COMObjectToken token,
                                                                        string tag = null)
        {
            // The out token must be assigned on every path, so it starts null and stays null
            // whenever no object is returned or the lookup fails.
            token = null;
            // A null application returns before any COM call is made, giving a null range and a
            // null token.
            if (app == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Range);
            try
            {
                rslt = app.ActiveCell;
                // A token is requested only for a non-null result, so a missing active cell yields
                // a null range with a null token. The tag is passed to getToken unchanged.
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                // Any exception is swallowed and logged, whether it is a COM failure from Excel or
                // one raised inside getToken. If getToken throws after the assignment, the method
                // still returns the non-null range, but the token stays null.
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns an object representing the Excel active sheet.</summary>
        internal static Microsoft.Office.Interop.Excel.Worksheet ActiveSheet(Microsoft.Office.Interop.Excel.Application app,
                                                                            out COMObjectToken token,
                                                                            string tag = null)
        {
            token = null;
            if (app == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Worksheet);
            try
            {
                // The interop types ActiveSheet as object. If the active sheet is a chart sheet
                // rather than a worksheet, this cast throws InvalidCastException, which the catch
                // below logs, so the method returns null.
                rslt = (Microsoft.Office.Interop.Excel.Worksheet)app.ActiveSheet;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns a Workbook object that represents the workbook in the active window (the window on top) or;
        /// if no window is open, the active workbook.</summary>
        internal static Microsoft.Office.Interop.Excel.Workbook ActiveWorkbook(Microsoft.Office.Interop.Excel.Application app,
                                                                                out COMObjectToken token,
                                                                                string tag = null)
        {
            token = null;
            if (app == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Workbook);
            try
            {
                rslt = app.ActiveWorkbook;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns a Workbooks object that represents the collection of
        /// Workbook objects currently open in Microsoft Excel.</summary>
        internal static ExcelCollection<Microsoft.Office.Interop.Excel.Workbook> Workbooks(Microsoft.Office.Interop.Excel.Application app,
                                                                                            string tag = null)
        {
            // Collection getters have no out parameter; the token is kept in a local and handed to
            // the ExcelCollection constructor together with the collection.
            var token = default(COMObjectToken);
            // A null application returns null itself rather than an ExcelCollection, so callers
            // must check for null before they enumerate.
            if (app == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Workbooks);
            try
            {
                rslt = app.Workbooks;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            // Reached after both success and failure. If reading Workbooks threw, the collection
            // and the token are both null, and an ExcelCollection wrapping null is still returned.
            return new ExcelCollection<Workbook>(rslt, token);
        }


        /// <summary>Returns a value that represents the parent Application object for the specified range.</summary>
        internal static Microsoft.Office.Interop.Excel.Application Application(Microsoft.Office.Interop.Excel.Range rng,
                                                                                out COMObjectToken token,
                                                                                string tag = null)
        {
            token = null;
            if (rng == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Application);
            try
            {
                // The Application overloads differ only in their input type, and the compiler
                // picks one from the argument's static type; all of them follow the same
                // null-check, read, token and log steps.
                rslt = rng.Application;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns the parent worksheet for the specified range.</summary>
        internal static Microsoft.Office.Interop.Excel.Worksheet Worksheet(Microsoft.Office.Interop.Excel.Range rng,
                                                                            out COMObjectToken token,
                                                                            string tag = null)
        {
            token = null;
            if (rng == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Worksheet);
            try
            {
                // Range.Worksheet is already typed as Worksheet, so unlike the ActiveSheet getters
                // this read needs no cast and has no cast failure to hit.
                rslt = rng.Worksheet;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Creates a new worksheet, chart, or macro sheet.</summary>
        internal static Microsoft.Office.Interop.Excel.Worksheet Add(Microsoft.Office.Interop.Excel.Sheets sheets,
                                                                    object after,
                                                                    out COMObjectToken token,
                                                                    string tag = null)
        {
            token = null;
            if (sheets == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Worksheet);
            try
            {
                // Sheets.Add takes Before, After, Count and Type in that order. Only After is
                // supplied, and Type.Missing leaves the others at Excel's defaults, so one sheet
                // of the default type is added after the given sheet. The after argument is object
                // so that callers can pass a sheet reference or Type.Missing.
                rslt = (Microsoft.Office.Interop.Excel.Worksheet)sheets.Add(Type.Missing, after, Type.Missing, Type.Missing);
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns the active sheet.</summary>
        internal static Microsoft.Office.Interop.Excel.Worksheet ActiveSheet(Microsoft.Office.Interop.Excel.Workbook wb,
                                                                            out COMObjectToken token,
                                                                            string tag = null)
        {
            token = null;
            if (wb == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Worksheet);
            try
            {
                // Same chart-sheet case as the application overload: when the workbook's active
                // sheet is a chart, the cast fails and the method returns null with a null token.
                rslt = (Microsoft.Office.Interop.Excel.Worksheet)wb.ActiveSheet;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns a value that represents the parent Application object for the specified workbook.</summary>
        internal static Microsoft.Office.Interop.Excel.Application Application(Microsoft.Office.Interop.Excel.Workbook wb,
                                                                                out COMObjectToken token,
                                                                                string tag = null)
        {
            token = null;
            if (wb == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Application);
            try
            {
                rslt = wb.Application;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns a Names collection that represents all the names in the specified workbook.</summary>
        internal static ExcelCollection<Microsoft.Office.Interop.Excel.Name> Names(Microsoft.Office.Interop.Excel.Workbook wb,
                                                                                    string tag = null)
        {
            var token = default(COMObjectToken);
            // A null workbook returns null, not an ExcelCollection; a failed read below still
            // returns a wrapper around a null collection.
            if (wb == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.INames);
            try
            {
                // The cast to INames gives a typed reference that the ExcelCollection constructor
                // then accepts as its IEnumerable, with elements typed as Name.
                rslt = (Microsoft.Office.Interop.Excel.INames)wb.Names;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return new ExcelCollection<Name>(rslt, token);
        }

        /// <summary>Returns a Sheets collection that represents all the sheets in the specified workbook.</summary>
        internal static ExcelCollection<Microsoft.Office.Interop.Excel.Worksheet> Sheets(Microsoft.Office.Interop.Excel.Workbook wb,
                                                                                        string tag = null)
        {
            var token = default(COMObjectToken);
            if (wb == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Sheets);
            try
            {
                // wb.Sheets can hold chart sheets as well as worksheets, while the Worksheets
                // getter below returns only worksheets; both are exposed as
                // ExcelCollection<Worksheet>.
                rslt = wb.Sheets;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return new ExcelCollection<Worksheet>(rslt, token);
        }

        /// <summary>Returns a Styles collection that represents all the styles in the specified workbook.</summary>
        internal static ExcelCollection<Microsoft.Office.Interop.Excel.Style> Styles(Microsoft.Office.Interop.Excel.Workbook wb,
                                                                                    string tag = null)
        {
            var token = default(COMObjectToken);
            if (wb == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.IStyles);
            try
            {
                // Same shape as Names: the IStyles reference is passed on as the enumerable, with
                // elements typed as Style.
                rslt = (Microsoft.Office.Interop.Excel.IStyles)wb.Styles;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return new ExcelCollection<Microsoft.Office.Interop.Excel.Style>(rslt, token);
        }

        /// <summary>Returns a collection of all the worksheets in the specified or active workbook.</summary>
        internal static ExcelCollection<Microsoft.Office.Interop.Excel.Worksheet> Worksheets(Microsoft.Office.Interop.Excel.Workbook wb,
                                                                                            string tag = null)
        {
            var token = default(COMObjectToken);
            if (wb == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Sheets);
            try
            {
                // Workbook.Worksheets is typed as Sheets in the interop. eoa_Add later casts this
                // wrapped object back to Sheets, and eoa_get_Item casts it to Worksheets.
                rslt = wb.Worksheets;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return new ExcelCollection<Microsoft.Office.Interop.Excel.Worksheet>(rslt, token);
        }


        /// <summary>Returns a Workbook object that represents the workbook.</summary>
        internal static Microsoft.Office.Interop.Excel.Workbook Open(Microsoft.Office.Interop.Excel.Workbooks wbs,
                                                                        string filename,
                                                                        object readOnly,
                                                                        object addToMru,
                                                                        out COMObjectToken token,
                                                                        string tag = null)
        {
            token = null;
            if (wbs == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Workbook);
            try
            {
                // Workbooks.Open takes fifteen positional parameters. readOnly fills the third
                // (ReadOnly) and addToMru the thirteenth (AddToMru), and Type.Missing leaves every
                // other option at Excel's default, such as update-links, format and password. Both
                // arguments are object, so callers can pass Type.Missing for them too.
                rslt = wbs.Open(filename, Type.Missing, readOnly, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, addToMru, Type.Missing, Type.Missing);
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                // A missing file or an Excel refusal to open surfaces here as an exception, so the
                // caller gets a null workbook and a null token instead of an error.
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns a worksheet or chart by name or index. Read-only.</summary>
        internal static Microsoft.Office.Interop.Excel.Worksheet get_Item(Microsoft.Office.Interop.Excel.Worksheets wss,
                                                                            string worksheetName,
                                                                            out COMObjectToken token,
                                                                            string tag = null)
        {
            token = null;
            if (wss == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Worksheet);
            try
            {
                // Indexing by name returns object. An unknown name makes Excel throw, which is
                // logged, so the method returns null with a null token.
                rslt = (Microsoft.Office.Interop.Excel.Worksheet)wss[worksheetName];
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }
        /// <summary>Returns a worksheet or chart by name or index. Read-only.</summary>
        internal static Microsoft.Office.Interop.Excel.Worksheet get_Item(Microsoft.Office.Interop.Excel.Worksheets wss,
                                                                            int worksheetIndex,
                                                                            out COMObjectToken token,
                                                                            string tag = null)
        {
            token = null;
            if (wss == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Worksheet);
            try
            {
                // Excel collection indexes start at 1, so index 1 is the first worksheet. Index 0,
                // or a value above the count, throws inside Excel and yields a null result.
                rslt = (Microsoft.Office.Interop.Excel.Worksheet)wss[worksheetIndex];
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns a value that represents the parent Application object for the specified worksheet.</summary>
        internal static Microsoft.Office.Interop.Excel.Application Application(Microsoft.Office.Interop.Excel.Worksheet ws,
                                                                                out COMObjectToken token,
                                                                                string tag = null)
        {
            token = null;
            if (ws == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Application);
            try
            {
                rslt = ws.Application;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns an object that represents the object that contains he specified worksheet.</summary>
        internal static object Parent(Microsoft.Office.Interop.Excel.Worksheet ws,
                                        out COMObjectToken token,
                                        string tag = null)
        {
            token = null;
            if (ws == null) { return null; }

            object rslt = null;
            try
            {
                // Parent comes back untyped. For a worksheet it is normally the containing
                // Workbook, and the caller has to cast it.
                rslt = ws.Parent;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns the sheet that precedes the specified worksheet.</summary>
        internal static object Previous(Microsoft.Office.Interop.Excel.Worksheet ws,
                                        out COMObjectToken token,
                                        string tag = null)
        {
            token = null;
            if (ws == null) { return null; }

            // The result is held as object because the preceding sheet may be any sheet type, such
            // as a chart sheet, so no Worksheet cast is attempted. default(Worksheet) here is
            // simply null.
            object rslt = default(Microsoft.Office.Interop.Excel.Worksheet);
            try
            {
                rslt = ws.Previous;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>Returns a collection of Shape objects that represents all the shapes on the worksheet.</summary>
        internal static ExcelCollection<Microsoft.Office.Interop.Excel.Shape> Shapes(Microsoft.Office.Interop.Excel.Worksheet ws,
                                                                                        string tag = null)
        {
            var token = default(COMObjectToken);
            if (ws == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.IShapes);
            try
            {
                // The IShapes reference is passed on as the enumerable behind an ExcelCollection
                // of Shape.
                rslt = (Microsoft.Office.Interop.Excel.IShapes)ws.Shapes;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return new ExcelCollection<Microsoft.Office.Interop.Excel.Shape>(rslt, token);
        }

        /// <summary>Returns a value that represents the parent Application object.</summary>
        internal static Microsoft.Office.Interop.Excel.Application Application(Microsoft.Office.Core.CommandBarButton cbb,
                                                                                out COMObjectToken token,
                                                                                string tag = null)
        {
            token = null;
            if (cbb == null) { return null; }

            var rslt = default(Microsoft.Office.Interop.Excel.Application);
            try
            {
                // CommandBarButton.Application is the Office host as an untyped object. The cast
                // assumes that host is Excel; any other host throws InvalidCastException, which is
                // logged, and the method returns null.
                rslt = (Microsoft.Office.Interop.Excel.Application)cbb.Application;
                if (rslt != null) { token = getToken(tag, rslt); }
            }
            catch (Exception e)
            {
                handleExcelException(e);
            }

            return rslt;
        }

        /// <summary>
        /// Shared failure handler for every getter. It only logs, so no exception leaves these
        /// getters, and callers see failures only as null results with null tokens.
        /// </summary>
        private static void handleExcelException(Exception e)
        {
            // The message carries the class name as a prefix and goes out at Info level; the
            // exception type and stack trace are not included.
            CommonGlobal.DebugMessage($"{nameof(ExcelObjectAccess)}: {e.Message}", CommonGlobal.DebugMessageLevel.Info);
        }
    }

    /// <summary>Wraps an Excel object.</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ExcelTypeWrapper<T> : COMObjectTypeWrapper<T>
    {
        /// <summary>
        /// Exposes the object held by the base COMObjectTypeWrapper. It can be null when the getter
        /// that produced it failed or found nothing.
        /// </summary>
        public T excelObject { get { return COMObject; } }

        /// <summary>
        /// The constructor is internal, so code outside this assembly gets wrappers only through
        /// the eoa_ extensions and ExcelCollection, and those always supply a token alongside the
        /// object.
        /// </summary>
        internal ExcelTypeWrapper(T excelObject, COMObjectToken token) : base(excelObject, token) { }
    }

    /// <summary>Wraps an Excel collection object and provides an enumerator.</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ExcelCollection<T> : COMObjectAccessIterator<T>
    {
        /// <summary>
        /// Returns the raw collection. eoa_Add, eoa_Open and eoa_get_Item cast it back to the
        /// specific Excel interface they need, so it must hold the collection type each of those
        /// expects.
        /// </summary>
        public System.Collections.IEnumerable excelObject { get { return COMObject; } }

        /// <summary>
        /// The collection and its token may both be null when the collection getter that built this
        /// instance failed.
        /// </summary>
        internal ExcelCollection(System.Collections.IEnumerable collection, COMObjectToken collectionToken) :
                                                                        base(collection, collectionToken)
        { }

        /// <summary>
        /// Overrides the base class's element hook so that each element gets a wrapper with its own
        /// token, separate from the collection's token.
        /// </summary>
        protected override COMObjectTypeWrapper<T> getWrapper(T o, string tag = null)
        {
            // Element tokens are requested with an extra true argument that the two-argument calls
            // in ExcelObjectAccess do not pass; the tag given to getWrapper is forwarded with it.
            COMObjectToken token = getToken(tag, o, true);
            return new ExcelTypeWrapper<T>(o, token);
        }
    }

    /// <summary>
    /// Public entry points over ExcelObjectAccess. Each single-object method turns the out token
    /// into part of a wrapper, so the token itself never reaches the caller.
    /// </summary>
    public static class ExcelObjectAccessExtensions
    {
        #region Application extensions

        /// <summary>Retrieves a Range object that represent's the active cell in a worksheet, or in a workbook, or it can be null if there is no active cell.</summary>
        public static ExcelTypeWrapper<Range> eoa_ActiveCell(this Microsoft.Office.Interop.Excel.Application app,
                                                                string tag = null)
        {
            var token = default(COMObjectToken);
            // The out parameter fills token before the wrapper is built. A wrapper is created even
            // when the lookup returned null, so callers should test excelObject, not the wrapper
            // reference.
            return new ExcelTypeWrapper<Range>(ExcelObjectAccess.ActiveCell(app, out token, tag), token);
        }

        /// <summary>Returns an object representing the Excel active sheet.</summary>
        public static ExcelTypeWrapper<Worksheet> eoa_ActiveSheet(this Microsoft.Office.Interop.Excel.Application app,
                                                                    string tag = null)
        {
            var token = default(COMObjectToken);
            return new ExcelTypeWrapper<Worksheet>(ExcelObjectAccess.ActiveSheet(app, out token, tag), token);
        }

        /// <summary>Returns a Workbook object that represents the workbook in the active window (the window on top) or;
        /// if no window is open, the active workbook.</summary>
        public static ExcelTypeWrapper<Workbook> eoa_ActiveWorkbook(this Microsoft.Office.Interop.Excel.Application app,
                                                                    string tag = null)
        {
            var token = default(COMObjectToken);
            return new ExcelTypeWrapper<Workbook>(ExcelObjectAccess.ActiveWorkbook(app, out token, tag), token);
        }

        /// <summary>Returns a Workbooks object that represents the collection of
        /// Workbook objects currently open in Microsoft Excel.</summary>
        public static ExcelCollection<Workbook> eoa_Workbooks(this Microsoft.Office.Interop.Excel.Application app,
                                                                string tag = null)
        {
            // Returns the ExcelCollection as it comes, including null when app is null, unlike the
            // single-object extensions, which always return a wrapper.
            return ExcelObjectAccess.Workbooks(app, tag);
        }

        #endregion Application extensions


        #region Range extensions

        /// <summary>Returns a value that represents the parent Application object for the specified range.</summary>
        public static ExcelTypeWrapper<Microsoft.Office.Interop.Excel.Application> eoa_Application(this Microsoft.Office.Interop.Excel.Range rng,
                                                                string tag = null)
        {
            var token = default(COMObjectToken);
            // Overload resolution picks the Range version of Application here; the Workbook and
            // Worksheet extensions below rely on the same choice by argument type.
            return new ExcelTypeWrapper<Microsoft.Office.Interop.Excel.Application>(ExcelObjectAccess.Application(rng, out token, tag), token);
        }
        /// <summary>Returns the parent worksheet for the specified range.</summary>
        public static ExcelTypeWrapper<Worksheet> eoa_Worksheet(this Microsoft.Office.Interop.Excel.Range rng,
                                                                string tag = null)
        {
            var token = default(COMObjectToken);
            return new ExcelTypeWrapper<Worksheet>(ExcelObjectAccess.Worksheet(rng, out token, tag), token);
        }

        #endregion Range extensions


        #region Worksheets extensions

        /// <summary>Creates a new worksheet, chart, or macro sheet.</summary>
        public static ExcelTypeWrapper<Worksheet> eoa_Add(this ExcelCollection<Worksheet> wss,
                                                            object after,
                                                            string tag = null)
        {
            var token = default(COMObjectToken);
            // wss is dereferenced before the call, so it must not be null. Its wrapped object is
            // cast to Sheets, the type stored by the Sheets and Worksheets getters. If that
            // wrapped object is null, the cast gives null and Add returns null inside a wrapper.
            return new ExcelTypeWrapper<Worksheet>(ExcelObjectAccess.Add((Microsoft.Office.Interop.Excel.Sheets)wss.excelObject, after, out token, tag), token);
        }

        #endregion Worksheets extensions


        #region Workbook extensions

        /// <summary>Returns the active sheet.</summary>
        public static ExcelTypeWrapper<Worksheet> eoa_ActiveSheet(this Microsoft.Office.Interop.Excel.Workbook wb,
                                                                    string tag = null)
        {
            var token = default(COMObjectToken);
            // A workbook whose active sheet is a chart yields a wrapper whose excelObject is null,
            // because the underlying cast fails and is logged.
            return new ExcelTypeWrapper<Worksheet>(ExcelObjectAccess.ActiveSheet(wb, out token, tag), token);
        }

        /// <summary>Returns a value that represents the parent Application object for the specified workbook.</summary>
        public static ExcelTypeWrapper<Application> eoa_Application(this Microsoft.Office.Interop.Excel.Workbook wb,
                                                                    string tag = null)
        {
            var token = default(COMObjectToken);
            return new ExcelTypeWrapper<Application>(ExcelObjectAccess.Application(wb, out token, tag), token);
        }

        /// <summary>Returns a collection of all the worksheets in the specified or active workbook.</summary>
        public static ExcelCollection<Worksheet> eoa_Worksheets(this Microsoft.Office.Interop.Excel.Workbook wb,
                                                                string tag = null)
        {
            // Null passes through as it does in eoa_Workbooks: a null workbook returns null, not
            // an empty collection.
            return ExcelObjectAccess.Worksheets(wb, tag);
        }

        #endregion Workbook extensions


        #region Workbooks extensions

        /// <summary>Returns a Workbook object that represents the workbook.</summary>
        /// <param name="wbs">Collection of open workbooks</param>
        public static ExcelTypeWrapper<Workbook> eoa_Open(this ExcelCollection<Workbook> wbs,
                                                            string filename,
                                                            object readOnly,
                                                            object addToMru,
                                                            string tag = null)
        {
            var token = default(COMObjectToken);
            // wbs must not be null. Its wrapped object is cast to Workbooks, matching what
            // eoa_Workbooks stores. A failed open gives a wrapper whose excelObject is null.
            return new ExcelTypeWrapper<Workbook>(ExcelObjectAccess.Open((Microsoft.Office.Interop.Excel.Workbooks)wbs.excelObject, filename, readOnly, addToMru, out token, tag), token);
        }

        #endregion Workbooks extensions


        #region Worksheets extensions
        /// <summary>Returns a worksheet by name. Read-only.</summary>
        public static ExcelTypeWrapper<Worksheet> eoa_get_Item(this ExcelCollection<Worksheet> wss,
                                                                string worksheetName,
                                                                string tag = null)
        {
            var token = default(COMObjectToken);
            // The wrapped object is cast to the Worksheets interface and then indexed by name. A
            // name that isn't found yields a wrapper around null, because the lookup failure is
            // logged.
            return new ExcelTypeWrapper<Worksheet>(ExcelObjectAccess.get_Item((Microsoft.Office.Interop.Excel.Worksheets)wss.excelObject, worksheetName, out token, tag), token);
        }

        #endregion Worksheets extensions


        #region Worksheet extensions

        /// <summary>Returns a value that represents the parent Application object for the specified worksheet.</summary>
        public static ExcelTypeWrapper<Microsoft.Office.Interop.Excel.Application> eoa_Application(this Microsoft.Office.Interop.Excel.Worksheet ws,
                                                                                                    string tag = null)
        {
            var token = default(COMObjectToken);
            return new ExcelTypeWrapper<Microsoft.Office.Interop.Excel.Application>(ExcelObjectAccess.Application(ws, out token, tag), token);
        }

        /// <summary>Returns an object that represents the object that contains he specified worksheet.</summary>
        public static ExcelTypeWrapper<object> eoa_Parent(this Microsoft.Office.Interop.Excel.Worksheet ws,
                                                            string tag = null)
        {
            var token = default(COMObjectToken);
            // Wrapped as object because Parent is untyped; callers cast excelObject to the
            // container they expect, usually a Workbook.
            return new ExcelTypeWrapper<object>(ExcelObjectAccess.Parent(ws, out token, tag), token);
        }

        /// <summary>Returns the sheet that precedes the specified worksheet.</summary>
        public static ExcelTypeWrapper<object> eoa_Previous(this Microsoft.Office.Interop.Excel.Worksheet ws,
                                                            string tag = null)
        {
            var token = default(COMObjectToken);
            // Also typed as object, so a preceding chart sheet is returned as it is, with no
            // Worksheet cast that could fail.
            return new ExcelTypeWrapper<object>(ExcelObjectAccess.Previous(ws, out token, tag), token);
        }

        #endregion Worksheet extensions
    }
}
