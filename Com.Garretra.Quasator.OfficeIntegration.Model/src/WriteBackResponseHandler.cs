/*
 * Gathers the results of a write-back and reports the failures to the user. Callers feed each
 * result into processPostprocessingResult, which groups failed WriteBackData by return code, and
 * may record failed cell crossings with addFailureCrossing. handleStoredFailures then shows one
 * dialog per failure code. When crossings were recorded, that dialog offers a second button, and
 * getSelectedFailedCrossing hands back the first recorded crossing only if the user pressed it.
 * The virtual members hold default behaviour that subclasses can override.
 */
using System;
using System.Text;
using GARRETRA.FM.Common;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class WriteBackResponseHandler
    {
        private bool _atLeastOneSuccess = false;
        /// <summary>
        /// Maps each non-success return code to the WriteBackData that failed with it, in the order
        /// they were reported.
        /// </summary>
        public Dictionary<CommonUtils.WriteBackReturn, List<WriteBackData>> failureDict;
        /// <summary>
        /// Keys are 0, 1, 2 and so on in insertion order, assigned by addFailureCrossing, so key 0
        /// is always the first crossing recorded.
        /// </summary>
        public SortedDictionary<int, KeyValuePair<string, Crossing>> failureCrossingDict;
        private bool _userPrefersSetCrossing = false;
        public bool atLeastOneSuccess { get { return _atLeastOneSuccess; } }
        /// <summary>
        /// Holds every WriteBackData already counted in a dialog; only the keys matter, and the
        /// bool value is never read.
        /// </summary>
        private Dictionary<WriteBackData, bool> _wbdRcsAlreadyHandledDict = new Dictionary<WriteBackData, bool>();

        public WriteBackResponseHandler()
        {
            failureDict = new Dictionary<CommonUtils.WriteBackReturn, List<WriteBackData>>();
            failureCrossingDict = new SortedDictionary<int, KeyValuePair<string, Crossing>>();
        }
        public virtual void processPreprocessingFailure(Crossing keyedInCrossing,
            CommonUtils.WriteBackReturn wbr)
        {
            Global.DebugMessage(CommonUtils.getWriteBackFailureString(wbr),
                Global.DebugMessageLevel.Error);
            // Every preprocessing failure is logged, but only these two codes also show a message
            // box.
            if (wbr == CommonUtils.WriteBackReturn.FailedNoSourceWriteable ||
                wbr == CommonUtils.WriteBackReturn.FailedAccessDenied)
                AppMessageBox.Show(CommonUtils.getWriteBackFailureString(wbr),
                    CommonUtils.getFMSCaptionBoxString());
        }
        public virtual void processPostprocessingResult(CommonUtils.WriteBackReturn wbr,
            WriteBackData wbd)
        {
            // The code is stored on the item even on success, so later readers of the
            // WriteBackData see its outcome.
            wbd.writeBackReturnCode = wbr;
            if (wbr != CommonUtils.WriteBackReturn.Succeeded)
            {
                List<WriteBackData> wbdList = null;
                if (failureDict.ContainsKey(wbr))
                    wbdList = failureDict[wbr];
                else
                {
                    wbdList = new List<WriteBackData>();
                    failureDict.Add(wbr, wbdList);
                }
                wbdList.Add(wbd);
            }
            else
                _atLeastOneSuccess = true;
        }
        public virtual void handleStoredFailures()
        {
            bool atLeastOneRCTarget = false;
            // Any recorded crossing switches every dialog below to the two-button form.
            if (failureCrossingDict != null && failureCrossingDict.Count > 0)
                atLeastOneRCTarget = true;
            if (failureDict != null && failureDict.Count > 0)
            {
                foreach (CommonUtils.WriteBackReturn wbr in failureDict.Keys)
                {
                    List<WriteBackData> wbdList = failureDict[wbr];
                    if (wbdList.Count > 0) { 
                        string wbdFailureString = CommonUtils.getWriteBackFailureString(wbr);
                        int numNewFailures = 0;
                        /// Hack alert: we don't want to repeat repetitious dialog boxes
                        /// for the same wbd for uni-directional cubes, so we are maintaining
                        /// a list of failed wbd's so that we don't repeat redundant dialog
                        /// boxes in the uni-directional case since we need to display these
                        /// dialog boxes for the multi-directional case.
                        foreach (WriteBackData wbd in wbdList)
                        {
                            Global.DebugMessage(wbdFailureString, Global.DebugMessageLevel.Error);
                            if (!this._wbdRcsAlreadyHandledDict.ContainsKey(wbd))
                            {
                                this._wbdRcsAlreadyHandledDict.Add(wbd, false);
                                numNewFailures++;
                            } 
                        }
                        // Only entries not seen in an earlier call are counted. For example, three
                        // entries of which one was already handled gives numNewFailures 2, so the
                        // "more than one" text is appended. The dialog itself is shown for every
                        // code with a non-empty list.
                        if (numNewFailures > 1)
                        {
                            wbdFailureString += "\n" + CommonUtils.getMoreThanOneFailureString(numNewFailures);
                        }
                        if (!atLeastOneRCTarget)
                            AppMessageBox.Show(wbdFailureString, CommonUtils.getFMSCaptionBoxString());
                        else
                        {
                            // Once the user picks the crossing button for any code, the flag stays
                            // set for the rest of this handler's life.
                            if (WriteBackResponseHandler.displayTwoButtonMessage(wbdFailureString))
                                _userPrefersSetCrossing = true;
                        }
                    }
                }
            }
        }

        public static bool displayTwoButtonMessage(string errorMessageToDisplay)
        {
            // Button labels come from the Translate resources of this assembly, so they follow the
            // UI culture.
            System.Resources.ResourceManager myManager = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate",
    System.Reflection.Assembly.GetExecutingAssembly());
            List<string> buttonsToDisplay = new List<string>();
            string searchString = myManager.GetString("MessageBoxOkButton");
            buttonsToDisplay.Add(searchString);
            string propogateString = myManager.GetString("MessageBoxCrossingButton");
            buttonsToDisplay.Add(propogateString);
            // The message box is given no caption. It returns the index of the chosen label in
            // buttonsToDisplay.
            int chosenButtonIndex = AppMessageBox.Show(errorMessageToDisplay, null,
                                        buttonsToDisplay);
            // Index 1 is the crossing button added second; any other result, including OK, gives
            // false.
            return chosenButtonIndex == 1;
        }
        public bool lockedFormFailurePresent()
        {
            if (failureDict != null && failureDict.Count > 0)
            {
                foreach (CommonUtils.WriteBackReturn wbr in failureDict.Keys)
                {
                    if (wbr == CommonUtils.WriteBackReturn.FailedFormLocked)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// By default the formset ID doubles as the object ID and the type name is the fixed
        /// constant; subclasses can map them differently.
        /// </summary>
        public virtual void getFMObjectInfo(int formsetID, out int fmObjectId,
            out string objectTypeName)
        {
            fmObjectId = formsetID;
            objectTypeName = Constants.FM_OBJECTTYPENAME;
        }
        public virtual bool sameValueOkForWriteBack()
        {
            return false;
        }
        public virtual bool refreshDuringWriteBack()
        {
            return true;
        }
        public void addFailureCrossing(Cube cube, string tableId, int[] dimensionIds,
            int[] memberIds)
        {
            int count = 0;
            if (failureCrossingDict != null)
                count = failureCrossingDict.Count;
            // If no tuples come back for these dimension and member IDs, nothing is recorded and
            // the next key stays unused.
            TupleHM[] th = cube.getTuples(dimensionIds, memberIds);
            if (th == null)
                return;
            Crossing cr = new Crossing(th, cube);
            if (cr == null)
                return;
            KeyValuePair<string, Crossing> failureData =
                new KeyValuePair<string, Crossing>(tableId, cr);
            // The current count is used as the key. With two entries already stored, this one gets
            // key 2, which keeps the keys contiguous from zero.
            failureCrossingDict.Add(count, failureData);
        }
        public void getSelectedFailedCrossing(out string tableid, out Crossing crossing)
        {
            tableid = null;
            crossing = null;
            // Gives a crossing only after handleStoredFailures has run and the user chose the
            // crossing button; otherwise both outputs stay null.
            if (!this._userPrefersSetCrossing)
                return;
            if (failureCrossingDict == null || failureCrossingDict.Count <= 0)
                return;
            tableid = failureCrossingDict[0].Key;
            crossing = failureCrossingDict[0].Value;
        }
    }
}
