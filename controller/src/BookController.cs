using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using Excel = Microsoft.Office.Interop.Excel;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The Book of one workbook and what the Book asks of its host: which views a refresh takes
    /// (RefreshActiveInterface, set on the Book and on its RefreshManager), the views' creation
    /// and removal (ViewEventInterface: a table gets its TableController), the locale, and the
    /// comment hooks of a table's navigation.
    /// </summary>
    public partial class BookController : RefreshActiveInterface, ViewEventInterface, LocaleInterface, CommentControlInterface
    {
        public readonly ApplicationController application;
        public readonly Excel.Workbook workbook;
        public readonly Book book;

        public BookController(ApplicationController application, Excel.Workbook workbook)
        {
            this.application = application;
            this.workbook = workbook;
            string xml = BookStore.read(workbook);
            book = xml == null ? new Book(Constants.XML_Book_Version, Constants.XML_Book_Version_String, this) : BookStore.fromXml(xml);
            ServerProvider sp = new ServerProvider(Addin.Server(workbook).ServerInformation, false, null, new ProgressWindow());
            book.serverProvider = sp;
            logOn();
            sp.setProductState(productStateOf(sp.getTPI()));
            book.vei = this;
            book.li = this;
            book.rai = this;
            book.refreshManager.Rai = this;
            if (xml != null)
            {
                relink();
            }
        }

        /// <summary>
        /// Takes the workbook's session when it is logged on, and its user with the product state
        /// that user gives. A form a launcher opened has the launch's user; a workbook opened by
        /// itself has a user without the budget of a launched form, who may write to the cubes the
        /// server offers as writeable, at each of their analysis members.
        /// </summary>
        public void logOn()
        {
            ServerConnection conn = Addin.Server(workbook);
            if (!conn.IsLoggedOn())
            {
                return;
            }
            book.serverProvider.login(conn.ServerInformation);
            if (book.serverProvider.getTPI() == null)
            {
                User user = new User();
                user.vcubes = (book.getCubes() ?? new Cube[0]).Where(c => c.isWriteable).Select(c => new TargetVCube
                {
                    id = c.Id,
                    writeableAnalysisMembers = c.getAnalysisHierarchy() == null ? null
                        : c.getAnalysisHierarchy().getMembers(true, false).Where(m => m != null).Select(m => new XMLMember { id = m.Id }).ToArray()
                }).ToArray();
                book.serverProvider.setTPI(launchUser() ?? user);
                book.serverProvider.setProductState(productStateOf(book.serverProvider.getTPI()));
            }
        }

        /// <summary>
        /// The user of the launch that opened this workbook (the launcher's user XML, converted where
        /// its version asks), or null for a workbook no launcher opened.
        /// </summary>
        private User launchUser()
        {
            RedirectLoader loader = Addin.Excel == null ? null : Addin.Excel.RedirectLoader;
            if (loader == null || loader.LoadedWorkbook != workbook || string.IsNullOrEmpty(loader.UserString))
            {
                return null;
            }
            using (StringReader reader = new StringReader(loader.UserString))
            {
                User user = (User)new XmlSerializer(typeof(User)).Deserialize(reader);
                return Conversion.convert(user) ? user : null;
            }
        }

        /// <summary>
        /// The product state of a workbook, from the launch user (the TargetProviderInterface) a
        /// form was opened with: a protection or visibility map being made, a budget form being
        /// created or entered. A workbook opened without one is a form being designed.
        /// </summary>
        public static ProductState productStateOf(TargetProviderInterface tpi)
        {
            User user = tpi as User;
            if (user != null && user.protectionMap != null && user.protectionMap.mode == View.Constants.FMSConstantFormatProtectionMapModeCreate)
            {
                return ProductState.ProtectionMapCreation;
            }
            if (user != null && user.visibilityMap != null && user.visibilityMap.mode == View.Constants.FMSConstantFormatProtectionMapModeCreate)
            {
                return ProductState.VisibilityMapCreation;
            }
            if (tpi != null && tpi.getBudgetMode() == Constants.BudgetMode.Entry)
            {
                return ProductState.FormEntry;
            }
            return ProductState.FormCreation;
        }

        /// <summary>The controllers of the book's tables.</summary>
        public IEnumerable<TableController> tables
        {
            get
            {
                return (book.views ?? new View.View[0]).OfType<Table>().Select(t => t.tableController).OfType<TableController>();
            }
        }

        /// <summary>
        /// Changes the given cells of a table in one Book transaction (held as modifications or
        /// written, as the Book's write-back path decides), then reports what was refused.
        /// </summary>
        public void write(Table table, IEnumerable<KeyValuePair<ViewCoordinate, object>> values, WriteBackResponseHandler wbrh)
        {
            book.beginTransaction(table, table);
            try
            {
                foreach (KeyValuePair<ViewCoordinate, object> v in values)
                {
                    table.change(v.Key, v.Value, wbrh);
                }
            }
            finally
            {
                book.endTransaction(table, wbrh);
            }
            WriteBackHandler handler = wbrh as WriteBackHandler;
            if (handler != null && handler.refused.Count > 0)
            {
                handler.showRefused();
                ((TableController)table.tableController).render();
            }
        }

        /// <summary>Sends the held modifications of every table, and says why when the server refused.</summary>
        public void pushPending()
        {
            string msg;
            bool exc;
            book.synchronizeCommittedTransactions(Constants.WBM_All, new WriteBackHandler(), out msg, out exc);
            if (!string.IsNullOrEmpty(msg))
            {
                AppMessageBox.Show(msg, CommonUtils.getFMSCaptionBoxString());
            }
        }

        private Excel.Worksheet activeSheet
        {
            get { return workbook.ActiveSheet as Excel.Worksheet; }
        }

        #region RefreshActiveInterface

        public List<View.View> getViewsFromActiveSheet()
        {
            string sheet = activeSheet == null ? null : activeSheet.Name;
            return getViewsFromBook().Where(v => v.sheet == sheet).ToList();
        }

        public List<View.View> getViewsFromBook()
        {
            return new List<View.View>(book.views ?? new View.View[0]);
        }

        public bool viewIsOnHiddenSheet(string viewName)
        {
            View.View v = book.getView(viewName);
            if (v == null)
            {
                return false;
            }
            foreach (Excel.Worksheet ws in workbook.Worksheets)
            {
                if (ws.Name == v.sheet)
                {
                    return ws.Visible != Excel.XlSheetVisibility.xlSheetVisible;
                }
            }
            return false;
        }

        public bool refreshActiveSheetOnly()
        {
            return book.refreshActiveSheetOnly;
        }

        public void refresh(bool recalculate = true)
        {
            book.elementRefresh();
        }

        #endregion

        #region ViewEventInterface

        /// <summary>A new table gets its controller: the Excel name it is kept under, its renderer and its cell hooks.</summary>
        public void onCreate(View.View view)
        {
            Table t = view as Table;
            if (t != null && t.tableController == null)
            {
                new TableController(this, t);
            }
        }

        /// <summary>A removed table's cells are cleared and its Excel name deleted.</summary>
        public void onDestroy(View.View view)
        {
            TableController tc = (view as Table)?.tableController as TableController;
            if (tc != null)
            {
                tc.remove();
            }
        }

        #endregion

        #region LocaleInterface

        public string getArgumentSeparatorInvariant()
        {
            return CultureInfo.InvariantCulture.TextInfo.ListSeparator;
        }

        public string getArgumentSeparatorUserLocale()
        {
            return CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }

        public void getLocaleComponents(out string twoLetterISOLanguageName, out string twoLetterISORegionName)
        {
            twoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // The invariant culture (a host without a locale) names no region.
            twoLetterISORegionName = CultureInfo.CurrentCulture.Equals(CultureInfo.InvariantCulture) ? "" : new RegionInfo(CultureInfo.CurrentCulture.LCID).TwoLetterISORegionName;
        }

        #endregion

        #region CommentControlInterface

        public bool wantContributingComments()
        {
            return false;
        }

        /// <summary>After an expand or collapse the table's rows moved: it is drawn again.</summary>
        public void tableExpandCollapse(ViewCoordinate vcoord, Table table)
        {
            ((TableController)table.tableController).render();
        }

        #endregion
    }
}
