/*
 * Shared static helpers for the Office integration model. A lazily created singleton holds one
 * ResourceManager over the Translate resources, and every localized text here is read through it:
 * boolean names, write-back and allocation failure messages, lock messages and captions.
 * Allocation return strings are first mapped to WriteBackReturn codes, and
 * getWriteBackFailureString then supplies the message for a code. A compact text encoding turns
 * int, bool and generic arrays into comma-separated tokens with a size header, an optional table
 * of repeated values and run markers, and the uncompress methods parse that same format back;
 * getAxisDescriptor uses it to pack member ids per dimension. The rest covers bit masks, ASCII
 * string checks, splitting 2D arrays into equal-value rectangles, and conversions between flat,
 * row-major, column-major and per-dimension indices.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Resources;
using System.ComponentModel;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Every public member is static. The one instance field, the ResourceManager, is reached only
    /// through Instance, so any method that reads a localized string creates the singleton on first
    /// use.
    /// </summary>
    public class CommonUtils {
        /// <summary>
        /// Kind of each row in the slicer section of a CDA table.
        /// </summary>
        public enum CDARowType
        {
            Other = 0,
            Slicer,
            SlicerMember
        }

        /// <summary>
        /// Outcome codes for write-back and allocation calls. The values are implicit, so
        /// WriteBackInProgress is 0 and Succeeded is 1. Inserting or reordering a member changes
        /// the number of every member after it.
        /// </summary>
        public enum WriteBackReturn
        {
            WriteBackInProgress = 0,
            Succeeded,
            FailedReadOnly,
            FailedProtected,
            FailedFloatProtected,
            FailedSupplemented,
            FailedNewValueInvalid,
            FailedOldValueNANInvalid,
            FailedZeroNoReplace,
            FailedNewValueNANInvalid,
            FailedPoolNAN,
            FailedAllocFailureHandled,
            FailedCantUpdateForm,
            FailedNoValueChange,
            FailedBadParams,
            FailedNoXrate,
            FailedNoValue,
            FailedUnknown,
            FailedAllocUnknown,
            FailedOPMode,
            FailedNoSourceWriteable,
            FailedInsuffFund,
            FailedFormLocked,
            FailedRollUpNoWritable,
            FailedReconcileRollUpNoWritable,
            FailedWeightsZero,
            FailedReconcileWeightsZero,
            FailedSumWeightsZero,
            FailedReconcileSumWeightsZero,
            FailedWeightsTimePeriod,
            FailedFunctionalCurrency,
            FailedQuerySizeExceeded,
            FailedODCSProtectedCrossing,
            FailedInvalidSpreadPattern,
            FailedInvalidPredefPattern,
            FailedNonFlowAccount,
            FailedInvalidFrequency,
            FailedNoSwissLogSupport,
            FailedAccessDenied,
            FailedInvalidProductState,
            FailedVCNotWritable,
            AllocateReconcileFailedNoValue
        };

        ///////////////////////////////////////////////////////////////////////
        // Singleton Interface.
        ///////////////////////////////////////////////////////////////////////
        private static CommonUtils _instance = null;
        /// <summary>
        /// The first read runs the private constructor, which builds the ResourceManager. Later
        /// reads return the same object, so all lookups share one resource set.
        /// </summary>
        public static CommonUtils Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new CommonUtils();
                }
                return _instance;
            }
        }

        private ResourceManager _rmT;

        /// <summary>
        /// Removes every carriage return and line feed wherever it appears, not only at the ends.
        /// For example, "a\r\nb\n" becomes "ab". Each marker is replaced in turn over the whole
        /// string.
        /// </summary>
        public static string removeCRLF(string input)
        {
            string[] crLfs = new string[] { "\r", "\n" };
            string result = input;
            foreach (string crlf in crLfs)
                result = result.Replace(crlf, string.Empty);
            return result;
        }
        ///////////////////////////////////////////////////////////////////////
        // Boolean Related functions.
        ///////////////////////////////////////////////////////////////////////
        private static string _strTrue = null;
        /// <summary>
        /// The localized word for true, cached in a static field on first read, so the value first
        /// read is kept from then on. Reading it forces the singleton into existence because the
        /// lookup goes through Instance.
        /// </summary>
        public static string strTrue
        {
            get
            {
                if (_strTrue == null)
                {
                    _strTrue = Instance._rmT.GetString("TrueBooleanLocalizedValue");
                    // ResourceManager.GetString returns null for a missing key, and then the
                    // invariant bool.TrueString ("True") is used. Because the cache is tested for
                    // null, a missing key is looked up only once.
                    if (_strTrue == null)
                    {
                        _strTrue = bool.TrueString;
                    }
                }
                return _strTrue;
            }
        }

        private static string _strFalse = null;
        /// <summary>
        /// Mirrors strTrue for the false value: the localized text is cached once, with
        /// bool.FalseString as the fallback when the resource key is absent.
        /// </summary>
        public static string strFalse
        {
            get
            {
                if (_strFalse == null)
                {
                    _strFalse = Instance._rmT.GetString("FalseBooleanLocalizedValue");
                    if (_strFalse == null)
                    {
                        _strFalse = bool.FalseString;
                    }
                }
                return _strFalse;
            }
        }
        
        ///////////////////////////////////////////////////////////////////////
        // Misc List Functions Related functions.
        ///////////////////////////////////////////////////////////////////////
        public static void outputList<T>(List<T> list)
        {
            // The text starts with three spaces, and each element's ToString output is followed by
            // one space. For example, [1, 2] logs "   1 2 ". An empty list logs just the three
            // spaces at Info level.
            string outputString = "   ";
            foreach (T obj in list)
                outputString += obj + " ";

            Global.DebugMessage(outputString, Global.DebugMessageLevel.Info);
        }

        ///////////////////////////////////////////////////////////////////////
        // Write Back Rc related functions.
        ///////////////////////////////////////////////////////////////////////
        private CommonUtils()
        {
            // The resource base name must match the embedded Translate resources in this assembly.
            // GetType().Assembly resolves to the assembly that declares CommonUtils.
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
        }

        /// <summary>
        /// The resource text is used as a composite format string, and count fills its placeholder.
        /// GetString looks the key up for the current UI culture.
        /// </summary>
        public static string getMoreThanOneFailureString(int count)
        {
            string res = Instance._rmT.GetString( "MoreThanOneWriteBackFailure" );
            return String.Format(res, count);
        }

        public static string getFMSCaptionBoxString()
        {
            // String.Format with no arguments only processes brace escapes in the resource text.
            // No values are substituted.
            return String.Format(Instance._rmT.GetString("FMSMessageBoxCaptionProduct"));
        }

        // convert allocation return strings to WriteBackReturn
        public static WriteBackReturn getAllocationReturnCode(string rcStr, out string errStr)
        {
            // errStr starts empty and is set only by branches that have a localized message. Some
            // failure codes return with it still empty, and the caller can then get text from
            // getWriteBackFailureString.
            errStr = "";
            WriteBackReturn failure = WriteBackReturn.Succeeded;

            // Each test is a case-insensitive prefix match, because both sides are upper-cased.
            // The first matching branch wins, so if one constant is a prefix of another, the
            // earlier branch takes it. Text after the prefix, such as details, does not affect the
            // result.
            if(rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_ODCS.ToUpper()))
            {
                errStr = Instance._rmT.GetString("FMSAllocODCS");
                failure = WriteBackReturn.FailedAllocUnknown;
            }
            else if(rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_XRATE.ToUpper()))
            {
                errStr = Instance._rmT.GetString("FMSAllocXrateNaN");
                failure = WriteBackReturn.FailedNoXrate;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_INVALID_VALUE.ToUpper()))
            {
                errStr = Instance._rmT.GetString("FMSAllocInvalidValue");
                failure = WriteBackReturn.FailedAllocUnknown;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_VALUE_NAN.ToUpper()))
            {
                errStr = Instance._rmT.GetString("FMSAllocateReconcileFailedNoValue");
                failure = WriteBackReturn.AllocateReconcileFailedNoValue ;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_UNKNOWN.ToUpper()))
            {
                errStr = Instance._rmT.GetString("FMSAllocUnknown");
                failure = WriteBackReturn.FailedAllocUnknown;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_INVALID_TOKEN.ToUpper()))
            {
                // An invalid-token allocation error is reported as a locked form, with the same
                // message key that getWriteBackFailureString uses for FailedFormLocked.
                errStr = Instance._rmT.GetString("WBRFormLocked");
                failure = WriteBackReturn.FailedFormLocked;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_NO_ALLOCATABLE_ADDITIVE_CELLS.ToUpper()))
            {
                // From this branch down to the OK case, only the code is set and errStr stays
                // empty. Message text for these codes comes from getWriteBackFailureString.
                failure = WriteBackReturn.FailedRollUpNoWritable;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_WEIGHTS_ALL_ZERO.ToUpper()))
            {
                failure = WriteBackReturn.FailedWeightsZero;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_TOTAL_WEIGHT_ZERO.ToUpper()))
            {
                failure = WriteBackReturn.FailedSumWeightsZero;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_INVALID_WEIGHT_TIME.ToUpper()))
            {
                failure = WriteBackReturn.FailedWeightsTimePeriod;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_FUNC_CURRENCY.ToUpper()))
            {
                failure = WriteBackReturn.FailedFunctionalCurrency;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_INVALID_SPREAD_PATTERN.ToUpper()))
            {
                failure = WriteBackReturn.FailedInvalidSpreadPattern;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_INVALID_PREDEFINED_PATTERN.ToUpper()))
            {
                failure = WriteBackReturn.FailedInvalidPredefPattern;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_NONFLOW_ACCOUNT.ToUpper()))
            {
                failure = WriteBackReturn.FailedNonFlowAccount;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_INVALID_FREQUENCY.ToUpper()))
            {
                failure = WriteBackReturn.FailedInvalidFrequency;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_ERROR_SWISSLOG_NOT_SUPPORTED.ToUpper()))
            {
                failure = WriteBackReturn.FailedNoSwissLogSupport;
            }
            else if (rcStr.ToUpper().StartsWith(Constants.ALLOCATE_OK_VALUE.ToUpper()))
            {
                // The OK prefix is checked after every error prefix. It returns Succeeded with an
                // empty errStr, matching the initial values.
                failure = WriteBackReturn.Succeeded;
            }
            else
            {
                // Anything that matches no known prefix is treated as an unknown allocation
                // failure, with its message.
                errStr = Instance._rmT.GetString("FMSAllocUnknown");
                failure = WriteBackReturn.FailedAllocUnknown;
            }
            return failure;
        }

        /// <summary>
        /// Maps a code to its localized message by a fixed resource key per case. GetString returns
        /// null when a key is missing from the resources. Codes without a case, such as
        /// WriteBackInProgress, FailedAllocFailureHandled and FailedCantUpdateForm, fall to default
        /// and return the empty string.
        /// </summary>
        public static string getWriteBackFailureString(WriteBackReturn wbr)
        {
            string errStr = "";
            switch (wbr)
            {
                case WriteBackReturn.FailedBadParams:
                    errStr = Instance._rmT.GetString("FMSFailedBadParms");
                    break;
                case WriteBackReturn.FailedNoValue:
                    errStr = Instance._rmT.GetString("FMSWriteBackFailedNoValue");
                    break;
                case WriteBackReturn.FailedNoValueChange:
                    errStr = Instance._rmT.GetString("FMSFailedSameValue");
                    break;
                case WriteBackReturn.FailedNoXrate:
                    errStr = Instance._rmT.GetString("FMSWriteBackFailedNoXRate");
                    break;
                case WriteBackReturn.FailedReadOnly:
                    errStr = Instance._rmT.GetString("FMSFailedReadOnly");
                    break;
                case WriteBackReturn.FailedInsuffFund:
                    errStr = Instance._rmT.GetString("FMSFailedInsuffFunds");
                    break;
                case WriteBackReturn.FailedUnknown:
                    errStr = Instance._rmT.GetString("FMSWriteBackFailedUnknown");
                    break;
                case WriteBackReturn.FailedOPMode:
                    errStr = Instance._rmT.GetString("FMSWriteErrorOPMode");
                    break;
                case WriteBackReturn.FailedNoSourceWriteable:
                    errStr = Instance._rmT.GetString("FMSWriteBackNoSourceWrite");
                    break;
                // Both protection codes share one message key, so the user sees the same text for
                // either.
                case WriteBackReturn.FailedProtected:
                case WriteBackReturn.FailedFloatProtected:
                    errStr = Instance._rmT.GetString("WBRCellProtected");
                    break;
                case WriteBackReturn.FailedSupplemented:
                    errStr = Instance._rmT.GetString("WBRCellSupplemented");
                    break;
                case WriteBackReturn.FailedZeroNoReplace:
                    errStr = Instance._rmT.GetString("WBRZeroNoReplace");
                    break;
                case WriteBackReturn.FailedNewValueInvalid:
                    errStr = Instance._rmT.GetString("WBRNewValueInvalid");
                    break;
                case WriteBackReturn.FailedOldValueNANInvalid:
                    errStr = Instance._rmT.GetString("WBROldValueNANInvalid");
                    break;
                case WriteBackReturn.FailedNewValueNANInvalid:
                    errStr = Instance._rmT.GetString("WBRNewValueNAN");
                    break;
                case WriteBackReturn.FailedPoolNAN:
                    errStr = Instance._rmT.GetString("WBRPoolNAN");
                    break;
                case WriteBackReturn.FailedFormLocked:
                    errStr = Instance._rmT.GetString("WBRFormLocked");
                    break;
                case WriteBackReturn.FailedAllocUnknown:
                    errStr = Instance._rmT.GetString("FMSAllocUnknown");
                    break;
                case WriteBackReturn.FailedRollUpNoWritable:
                    errStr = Instance._rmT.GetString("FMSWriteBackRollUpNoWritable");
                    break;
                case WriteBackReturn.FailedReconcileRollUpNoWritable:
                    errStr = Instance._rmT.GetString("FMSWriteBackReconcileRollUpNoWritable");
                    break;
                case WriteBackReturn.FailedWeightsZero:
                    errStr = Instance._rmT.GetString("FMSWriteBackWeightsZero");
                    break;
                case WriteBackReturn.FailedReconcileWeightsZero:
                    errStr = Instance._rmT.GetString("FMSWriteBackReconcileWeightsZero");
                    break;
                case WriteBackReturn.FailedSumWeightsZero:
                    errStr = Instance._rmT.GetString("FMSWriteBackSumWeightsZero");
                    break;
                case WriteBackReturn.FailedReconcileSumWeightsZero:
                    errStr = Instance._rmT.GetString("FMSWriteBackReconcileSumWeightsZero");
                    break;
                case WriteBackReturn.FailedWeightsTimePeriod:
                    errStr = Instance._rmT.GetString("FMSWriteBackWeightsTimePeriod");
                    break;
                case WriteBackReturn.FailedFunctionalCurrency:
                    errStr = Instance._rmT.GetString("FMSWriteBackFuncCurrency");
                    break;
                case WriteBackReturn.FailedQuerySizeExceeded:
                    errStr = Instance._rmT.GetString("FMSWriteBackQuerySizeExceeded");
                    break;
                // This code shares its message key with FailedRollUpNoWritable.
                case WriteBackReturn.FailedODCSProtectedCrossing:
                    errStr = Instance._rmT.GetString("FMSWriteBackRollUpNoWritable");
                    break;
                case WriteBackReturn.FailedInvalidSpreadPattern:
                    errStr = Instance._rmT.GetString("FMSWriteBackInvalidSpreadPattern");
                    break;
                case WriteBackReturn.FailedInvalidPredefPattern:
                    errStr = Instance._rmT.GetString("FMSWriteBackInvalidPredefPattern");
                    break;
                case WriteBackReturn.FailedNonFlowAccount:
                    errStr = Instance._rmT.GetString("FMSWriteBackNonFlowAccount");
                    break;
                case WriteBackReturn.FailedInvalidFrequency:
                    errStr = Instance._rmT.GetString("FMSWriteBackInvalidFrequency");
                    break;
                case WriteBackReturn.FailedNoSwissLogSupport:
                    errStr = Instance._rmT.GetString("FMSWriteBackNoSwissLog");
                    break;
                case WriteBackReturn.FailedAccessDenied:
                    errStr = Instance._rmT.GetString("FMSAccessDenied");
                    break;
                case WriteBackReturn.FailedInvalidProductState:
                    errStr = Instance._rmT.GetString("FMSInvalidProductState");
                    break;
                case WriteBackReturn.FailedVCNotWritable:
                    errStr = Instance._rmT.GetString("FMSVCNotWritable");
                    break;
                case WriteBackReturn.AllocateReconcileFailedNoValue:
                    errStr = Instance._rmT.GetString("FMSAllocateReconcileFailedNoValue");
                    break;
                // Success has no message. It returns the empty string, the same as any unlisted
                // code.
                case WriteBackReturn.Succeeded:
                    break;
                default:
                    break;
            }
            return errStr;
        }

        ///////////////////////////////////////////////////////////////////////
        // Integer Mask Related functions.
        ///////////////////////////////////////////////////////////////////////
        public static bool anyOn(int mask, int flag)
        {
            // True when mask and flag share at least one bit. For mask 0b0101 and flag 0b0110 this
            // is true, because of bit 0b0100. A flag of 0 always gives false.
            return (mask & flag) != 0;
        }

        /// <summary>
        /// Requires every bit of flag, not just one, unlike anyOn. getLockedErrorMessage tests lock
        /// codes through this.
        /// </summary>
        public static bool optionSet(int mask, int flag)
        {
            return isSet(mask, flag);
        }
        /// <summary>
        /// True only if all bits of bitToCheck are on. For 0b0101 and 0b0110 it is false, because
        /// 0b0010 is off. A bitToCheck of 0 is always true.
        /// </summary>
        public static bool isSet(int encodedvalue, int bitToCheck)
        {
            return (encodedvalue & bitToCheck) == bitToCheck;
        }

        /// <summary>
        /// Pure function: it returns the combined value and leaves the argument unchanged. The
        /// caller must store the result.
        /// </summary>
        public static int setBit(int encodedvalue, int bitToSet)
        {
            return encodedvalue | bitToSet;
        }

        /// <summary>
        /// Clears exactly the bits in bitToUnset and keeps all others. For example, 0b0111 with
        /// 0b0010 gives 0b0101.
        /// </summary>
        public static int unsetBit(int encodedvalue, int bitToUnset)
        {
            return encodedvalue & ~bitToUnset;
        }

        ///////////////////////////////////////////////////////////////////////
        // String Validation Functions.
        ///////////////////////////////////////////////////////////////////////
        public static bool isAlpha(string s)
        {
            // check for null or empty string
            if (s == null || s.Length <= 0 || s.CompareTo("") == 0)
                return false;

            // if there is atleast one character in string then this should be the only condition
            for (int i = 0; i < s.Length; i++)
            {
                // Only ASCII A-Z and a-z pass. Accented letters, digits, spaces and punctuation
                // make the whole string fail, and null or empty input is rejected before the loop.
                char ch = s[i];
                if (ch < 'a' || ch > 'z')                   // if character is not between a-z
                    if (ch < 'A' || ch > 'Z')               // if character is not between A-Z 
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Same ASCII-only rule as isAlpha, with 0-9 also allowed. A single non-ASCII letter fails
        /// the whole string.
        /// </summary>
        public static bool isAlphaNumeric(string s)
        {
            // check for null or empty string
            if (s == null || s.Length <= 0 || s.CompareTo("") == 0)
                return false;

            // if there is atleast one character in string then this should be the only condition
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch < 'a' || ch > 'z')                   // if character is not between a-z
                    if (ch < 'A' || ch > 'Z')               // if character is not between A-Z 
                        if (ch < '0' || ch > '9')              // if character is not between 0-9
                            return false;
            }

            return true;
        }

        /// <summary>
        /// Compares modes by their integer value, so only BudgetMode.Create selects the template
        /// id.
        /// </summary>
        public static int getAppType(Constants.BudgetMode budgetMode)
        {
            int appType = -1;

            appType = Constants.FMS_APPTYPE_ID;
            // Only Create (template maintenance) selects the template id, and every other mode gets the
            // regular one.
            if ((int)budgetMode == (int)Constants.BudgetMode.Create)
                appType = Constants.FMS_TEMPLATE_APPTYPE_ID;

            return appType;
        }

        /// <summary>
        /// String counterpart of getAppType with the same rule: Create gets the template string,
        /// and every other mode gets the regular one.
        /// </summary>
        public static string getAppTypeString(Constants.BudgetMode budgetMode)
        {
            string appType = null;

            appType = Constants.FMS_APPTYPE_STR;
            if ((int)budgetMode == (int)Constants.BudgetMode.Create)
                appType = Constants.FMS_TEMPLATE_APPTYPE_STR;

            return appType;
        }

        ///////////////////////////////////////////////////////////////////////
        // AxisDescriptor Functions to support OptimizedCalls
        ///////////////////////////////////////////////////////////////////////
        public static FMExcelService.AxisDescriptor getAxisDescriptor(List<Crossing> crossings, Cube cube)
        {
            // A null or empty crossing list returns null rather than an empty descriptor. Every
            // other failure below also returns null, so callers must check for null.
            if (crossings == null || crossings.Count <= 0)
                return null;

            string[] cubeFqmns;
            // The first crossing fixes the tuple count. Every later crossing must match it, and
            // each tuple position becomes one axis dimension.
            TupleHM[] tuples = crossings[0].getTuples(cube, true, out cubeFqmns);
            if (tuples == null || tuples.Length == 0)
                return null;

            int count = tuples.Length;
            FMExcelService.AxisDescriptor axisDescriptor = new FMExcelService.AxisDescriptor();
            axisDescriptor.compressedMemberIds = new string[count];
            axisDescriptor.dimTypeIds = new int[count];

            // One member-id list per tuple position. Each list is created lazily the first time
            // its position is seen, and its dimension type is recorded at the same time.
            List<int>[] mIDsByDim = new List<int>[count];

            foreach (Crossing crossing in crossings)
            {
                tuples = crossing.getTuples(cube);
                if (tuples == null || tuples.Length == 0)
                    return null;

                // Crossings with a different tuple count cannot share an axis, so the whole
                // descriptor is abandoned.
                if (tuples.Length != count)
                    return null;
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (mIDsByDim[i] == null)
                        {
                            mIDsByDim[i] = new List<int>(crossings.Count);
                            axisDescriptor.dimTypeIds[i] = tuples[i].hierarchy.dimensionTypeId;
                        }
                        else
                        {
                            // A position whose dimension type differs from the one recorded for
                            // the first crossing also makes the crossings incompatible.
                            if (tuples[i].hierarchy.dimensionTypeId != axisDescriptor.dimTypeIds[i])
                                return null;
                        }

                        // Ids are appended in crossing order, so entry k of every list belongs to
                        // crossing k.
                        mIDsByDim[i].Add(tuples[i].member.Id);
                    }
                }
            }

            // Each dimension's ids are packed with run increment 1, so ascending consecutive ids
            // collapse into runs. For example, ids 10, 11, 12 become "#3x1,10,*2", while 5, 5, 5
            // stay "#3x1,5,5,5".
            for (int i = 0; i < count; i++)
                axisDescriptor.compressedMemberIds[i] = CommonUtils.compressIntArrayToString(mIDsByDim[i].ToArray(), 1, false);

            return axisDescriptor;
        } // getAxisDescriptor

        ///////////////////////////////////////////////////////////////////////
        // Misc Functions
        ///////////////////////////////////////////////////////////////////////
        public static int[] getPopulatedArray(int size, bool random = false, int seed = -1)
        {
            // The result is always a permutation of 0..size-1. Without random it is the identity,
            // and with random it is a shuffled order. A size of 0 gives an empty array.
            int[] popArray = new int[size];

            if (random)
            {
                // Records which slots are already filled, so each value lands in a distinct index.
                Dictionary<int, bool> indexDone = new Dictionary<int, bool>(size);

                System.Random rand;
                
                // Any seed other than -1, including 0, seeds the generator, and the same seed
                // produces the same permutation. -1 means no explicit seed.
                if (seed != -1)
                    rand = new System.Random(seed);
                else
                    rand = new System.Random();

                for (int i = 0; i < size; ++ i)
                {
                    // Value i goes to a random empty slot. Occupied slots are redrawn until a free
                    // one turns up, so the last values may need many draws.
                    int randIndex = rand.Next(size);
                    while (indexDone.ContainsKey(randIndex))
                        randIndex = rand.Next(size);

                    popArray[randIndex] = i;
                    indexDone.Add(randIndex, true);
                }
            }
            else
            {
                // Without random, each slot holds its own index.
                for (int i = 0; i < popArray.Length; ++i)
                    popArray[i] = i;
            }

            return popArray;
        } // getPopulatedArray

        /// <summary>
        /// A single cell position as a row and a column.
        /// </summary>
        public class RenderPoint
        {
            public int row;
            public int column;

            public RenderPoint(int row, int column)
            {
                this.row = row;
                this.column = column;
            }
        } // class RenderPoint

        /// <summary>
        /// A rectangle of cells whose bounds are inclusive on both ends. A single cell has erow
        /// equal to row and ecolumn equal to column.
        /// </summary>
        public class RenderChunk : RenderPoint
        {
            public int erow;
            public int ecolumn;

            public RenderChunk(int row, int column, int erow, int ecolumn)
                : base(row, column)
            {
                this.erow = erow;
                this.ecolumn = ecolumn;
            }

            /// <summary>
            /// Inclusive test on both axes. A point on any edge, including the corners, is
            /// contained.
            /// </summary>
            public bool Contains(RenderPoint point)
            {
                if (point.row < row || point.row > erow)
                    return false;

                if (point.column < column || point.column > ecolumn)
                    return false;

                return true;
            }
        } // class RenderChunk

        /// <summary>
        /// A rectangle tagged with the single value shared by all of its cells, as produced by
        /// chunk2DArrayByValue.
        /// </summary>
        public class RenderChunkValue<T> : RenderChunk where T : IComparable<T>
        {
            public T tvalue;

            public RenderChunkValue(int row, int column, int erow, int ecolumn, T tvalue)
                : base(row, column, erow, ecolumn)
            {
                this.tvalue = tvalue;
            }
        } // class RenderChunkValue

        public static Dictionary<T, List<RenderChunkValue<T>>> chunk2DArrayByValue<T>(T[,] array,
            out T keyMostChunks) where T : IComparable<T>
        {
            int totalNonEmpty;
            // Treats no value as empty, so every cell is counted and every rectangle is returned.
            // The non-empty total is discarded.
            return chunk2DArrayByValue(array, false, default(T), out keyMostChunks, out totalNonEmpty);
        } // chunk2DArrayByValue

        /// <summary>
        /// Covers the array with rectangles of equal values, grouped by value. Growth starts at
        /// cell (0,0), and each finished rectangle queues new starts below and to its right.
        /// keyMostChunks is the value owning the most rectangles. When hasEmptyValue is set, cells
        /// equal to emptyValue are still covered but are left out of the result and of
        /// totalNonEmpty.
        /// </summary>
        public static Dictionary<T, List<RenderChunkValue<T>>> chunk2DArrayByValue<T>(T[,] array,
            bool hasEmptyValue, T emptyValue,
            out T keyMostChunks, out int totalNonEmpty) where T : IComparable<T>
        {
            Dictionary<T, List<RenderChunkValue<T>>> byValue = new Dictionary<T, List<RenderChunkValue<T>>>();
            totalNonEmpty = 0;

            int rows = array.GetLength(0);
            int columns = array.GetLength(1);
            // Marks cells already claimed by a rectangle. Growth stops at claimed cells, so
            // rectangles never overlap.
            bool[,] done = new bool[rows, columns];

            Queue<RenderPoint> renderQueue = new Queue<RenderPoint>();
            // Start points are handled in FIFO order. The same cell can be queued more than once,
            // and later copies are skipped by the done check.
            renderQueue.Enqueue(new RenderPoint(0, 0));

            RenderPoint start;
            while (renderQueue.Count > 0)
            {
                start = renderQueue.Dequeue();

                int row = start.row, column = start.column;
                int erow = row, ecolumn = column;

                int endRowExpand = -1;
                int endColExpand = -1;

                T val = array[row, column];
                // A start that lies inside an earlier rectangle is discarded.
                if (done[row, column])
                    continue;

                // Each pass tries to grow one row down and one column right. Each direction
                // freezes on its own once its next slice fails, and the loop ends when both are
                // frozen.
                while (endRowExpand == -1 || endColExpand == -1)
                {
                    if (endRowExpand == -1)
                    {
                        // search until first occurrence of last row which isn't same value
                        // in column major order
                        if (erow < rows - 1)
                        {
                            for (int i = column; i <= ecolumn; ++i)
                            {
                                // The candidate row is tested across the current column span. One
                                // differing or claimed cell freezes row growth, and endRowExpand
                                // then holds the first row outside the rectangle.
                                if (done[erow + 1, i] || array[erow + 1, i].CompareTo(val) != 0)
                                {
                                    endRowExpand = erow + 1;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            endRowExpand = erow + 1;
                        }
                    }

                    if (endColExpand == -1)
                    {
                        // search until first occurrence of last column which isn't same value
                        // in row major order
                        if (ecolumn < columns - 1)
                        {
                            for (int i = row; i <= erow; ++i)
                            {
                                // The same test for the next column, across the current row span.
                                if (done[i, ecolumn + 1] || array[i, ecolumn + 1].CompareTo(val) != 0)
                                {
                                    endColExpand = ecolumn + 1;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            endColExpand = ecolumn + 1;
                        }
                    }

                    // When both directions would grow, the new corner cell (erow+1, ecolumn+1) was
                    // not covered by either slice check, so it is tested here. Both flags being -1
                    // guarantees that erow+1 and ecolumn+1 are in bounds. A mismatching corner
                    // freezes both directions at once.
                    if (endRowExpand == -1 && endColExpand == -1)
                    {
                        // search diagonally down until first occurrence
                        // which isn't same value or bounded by rows/columns
                        if (done[erow + 1, ecolumn + 1] || array[erow + 1, ecolumn + 1].CompareTo(val) != 0)
                        {
                            endRowExpand = erow + 1;
                            endColExpand = ecolumn + 1;
                        }
                    }

                    // Only the directions still open advance. A 2x3 array a a b / a a b gives
                    // (0,0)-(1,1) for a, then queues (0,2), which grows to (0,2)-(1,2) for b.
                    if (endRowExpand == -1)
                        ++erow;
                    if (endColExpand == -1)
                        ++ecolumn;
                }

                // Queues the cell under the rectangle's left edge, unless the rectangle reached
                // the last row.
                if (endRowExpand < rows)
                {
                    // queue up starting point below (in next row)
                    renderQueue.Enqueue(new RenderPoint(endRowExpand, column));
                }

                // Queues the cell right of the rectangle's top edge, unless it reached the last
                // column.
                if (endColExpand < columns)
                {
                    // queue up starting point to the right (in next column)
                    renderQueue.Enqueue(new RenderPoint(row, endColExpand));
                }

                // Empty-valued rectangles are left out of the result but are still marked done
                // below, so they block overlap like any other rectangle.
                if (hasEmptyValue == false || val.CompareTo(emptyValue) != 0)
                {
                    RenderChunkValue<T> renderChunk = new RenderChunkValue<T>(row, column, erow, ecolumn, val);
                    List<RenderChunkValue<T>> renderChunks;
                    if (!byValue.TryGetValue(val, out renderChunks))
                    {
                        renderChunks = new List<RenderChunkValue<T>>();
                        byValue.Add(val, renderChunks);
                    }
                    renderChunks.Add(renderChunk);
                }

                for (int i = row; i <= erow; ++i)
                {
                    for (int j = column; j <= ecolumn; ++j)
                    {
                        done[i, j] = true;

                        // Counts cells, not rectangles. A 2x2 rectangle adds 4 to totalNonEmpty.
                        if (hasEmptyValue == false || val.CompareTo(emptyValue) != 0)
                            ++totalNonEmpty;
                    }
                }
            }

            // If no rectangles were kept, for example when every cell equals emptyValue,
            // keyMostChunks stays default(T). On a tie, the key met first during enumeration wins,
            // because only a strictly larger count replaces it.
            keyMostChunks = default(T);
            int largestChunk = 0;
            foreach (T valChunks in byValue.Keys)
            {
                int count = byValue[valChunks].Count;
                if (count > largestChunk)
                {
                    largestChunk = count;
                    keyMostChunks = valChunks;
                }
            }

            return byValue;
        } // chunk2DArrayByValue

        // encoding chars
        private static Char COMPRESS_SIZE = '#';
        private static Char COMPRESS_RUN_INCREMENT = 'x';
        private static Char COMPRESS_RUN = '*';
        private static Char ARRAY_SIZE = '[';
        private static Char ARRAY_INDEX = '@';
        private static Char COMPRESS_SEPARATOR = ',';

        // array to string functions
        public static string compressIntArrayToString(int[] nums, int defaultRunIncrement, bool array = false)
        {
            // Null and empty arrays encode as the empty string, which the decoders turn back into
            // an empty array.
            if (nums == null || nums.Length == 0)
                return "";

            int numsLength = nums.Length;

            IFormatProvider nf = NumberFormatInfo.InvariantInfo;
            // The estimate only sizes the StringBuilder's initial capacity. It is built in the
            // same order as the output, starting with the length of the "#n[xd]" header.
            int estimate = 1 + Convert.ToString(numsLength, nf).Length
                + (defaultRunIncrement != 0 ? (1 + Convert.ToString(defaultRunIncrement, nf).Length) : 0);

            // arraySet and arrayMap can change, initial values
            Dictionary<int, int> arrayMap = new Dictionary<int, int>();
            int[] arraySet = new int[0];
            int last;
            // In table mode, a first pass counts how often each value would be written as a
            // literal, that is, not absorbed into a run. Values written more than once get a table
            // index.
            if (array)
            {
                // get all values with more than one occurrence
                Dictionary<int, int> arrayMapping = new Dictionary<int, int>();
                // The first element is always a literal, so its count starts at 1.
                last = nums[0];
                arrayMapping[last] = 1;
                int runCount = 0;
                int runIncrement = defaultRunIncrement;

                for (int i = 1; i < numsLength; i++)
                {
                    int num = nums[i];
                    // This pass uses the same run test as the output pass, so the counts match the
                    // literals actually written.
                    if ((num - last) == runIncrement)
                    {
                        ++runCount;
                    }
                    else
                    {
                        if (runCount > 0)
                            runCount = 0;

                        int count = 0;
                        if (arrayMapping.ContainsKey(num))
                            count = arrayMapping[num];

                        ++count;
                        arrayMapping[num] = count;
                    }

                    last = num;
                }

                int arrayIndex = 0;
                // Indices are handed out in key enumeration order. The table below is filled from
                // those same indices, so index and value always agree.
                foreach (int num in arrayMapping.Keys)
                {
                    if (arrayMapping[num] > 1)
                    {
                        arrayMap[num] = arrayIndex;
                        ++arrayIndex;
                    }
                }

                // also create an array of values with more than
                // one occurrence and save for index->value conversion
                arraySet = new int[arrayIndex];
                // The table is emitted only when some value repeats, so with array set but no
                // repeats the output is the same as without table mode.
                if (arraySet.Length > 0)
                {
                    foreach (int num in arrayMap.Keys)
                    {
                        arraySet[arrayMap[num]] = num;
                    }

                    estimate += 2 + Convert.ToString(arraySet.Length, nf).Length;
                    for (int i = 0; i < arraySet.Length; ++i)
                        estimate += 1 + Convert.ToString(arraySet[i], nf).Length;
                }
            }

            // this is a guestimate, but each int length > 0
            // each ValueRun denotes two chars
            last = nums[0];
            // This second pass repeats the output logic token by token to add up the length of
            // each entry and run.
            if (arrayMap.ContainsKey(last))
                estimate += 2 + Convert.ToString(arrayMap[last], nf).Length;
            else
                estimate += 1 + Convert.ToString(last, nf).Length;

            int runCnt = 0;
            int runIncr = defaultRunIncrement;

            for (int i = 1; i < numsLength; ++i)
            {
                int num = nums[i];
                if ((num - last) == runIncr)
                {
                    ++runCnt;
                }
                else
                {
                    if (runCnt > 0)
                    {
                        estimate += 2 + Convert.ToString(runCnt, nf).Length
                            + (runIncr != defaultRunIncrement ? (1 + Convert.ToString(runIncr, nf).Length) : 0);
                        runCnt = 0;
                    }

                    if (arrayMap.ContainsKey(num))
                        estimate += 2 + Convert.ToString(arrayMap[num], nf).Length;
                    else
                        estimate += 1 + Convert.ToString(num, nf).Length;
                }

                last = num;
            }

            if (runCnt > 0)
                estimate += 2 + Convert.ToString(runCnt, nf).Length
                            + (runIncr != defaultRunIncrement ? (1 + Convert.ToString(runIncr, nf).Length) : 0);

            // create stringbuilder with estimate capacity and get to it
            StringBuilder sb = new StringBuilder(estimate);
            // Header first. With increment 0 the "x" part is omitted, and the decoder then
            // defaults the increment to 0.
            sb.Append(COMPRESS_SIZE + Convert.ToString(numsLength, nf)
                + (defaultRunIncrement != 0 ? (COMPRESS_RUN_INCREMENT + Convert.ToString(defaultRunIncrement, nf)) : ""));
            // Writes ",[k" followed by each table value in index order. The decoder reads exactly
            // k values after this token.
            if (arraySet.Length > 0)
            {
                sb.Append(COMPRESS_SEPARATOR.ToString() + ARRAY_SIZE + Convert.ToString(arraySet.Length, nf));
                for (int i = 0; i < arraySet.Length; ++i)
                    sb.Append(COMPRESS_SEPARATOR + Convert.ToString(arraySet[i], nf));
            }

            // The first element is always written explicitly, because a run needs a previous value
            // to extend. The decoder rejects a run in this position.
            last = nums[0];
            if (arrayMap.ContainsKey(last))
                sb.Append(COMPRESS_SEPARATOR.ToString() + ARRAY_INDEX + Convert.ToString(arrayMap[last], nf));
            else
                sb.Append(COMPRESS_SEPARATOR + Convert.ToString(last, nf));

            runCnt = 0;
            runIncr = defaultRunIncrement;

            // Example with increment 1: [5, 6, 7, 8, 20] becomes "#5x1,5,*3,20". With table mode,
            // [7, 3, 7, 9, 7] becomes "#5x1,[1,7,@0,3,@0,9,@0".
            for (int i = 1; i < numsLength; ++i)
            {
                int num = nums[i];
                if ((num - last) == runIncr)
                {
                    ++runCnt;
                }
                else
                {
                    // A pending run is flushed just before the next literal. Two runs therefore
                    // never sit next to each other, and every run follows a literal.
                    if (runCnt > 0)
                    {
                        sb.Append(COMPRESS_SEPARATOR.ToString() + COMPRESS_RUN + Convert.ToString(runCnt, nf)
                            + (runIncr != defaultRunIncrement ? (COMPRESS_RUN_INCREMENT + Convert.ToString(runIncr, nf)) : ""));
                        runCnt = 0;
                    }

                    if (arrayMap.ContainsKey(num))
                        sb.Append(COMPRESS_SEPARATOR.ToString() + ARRAY_INDEX + Convert.ToString(arrayMap[num], nf));
                    else
                        sb.Append(COMPRESS_SEPARATOR + Convert.ToString(num, nf));
                }

                last = num;
            }

            // A run still open at the end is flushed. For example, [1, 1, 1, 0, 0] with increment
            // 0 ends as "#5,1,*2,0,*1".
            if (runCnt > 0)
                sb.Append(COMPRESS_SEPARATOR.ToString() + COMPRESS_RUN + Convert.ToString(runCnt, nf)
                            + (runIncr != defaultRunIncrement ? (COMPRESS_RUN_INCREMENT + Convert.ToString(runIncr, nf)) : ""));

            return sb.ToString();
        } // compressIntArrayToString

        /// <summary>
        /// Encodes true as 1 and false as 0 with increment 0, so runs of equal flags collapse.
        /// Table mode is off.
        /// </summary>
        public static string compressBoolArrayToString(bool[] bools)
        {
            if (bools == null || bools.Length == 0)
                return "";

            int[] nums = new int[bools.Length];
            for (int i = 0; i < bools.Length; i++)
            {
                if (bools[i])
                    nums[i] = 1;
                else
                    nums[i] = 0;
            }
            return compressIntArrayToString(nums, 0, false);
        } // compressBoolArrayToString

        /// <summary>
        /// Returns the difference between two ints, or 0 for any equal pair. Unequal non-int values
        /// give int.MinValue, which no ordinary increment matches, so for other types runs form
        /// only from equal values with increment 0.
        /// </summary>
        private static int getDelta<T>(T one, T two) where T : IComparable<T>
        {
            if (one.CompareTo(two) == 0)
                return 0;

            if (!(one is int) || !(two is int))
                return int.MinValue;

            return (int)Convert.ChangeType(one, typeof(int)) - (int)Convert.ChangeType(two, typeof(int));
        }

        /// <summary>
        /// Char arrays pass only if every character is a letter or digit, so no element can be
        /// confused with the punctuation markers of the encoding. All other element types pass
        /// unchecked.
        /// </summary>
        private static bool validate<T>(T[] items)
        {
            if (items is char[])
            {
                foreach (T item in items)
                {
                    if (!char.IsLetterOrDigit((char)Convert.ChangeType(item, typeof(char))))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Generic version of compressIntArrayToString with the same token layout. Element text
        /// comes from the invariant conversion with the supplied or default TypeConverter, while
        /// counts and table indices are still written as invariant integers.
        /// </summary>
        public static string compressTArrayToString<T>(T[] items, int defaultRunIncrement, bool array,
            TypeConverter tc = null) where T : IComparable<T>
        {
            if (items == null || items.Length == 0)
                return "";

            // A char array that fails validation returns the empty string, which decodes to an
            // empty array as if nothing had been encoded.
            if (!validate(items))
                return "";

            IFormatProvider nf = NumberFormatInfo.InvariantInfo;

            // The converter is looked up once and passed to every element conversion below.
            if (tc == null)
                tc = TypeDescriptor.GetConverter(typeof(T));
            
            int estimate = 1 + Convert.ToString(items.Length, nf).Length
                + (defaultRunIncrement != 0 ? (1 + Convert.ToString(defaultRunIncrement, nf).Length) : 0);

            Dictionary<T, int> arrayMap = new Dictionary<T, int>();
            T[] arraySet = new T[0];
            if (array)
            {
                // get all values with more than one occurrence
                Dictionary<T, int> arrayMapping = new Dictionary<T, int>();
                T last = items[0];
                arrayMapping[last] = 1;
                int runCount = 0;
                int runIncrement = defaultRunIncrement;

                for (int i = 1; i < items.Length; i++)
                {
                    T item = items[i];
                    // getDelta(item, last) matches num - last in the int version, so with
                    // increment 1 the char-free int sequence 4, 5, 6 becomes a run.
                    if (getDelta(item, last) == runIncrement)
                    {
                        ++runCount;
                    }
                    else
                    {
                        if (runCount > 0)
                            runCount = 0;

                        int count = 0;
                        if (arrayMapping.ContainsKey(item))
                            count = arrayMapping[item];

                        ++count;
                        arrayMapping[item] = count;
                    }

                    last = item;
                }

                int arrayIndex = 0;
                foreach (T item in arrayMapping.Keys)
                {
                    if (arrayMapping[item] > 1)
                    {
                        arrayMap[item] = arrayIndex;
                        ++arrayIndex;
                    }
                }

                // also create an array of values with more than
                // one occurrence and save for index->value conversion
                arraySet = new T[arrayIndex];
                if (arraySet.Length > 0)
                {
                    foreach (T item in arrayMap.Keys)
                    {
                        arraySet[arrayMap[item]] = item;
                    }

                    estimate += 2 + Convert.ToString(arraySet.Length, nf).Length;
                    for (int i = 0; i < arraySet.Length; ++i)
                        estimate += 1 + (arraySet[i]).getInvariantString(tc).Length;
                }
            }

            // this is a guestimate, but each int length > 0
            // each ValueRun denotes two chars
            T last2 = items[0];
            // Estimate of the first entry, which is written either as a table index or as its
            // invariant text.
            if (arrayMap.ContainsKey(last2))
                estimate += 2 + Convert.ToString(arrayMap[last2], nf).Length;
            else
                estimate += 1 + (last2).getInvariantString(tc).Length;

            int runCnt = 0;
            int runIncr = defaultRunIncrement;

            for (int i = 1; i < items.Length; ++i)
            {
                T item = items[i];
                if (getDelta(item, last2) == runIncr)
                {
                    ++runCnt;
                }
                else
                {
                    if (runCnt > 0)
                    {
                        // this is a result of ValueRun guestimate, per each run
                        // there is also increment to take into account
                        estimate += 2 + Convert.ToString(runCnt, nf).Length
                            + (runIncr != defaultRunIncrement ? (1 + Convert.ToString(runIncr, nf).Length) : 0);
                        runCnt = 0;
                    }

                    if (arrayMap.ContainsKey(item))
                        estimate += 2 + Convert.ToString(arrayMap[item], nf).Length;
                    else
                        estimate += 1 + (item).getInvariantString(tc).Length;
                }

                last2 = item;
            }

            if (runCnt > 0)
                estimate += 2 + Convert.ToString(runCnt, nf).Length
                            + (runIncr != defaultRunIncrement ? (1 + Convert.ToString(runIncr, nf).Length) : 0);

            // create stringbuilder with estimate capacity and get to it
            StringBuilder sb = new StringBuilder(estimate);
            sb.Append(COMPRESS_SIZE + Convert.ToString(items.Length, nf)
                + (defaultRunIncrement != 0 ? (COMPRESS_RUN_INCREMENT + Convert.ToString(defaultRunIncrement, nf)) : ""));
            // The table values are written as invariant text. The decoder parses them back with
            // tryParseInvariant.
            if (arraySet.Length > 0)
            {
                sb.Append(COMPRESS_SEPARATOR.ToString() + ARRAY_SIZE + Convert.ToString(arraySet.Length, nf));
                for (int i = 0; i < arraySet.Length; ++i)
                    sb.Append(COMPRESS_SEPARATOR + (arraySet[i]).getInvariantString(tc));
            }

            last2 = items[0];
            if (arrayMap.ContainsKey(last2))
                sb.Append(COMPRESS_SEPARATOR.ToString() + ARRAY_INDEX + Convert.ToString(arrayMap[last2], nf));
            else
                sb.Append(COMPRESS_SEPARATOR + (last2).getInvariantString(tc));

            runCnt = 0;
            runIncr = defaultRunIncrement;

            for (int i = 1; i < items.Length; ++i)
            {
                T item = items[i];
                if (getDelta(item, last2) == runIncr)
                {
                    ++runCnt;
                }
                else
                {
                    if (runCnt > 0)
                    {
                        // this is a result of ValueRun, per each run
                        // there is also increment to take into account
                        sb.Append(COMPRESS_SEPARATOR.ToString() + COMPRESS_RUN + Convert.ToString(runCnt, nf)
                            + (runIncr != defaultRunIncrement ? (COMPRESS_RUN_INCREMENT + Convert.ToString(runIncr, nf)) : ""));
                        runCnt = 0;
                    }

                    if (arrayMap.ContainsKey(item))
                        sb.Append(COMPRESS_SEPARATOR.ToString() + ARRAY_INDEX + Convert.ToString(arrayMap[item], nf));
                    else
                        sb.Append(COMPRESS_SEPARATOR + (item).getInvariantString(tc));
                }

                last2 = item;
            }

            if (runCnt > 0)
                sb.Append(COMPRESS_SEPARATOR.ToString() + COMPRESS_RUN + Convert.ToString(runCnt, nf)
                            + (runIncr != defaultRunIncrement ? (COMPRESS_RUN_INCREMENT + Convert.ToString(runIncr, nf)) : ""));

            return sb.ToString();
        } // compressTArrayToString

        // string to array functions
        public static int[] uncompressStringToIntArray(string s)
        {
            // Null or empty input gives an empty array, the inverse of the compressors'
            // empty-string result.
            if (s == null || s.Length <= 0)
                return new int[0];

            string[] parts = null;
            try
            {
                // Splits on ',' into tokens. If Split throws, the catch below rebuilds the same
                // tokens with IndexOf and Substring.
                parts = s.Split(COMPRESS_SEPARATOR);
            }
            catch (Exception e)
            {
                Global.TraceException(e, "string.Split ran out of memory, trying manually",
                    Global.DebugMessageLevel.Info);

                // The token count is the separator count plus one. For example, "a,b,c" has 2
                // commas and therefore 3 tokens, and the array is sized to match before it is
                // filled.
                int count = 1;
                int index = -1;
                while ((index = s.IndexOf(COMPRESS_SEPARATOR, index + 1)) != -1)
                    ++count;

                if (count > 0)
                {
                    parts = new string[count];

                    int offset = 0;
                    int arrayIndex = 0;
                    index = -1;
                    while ((index = s.IndexOf(COMPRESS_SEPARATOR, index + 1)) != -1)
                    {
                        parts[arrayIndex] = s.Substring(offset, index - offset);
                        ++arrayIndex;
                        offset = index + 1;
                    }
                    // The text after the last separator is the final token. When there are no
                    // separators, it is the whole string.
                    parts[arrayIndex] = s.Substring(offset);
                }
            }
            if (parts == null || parts.Length == 0)
                return new int[0];

            int sizeIndex = -1;
            int arraySizeIndex = -1;
            // A size header may start the string and be followed by a table header. A string can
            // also begin directly with a table header. Otherwise the data starts at token 0 and
            // the length is unknown.
            if (parts[0][0] == COMPRESS_SIZE)
            {
                sizeIndex = 0;
                if (parts.Length > 1 && parts[1][0] == ARRAY_SIZE)
                {
                    arraySizeIndex = 1;
                }
            }
            else if (parts[0][0] == ARRAY_SIZE)
            {
                arraySizeIndex = 0;
            }

            bool sizeInfo = (sizeIndex != -1);
            bool arrayInfo = (arraySizeIndex != -1);

            // A string made only of headers holds no data and decodes to an empty array.
            if (parts.Length == 1 && (sizeInfo || arrayInfo))
                return new int[0];
            if (parts.Length == 2 && sizeInfo && arrayInfo)
                return new int[0];

            IFormatProvider nf = NumberFormatInfo.InvariantInfo;
            int size = -1;
            int defaultRunIncrement = 0;
            // "#5x1" splits on 'x' into "#5" and "1". After the '#' is stripped, the size is 5 and
            // the default increment is 1.
            if (sizeInfo)
            {
                string[] values = parts[sizeIndex].Split(COMPRESS_RUN_INCREMENT);
                if (values == null || values.Length == 0 || values.Length > 2)
                    return new int[0];

                size = Int32.Parse(values[0].Remove(0, 1), nf);
                // A zero or negative size means nothing to decode.
                if (size <= 0)
                    return new int[0];

                if (values.Length == 2)
                    defaultRunIncrement = Int32.Parse(values[1], nf);
            }

            // parse array set
            int[] arraySet = new int[0];
            if (arrayInfo)
            {
                int arrayLength = Int32.Parse(parts[arraySizeIndex].Remove(0, 1), nf);
                if (arrayLength < 0)
                    return new int[0];

                // arrayStart is the index of the first data token after the table. The check below
                // requires at least one data token to exist.
                int arrayStart = arrayLength + 1;
                if (sizeInfo)
                    ++arrayStart;

                if (parts.Length <= arrayStart)
                    return new int[0];
                
                arraySet = new int[arrayLength];
                for (int i = 0; i < arrayLength; ++i)
                {
                    // Table values follow their header in order, so table index i is read from the
                    // token at arraySizeIndex + 1 + i.
                    arraySet[i] = Int32.Parse(parts[arraySizeIndex + 1 + i], nf);
                }
            }

            int[] array = null;
            List<int> list = null;
            int arrayCount = 0;
            // A known size preallocates the result. Without a size header, values collect in a
            // list instead.
            if (size != -1)
            {
                array = new int[size];
            }
            else
            {
                list = new List<int>();
            }

            // Data starts after the optional size token, the table header and the k table values.
            int lastNum = Int32.MinValue;
            int startPart = 0;
            if (sizeInfo)
                ++startPart;
            if (arrayInfo)
            {
                ++startPart;
                startPart += arraySet.Length;
            }

            for (int i = startPart; i < parts.Length; ++i)
            {
                string part = parts[i];
                if (part[0] != COMPRESS_RUN)
                {
                    int num;
                    if (part[0] == ARRAY_INDEX)
                    {
                        string indexPart = part.Remove(0, 1);
                        // "@0" is replaced by table entry 0. For example, with table [7], "@0"
                        // yields 7.
                        num = arraySet[Int32.Parse(indexPart, nf)];
                    }
                    else
                        num = Int32.Parse(part, nf);
                    if (array == null)
                    {
                        list.Add(num);
                    }
                    else
                    {
                        array[arrayCount] = num;
                        ++arrayCount;
                    }

                    lastNum = num;
                }
                else
                {
                    // ensure no runs at the beginning of string
                    if (i == startPart)
                        return new int[0];

                    string[] values = part.Split(COMPRESS_RUN_INCREMENT);

                    if (values == null || values.Length == 0 || values.Length > 2)
                        return new int[0];

                    // "*3x2" gives an extent of 3 and an increment of 2. Without an 'x' part, the
                    // header's default increment is used.
                    int extent = Int32.Parse(values[0].Remove(0, 1), nf);
                    int runIncrement = defaultRunIncrement;
                    if (values.Length == 2)
                        runIncrement = Int32.Parse(values[1], nf);

                    // A run extends the last literal. lastNum is not updated inside the run, which
                    // works because the encoder always writes a literal after each run. For
                    // example, 5 followed by "*3" with increment 1 adds 6, 7 and 8.
                    int lastRunNum = lastNum;
                    for (int j = 0; j < extent; ++j)
                    {
                        lastRunNum = lastRunNum + runIncrement;
                        if (array == null)
                        {
                            list.Add(lastRunNum);
                        }
                        else
                        {
                            array[arrayCount] = lastRunNum;
                            ++arrayCount;
                        }
                    }
                }
            }

            // The list is used only when the string had no size header.
            if (array == null)
                return list.ToArray();

            return array;
        } // uncompressStringToIntArray

        /// <summary>
        /// Decodes with the int decoder, then accepts only 0 and 1. Any other value makes the whole
        /// result an empty array rather than a partial one.
        /// </summary>
        public static bool[] uncompressStringToBoolArray(string s)
        {
            int[] nums = uncompressStringToIntArray(s);
            if (nums == null || nums.Length == 0)
                return new bool[0];

            bool[] bools = new bool[nums.Length];
            for (int i = 0; i < nums.Length; i++)
            {
                if (nums[i] == 1)
                    bools[i] = true;
                else if (nums[i] == 0)
                    bools[i] = false;
                else
                    return new bool[0];
            }

            return bools;
        } // uncompressStringToBoolArray

        /// <summary>
        /// Adds incrementAmount only to ints. Any other type is returned unchanged, so a run of
        /// another type repeats the previous value, matching the equal-value runs the encoder
        /// produces for such types.
        /// </summary>
        private static T increment<T>(T one, int incrementAmount)
        {
            if (!(one is int))
                return one;

            return (T)Convert.ChangeType((int)Convert.ChangeType(one, typeof(int))
                + incrementAmount, typeof(T));
        }

        /// <summary>
        /// Generic counterpart of uncompressStringToIntArray with the same header, table and run
        /// handling. Literals and table values are parsed with tryParseInvariant, and any token
        /// that fails to parse makes the result an empty array.
        /// </summary>
        public static T[] uncompressStringToTArray<T>(string s)
        {
            if (s == null || s.Length <= 0)
                return new T[0];

            string[] parts = null;
            try
            {
                parts = s.Split(COMPRESS_SEPARATOR);
            }
            catch (Exception e)
            {
                Global.TraceException(e, "string.Split ran out of memory, trying manually",
                    Global.DebugMessageLevel.Info);

                int count = 1;
                int index = -1;
                while ((index = s.IndexOf(COMPRESS_SEPARATOR, index + 1)) != -1)
                    ++count;

                if (count > 0)
                {
                    parts = new string[count];

                    int offset = 0;
                    int arrayIndex = 0;
                    index = -1;
                    while ((index = s.IndexOf(COMPRESS_SEPARATOR, index + 1)) != -1)
                    {
                        parts[arrayIndex] = s.Substring(offset, index - offset);
                        ++arrayIndex;
                        offset = index + 1;
                    }
                    parts[arrayIndex] = s.Substring(offset);
                }
            }
            if (parts == null || parts.Length == 0)
                return new T[0];

            int sizeIndex = -1;
            int arraySizeIndex = -1;
            if (parts[0][0] == COMPRESS_SIZE)
            {
                sizeIndex = 0;
                if (parts.Length > 1 && parts[1][0] == ARRAY_SIZE)
                {
                    arraySizeIndex = 1;
                }
            }
            else if (parts[0][0] == ARRAY_SIZE)
            {
                arraySizeIndex = 0;
            }

            bool sizeInfo = (sizeIndex != -1);
            bool arrayInfo = (arraySizeIndex != -1);

            if (parts.Length == 1 && (sizeInfo || arrayInfo))
                return new T[0];
            if (parts.Length == 2 && sizeInfo && arrayInfo)
                return new T[0];

            IFormatProvider nf = NumberFormatInfo.InvariantInfo;
            int size = -1;
            int defaultRunIncrement = 0;
            if (sizeInfo)
            {
                string[] values = parts[sizeIndex].Split(COMPRESS_RUN_INCREMENT);
                if (values == null || values.Length == 0 || values.Length > 2)
                    return new T[0];

                size = Int32.Parse(values[0].Remove(0, 1), nf);
                if (size <= 0)
                    return new T[0];

                if (values.Length == 2)
                    defaultRunIncrement = Int32.Parse(values[1], nf);
            }

            // parse array set
            T[] arraySet = new T[0];
            if (arrayInfo)
            {
                int arrayLength = Int32.Parse(parts[arraySizeIndex].Remove(0, 1), nf);
                if (arrayLength < 0)
                    return new T[0];

                int arrayStart = arrayLength + 1;
                if (sizeInfo)
                    ++arrayStart;

                if (parts.Length <= arrayStart)
                    return new T[0];

                arraySet = new T[arrayLength];
                for (int i = 0; i < arrayLength; ++i)
                {
                    // A table value that fails to parse makes the whole result empty.
                    if (!parts[arraySizeIndex + 1 + i].tryParseInvariant(out arraySet[i]))
                        return new T[0];
                }
            }

            T[] array = null;
            List<T> list = null;
            int arrayCount = 0;
            if (size != -1)
            {
                array = new T[size];
            }
            else
            {
                list = new List<T>();
            }

            // Holds the last literal value that a run continues from. Because a run can never come
            // first, it is always set before any run uses it.
            T lastT = default(T);
            int startPart = 0;
            if (sizeInfo)
                ++startPart;
            if (arrayInfo)
            {
                ++startPart;
                startPart += arraySet.Length;
            }

            for (int i = startPart; i < parts.Length; ++i)
            {
                string part = parts[i];
                if (part[0] != COMPRESS_RUN)
                {
                    T thing;
                    if (part[0] == ARRAY_INDEX)
                    {
                        string indexPart = part.Remove(0, 1);
                        thing = arraySet[Int32.Parse(indexPart, nf)];
                    }
                    else if (!part.tryParseInvariant(out thing))
                        return new T[0];
                    if (array == null)
                    {
                        list.Add(thing);
                    }
                    else
                    {
                        array[arrayCount] = thing;
                        ++arrayCount;
                    }

                    lastT = thing;
                }
                else
                {
                    // ensure no runs at the beginning of string
                    if (i == startPart)
                        return new T[0];

                    string[] values = part.Split(COMPRESS_RUN_INCREMENT);

                    if (values == null || values.Length == 0 || values.Length > 2)
                        return new T[0];

                    int extent = Int32.Parse(values[0].Remove(0, 1), nf);
                    int runIncrement = defaultRunIncrement;
                    if (values.Length == 2)
                        runIncrement = Int32.Parse(values[1], nf);

                    T lastRunT = lastT;
                    for (int j = 0; j < extent; ++j)
                    {
                        // Each step adds the increment to the previous step's value. For int, 10
                        // followed by "*2" with increment 1 yields 11 and 12.
                        lastRunT = increment(lastRunT, runIncrement);
                        if (array == null)
                        {
                            list.Add(lastRunT);
                        }
                        else
                        {
                            array[arrayCount] = lastRunT;
                            ++arrayCount;
                        }
                    }
                }
            }

            if (array == null)
                return list.ToArray();

            return array;
        } // uncompressStringToTArray

        /// <summary>
        /// Decodes to a flat array, then reshapes it through toArray2D, with cardinalityMinor as
        /// that method's minor dimension size.
        /// </summary>
        public static T[,] uncompressStringToTArray2D<T>(string s, int cardinalityMinor)
        {
            return uncompressStringToTArray<T>(s).toArray2D<T>(cardinalityMinor);
        } // uncompressStringToTArray2D

        // length enforcing alternatives
        public static int[] uncompressStringToIntArray(string s, int length)
        {
            int[] array = uncompressStringToIntArray(s);
            if (array == null || array.Length == 0)
                return new int[0];

            // Accepts the decoded array only when its length equals the expected length.
            // Otherwise, as on empty input, the result is an empty array.
            if (length != array.Length)
                return new int[0];

            return array;
        } // uncompressStringToIntArray

        // other conversions
        public static string getInvariantString<T>(T item, TypeConverter tc = null)
        {
            // follow string conversions that would yield expected
            // invariant results (excludes floats, for example)
            try
            {
                // Conversions inside this try that throw are ignored. Values not returned here are
                // converted by the type's TypeConverter below.
                if (item is double)
                    ((double)Convert.ChangeType(item, typeof(double))).ToString(NumberFormatInfo.InvariantInfo);
                if (item is int)
                    ((int)Convert.ChangeType(item, typeof(int))).ToString(NumberFormatInfo.InvariantInfo);
                // DateTime uses the fixed Constants.PROPERTY_DATE_FORMAT pattern with invariant
                // formatting, the same pattern that tryParseInvariant parses with TryParseExact.
                if (item is System.DateTime)
                {
                    System.DateTime dateTime = (System.DateTime)Convert.ChangeType(item, typeof(System.DateTime));
                    return dateTime.ToString(Constants.PROPERTY_DATE_FORMAT, DateTimeFormatInfo.InvariantInfo);
                }
                // Booleans become "true" or "false". bool.TryParse in tryParseInvariant accepts
                // that lowercase text.
                if (item is bool)
                    return item.ToString().ToLowerInvariant();
            }
            catch { }

            // When no converter is supplied, one is looked up from TypeDescriptor for T.
            if (tc == null)
                tc = TypeDescriptor.GetConverter(typeof(T));
            
            if (tc == null)
                return null;

            try
            {
                // A converter that throws results in null instead of an exception.
                return tc.ConvertToInvariantString(item);
            }
            catch { }
            return null;
        }

        public static bool tryParseInvariant<T>(string s, out T result)
        {
            // follow string conversions that would yield expected
            // invariant results (excludes floats, for example)
            result = default(T);
            try
            {
                double dResult;
                int iResult;
                DateTime dtResult;
                bool bResult;

                // result holds default(T), so these type tests succeed only for value types. For a
                // reference type, default is null, every test fails and the TypeConverter path is
                // taken. A value-type TryParse that fails also falls through to the converter.
                if (result is double)
                {
                    // NumberStyles.Number accepts a sign, a decimal point and group separators in
                    // invariant form, but not an exponent.
                    if (double.TryParse(s, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out dResult))
                    {
                        result = (T)Convert.ChangeType(dResult, typeof(T));
                        return true;
                    }
                }
                else if (result is int)
                {
                    if (int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out iResult))
                    {
                        result = (T)Convert.ChangeType(iResult, typeof(T));
                        return true;
                    }
                }
                else if (result is DateTime)
                {
                    if (DateTime.TryParseExact(s, Constants.PROPERTY_DATE_FORMAT,
                        DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dtResult))
                    {
                        result = (T)Convert.ChangeType(dtResult, typeof(T));
                        return true;
                    }
                }
                else if (result is bool)
                {
                    // bool.TryParse ignores case, so "true" from getInvariantString and "True"
                    // both parse.
                    if (bool.TryParse(s, out bResult))
                    {
                        result = (T)Convert.ChangeType(bResult, typeof(T));
                        return true;
                    }
                }
            }
            catch { }

            // Fallback for every type not handled above, and for handled types whose parse failed.
            TypeConverter tc = TypeDescriptor.GetConverter(typeof(T));
            if (tc == null)
                return false;

            try
            {
                // A converter exception makes the method return false, and result keeps whatever
                // value it had before the conversion.
                result = (T)tc.ConvertFromInvariantString(s);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stops at the first record whose shouldForceWriteback is true. An empty list returns
        /// false.
        /// </summary>
        public static bool atLeastOneRecordForcesWriteback(List<WriteBackData> records)
        {
            foreach (WriteBackData data in records)
            {
                if (data.shouldForceWriteback())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests lock levels in a fixed priority order: form, then formset, then cycle. If several
        /// bits are set, the first one found picks the message. A code with none of them gets the
        /// unknown-lock text.
        /// </summary>
        public static string getLockedErrorMessage(int lockRc)
        {
            string errStr = "";

            // optionSet needs every bit of the lock constant to be present in lockRc.
            if (CommonUtils.optionSet(lockRc, Constants.FMLock_Form))
            {
                errStr = Instance._rmT.GetString("FMSFormLockedOnCheckin");
            }
            else if (CommonUtils.optionSet(lockRc, Constants.FMLock_Formset))
            {
                errStr = Instance._rmT.GetString("FMSFormsetLockedOnCheckin");
            }
            else if (CommonUtils.optionSet(lockRc, Constants.FMLock_Cycle))
            {
                errStr = Instance._rmT.GetString("FMSCycleLockedOnCheckin");
            }
            else
            {
                errStr = Instance._rmT.GetString("FMSUnknownLockOnCheckin");
            }

            return errStr;
        }

        /// <summary>
        /// Takes milliseconds since 1970 and returns the local short date and short time joined by
        /// a space, for example "1/2/1970 12:00 AM" in en-US for 86400000 in UTC. The values 0 and
        /// -1 return the literal "1970/1/1" without conversion.
        /// </summary>
        public static string formatDate(Int64 ldate)
        {
            if (ldate != 0 && ldate != -1)
            {
                DateTime epch = DateTime.Parse("1970/1/1");
                // Integer division drops the milliseconds before AddSeconds, so 1999 becomes 1
                // second.
                DateTime created = epch.AddSeconds((double)(ldate / 1000));
                // The epoch from DateTime.Parse has an unspecified kind, so ToLocalTime treats it
                // as UTC and shifts it into the machine's time zone.
                string fdetail = created.ToLocalTime().ToShortDateString() + " " + created.ToLocalTime().ToShortTimeString();
                string dl = created.ToLongDateString();
                string dc = created.ToShortDateString();
                return fdetail;
            }
            else
                return "1970/1/1";
        }

        /// <summary>
        /// Converts row-major (r*columns + c) to column-major (c*rows + r). With rows 3 and columns
        /// 4, index 6 is r=1, c=2, which gives 2*3 + 1 = 7.
        /// </summary>
        public static int toColumnMajorFlatIndex(int rowMajorFlatIndex, int rows, int columns)
        {
            int columnMajorFlatIndex;
            int tempRow = rowMajorFlatIndex / columns;

            columnMajorFlatIndex = (rowMajorFlatIndex % columns) * rows + tempRow;

            return columnMajorFlatIndex;
        } // toColumnMajorFlatIndex

        /// <summary>
        /// Applies toColumnMajorFlatIndex to each element, in the same order. Input rejected by
        /// isNullOrEmpty gives null, not an empty array.
        /// </summary>
        public static int[] toColumnMajorFlatIndices(int[] rowMajorFlatIndices, int rows, int columns)
        {
            if (rowMajorFlatIndices.isNullOrEmpty())
                return null;

            int length = rowMajorFlatIndices.Length;
            int[] columnMajorFlatIndices = new int[length];

            for (int i = 0; i < length; ++i)
            {
                columnMajorFlatIndices[i] = toColumnMajorFlatIndex(
                    rowMajorFlatIndices[i], rows, columns);
            }

            return columnMajorFlatIndices;
        } // toColumnMajorFlatIndices

        /// <summary>
        /// Inverse of toColumnMajorFlatIndex. tempColumn is the remainder modulo rows, which is the
        /// row index. With rows 3 and columns 4, index 7 gives 7 % 3 = 1 and 1*4 + 7/3 = 6.
        /// </summary>
        public static int toRowMajorFlatIndex(int columnMajorFlatIndex, int rows, int columns)
        {
            int rowMajorFlatIndex;
            int tempColumn = columnMajorFlatIndex % rows;

            rowMajorFlatIndex = tempColumn * columns + (columnMajorFlatIndex / rows);

            return rowMajorFlatIndex;
        } // toRowMajorFlatIndex

        /// <summary>
        /// Element-wise inverse of toColumnMajorFlatIndices, also returning null for input rejected
        /// by isNullOrEmpty.
        /// </summary>
        public static int[] toRowMajorFlatIndices(int[] columnMajorFlatIndices, int rows, int columns)
        {
            if (columnMajorFlatIndices.isNullOrEmpty())
                return null;

            int length = columnMajorFlatIndices.Length;
            int[] rowMajorFlatIndices = new int[length];

            for (int i = 0; i < length; ++i)
            {
                rowMajorFlatIndices[i] = toRowMajorFlatIndex(
                    columnMajorFlatIndices[i], rows, columns);
            }

            return rowMajorFlatIndices;
        } // toRowMajorFlatIndices

        /// <summary>
        /// Builds row-major strides for a multi-dimensional cube. Cardinalities [2, 3, 4] give
        /// multipliers [12, 4, 1]. An empty array gives an empty result.
        /// </summary>
        public static int[] getMultipliers(int[] cardinalities)
        {
            int cardCount = cardinalities.Length;
            int[] multipliers = new int[cardCount];

            // so last corresponds -> 1, while each earlier one corresponds
            // -> product of all cardinalities after it
            int multiplier = 1;
            for (int ii = cardCount - 1; ii >= 0; --ii)
            {
                multipliers[ii] = multiplier;
                multiplier *= cardinalities[ii];
            }

            return multipliers;
        } // getMultipliers

        /// <summary>
        /// Splits a flat index into one index per dimension, taking the largest stride first. With
        /// multipliers [12, 4, 1], 17 becomes 17/12 = 1 remainder 5, then 5/4 = 1 remainder 1, then
        /// 1, giving [1, 1, 1].
        /// </summary>
        public static int[] getCubeIndices(int flatIndex, int[] multipliers)
        {
            int cardCount = multipliers.Length;
            int[] cubeIndices = new int[cardCount];

            // each will be relative to the corresponding
            // cube index they each extract (how many are there
            // in all, per each above multiplier)
            for (int ii = 0; ii < cardCount; ++ii)
            {
                int multiplier = multipliers[ii];
                int cubeIndex = flatIndex / multiplier;
                flatIndex -= cubeIndex * multiplier;
                cubeIndices[ii] = cubeIndex;
            }

            return cubeIndices;
        } // getCubeIndices

        /// <summary>
        /// Same decomposition as the other overload, but it writes into the caller's indices array
        /// instead of allocating one. That array needs at least multipliers.Length slots.
        /// </summary>
        public static void getCubeIndices(int flatIndex, int[] multipliers, int[] indices)
        {
            int cardCount = multipliers.Length;
            for (int ii = 0; ii < cardCount; ++ii)
            {
                int multiplier = multipliers[ii];
                int cubeIndex = flatIndex / multiplier;
                flatIndex -= cubeIndex * multiplier;
                indices[ii] = cubeIndex;
            }
        } // getCubeIndices

        /// <summary>
        /// Inverse of getCubeIndices: the sum of index times stride. [1, 1, 1] with [12, 4, 1]
        /// gives 12 + 4 + 1 = 17. Only as many indices as there are multipliers are read.
        /// </summary>
        public static int getFlatIndex(int[] cubeIndices, int[] multipliers)
        {
            int cardCount = multipliers.Length;
            int flatIndex = 0;
            for (int i = 0; i < cardCount; ++i)
            {
                flatIndex += cubeIndices[i] * multipliers[i];
            }

            return flatIndex;
        } // getFlatIndex
    }
}
