/*------------------------------------------------------------------------------
 * File: Cube.cs
 * Notes: Functionality related only to the model should be kept in this file. 
 *      Uses of Global functionality and the server provider can be easily 
 *      redirected via other Model classes for derived classes, so we should
 *      keep the number of dependencies in this file down to the bare minimum of
 *      what is necessary to support additional derived model classes.
 *      
 *      Other methods, which can be dependent on Global and the server provider, 
 *      should be kept in other files, typically in the locations Common, 
 *      Common/Model/Common/, or Model/ of the source code directory.
 *----------------------------------------------------------------------------*/
using System;
using System.Data;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using DimHierDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails;
using CellTypeRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.CellTypeRequest;
using HierarchyMemberPropertyRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.HierarchyMemberPropertyRequest;
using HierarchyMemberPropertyResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.HierarchyMemberPropertyResponse;
using PropertyDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.PropertyDetails;
using VCubeDetailRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDetailRequest;
using VCubeResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeResponse;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Cube model that loads its server metadata lazily and caches it: result metadata via
    /// resultIDO, dimension/hierarchy details via dhds, and the combined hierarchy list via
    /// hierarchies. getHierarchies lists the server hierarchies first, then the client-side
    /// member-property and test hierarchies built from them. The many lookup caches below are
    /// filled on first use, and refetchMetaData clears only some of them.
    /// </summary>
    public class Cube : MetaDataEntity {
        /// <summary>
        /// Counter for client-side hierarchy ids. getHierarchies resets it to Int32.MaxValue - 1,
        /// and getClientHierarchyId then counts it down, skipping every id in
        /// _serverHierarchyIdsAL.
        /// </summary>
        private int _clientHierarchyId;
        /// <summary>
        /// Hierarchy ids of the server hierarchies, rebuilt in getHierarchies so that client ids
        /// never equal one of them.
        /// </summary>
        private List<int> _serverHierarchyIdsAL;
        /// <summary>
        /// Counter for client-side dimension ids; it is reset and counted down like
        /// _clientHierarchyId, but checked against _serverDimensionIdsAL.
        /// </summary>
        private int _clientDimensionId;
        private List<int> _serverDimensionIdsAL;
        /// <summary>
        /// Counter for client-side dimension type ids; it is checked against
        /// _serverHierarchyDimensionTypesAllocated.
        /// </summary>
        private int _clientHierarchyDimensionType;

        /// <summary>
        /// Cached result metadata. It is loaded on demand by the resultIDO property, or given to
        /// the three-argument constructor, and refetchMetaData sets it back to null.
        /// </summary>
        private ResultIDO _resultIDO;

        /// <summary>
        /// Cached dimension/hierarchy details, filled by the dhds getter or setDHDS;
        /// refetchMetaData does not reset this field.
        /// </summary>
        private DimHierDetails[] _dhds;
        private Hierarchy[] _hierarchies;
        private ResourceManager _rmT;
        /// <summary>
        /// Cache for getHierarchyByDimensionType(string), keyed by the upper-cased dimension type
        /// code.
        /// </summary>
        private Dictionary<string, Hierarchy> _dictHierarchyByDimensionTypeCode;
        public bool isOPCube;

        /// <summary>
        /// Two cubes share a fact set when their writeableFactSetID values are equal, so two cubes
        /// that both have no writeable fact set (both -1) also return true. A null on either side
        /// gives false.
        /// </summary>
        public static bool sharesWritableFactSet(Cube c1, Cube c2) {
            if (c1 == null || c2 == null) return false;
            return (c1.writeableFactSetID == c2.writeableFactSetID);
        }

        public bool sharesWritableFactSet(Cube c) { return sharesWritableFactSet(this, c); }

        /// <summary>
        /// Modifies _clientHierarchyId so it has the next unused value (and also returns this value).
        /// This value is guaranteed not to match any server item, but might match an item from 
        /// this offline workbook clean up.
        /// </summary>
        /// <returns></returns>
        protected int getClientHierarchyId() {
            // The counter is decremented before it is returned, so the first value after a reset
            // is Int32.MaxValue - 2. If the server uses Int32.MaxValue - 2, the loop moves on and
            // returns Int32.MaxValue - 3.
            _clientHierarchyId--;
            while (_serverHierarchyIdsAL.Contains(_clientHierarchyId)) _clientHierarchyId--;
            return _clientHierarchyId;
        }

        /// <summary>
        /// Modifies _clientDimensionId so it has the next unused value (and also returns this value).
        /// This value is guaranteed not to match any server item, but might match an item from 
        /// this offline workbook clean up.
        /// </summary>
        /// <returns></returns>
        protected int getClientDimensionId() {
            // The same allocation pattern as getClientHierarchyId: decrement, then skip every
            // dimension id the server hierarchies already use.
            _clientDimensionId--;
            while (_serverDimensionIdsAL.Contains(_clientDimensionId)) _clientDimensionId--;
            return _clientDimensionId;
        }


        /// <summary>
        /// Modifies _clientHierarchyDimensionType so it has the next unused value 
        /// (and also returns this value). This value is guaranteed not to match
        /// any server item, but might match an item from this offline 
        /// workbook clean up.
        /// </summary>
        /// <returns></returns>
        protected int getClientHierarchyDimensionType() {
            // The same allocation pattern, but checked against the dimension type ids of the
            // server hierarchies collected in getHierarchies.
            _clientHierarchyDimensionType--;
            while (_serverHierarchyDimensionTypesAllocated.Contains(_clientHierarchyDimensionType)) _clientHierarchyDimensionType--;
            return _clientHierarchyDimensionType;
        }

        /// <summary>
        /// The remaining lookup dictionaries are created by their field initializers, so only the
        /// type-code cache has to be built here.
        /// </summary>
        public Cube() {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
            _dictHierarchyByDimensionTypeCode = new Dictionary<string, Hierarchy>();
        }

        public Cube(string name, ServerProviderInterface serverProvider) : base(name, serverProvider) {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
            _dictHierarchyByDimensionTypeCode = new Dictionary<string, Hierarchy>();
        }

        /// <summary>
        /// A result metadata object given here is used as is, so the resultIDO getter does not call
        /// the FM Excel service until refetchMetaData clears it.
        /// </summary>
        public Cube(string name, ServerProviderInterface serverProvider, ResultIDO resultIDO) : base(name, serverProvider) {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
            this._resultIDO = resultIDO;
            _dictHierarchyByDimensionTypeCode=new Dictionary<string,Hierarchy>();
        }

        /// <summary>
        /// Clears the result metadata, the hierarchy list and the four lookup dictionaries, so the
        /// next access fetches and rebuilds them. _dhds, the memoized role hierarchies
        /// (_frequencyHierarchy and the others) and _targetHierarchy keep their values.
        /// </summary>
        public void refetchMetaData() {
            _resultIDO = null;
            _hierarchies = null;
            _dictHierarchyByDimensionTypeCode.Clear();
            _hierarchyByDimensionCodeU.Clear();
            _hierarchyByDimensionTypeId.Clear();
            _hierarchyByDimensionTypeRole.Clear();
        }

        /// <summary>
        /// Wraps the MemberPropertyHierarchy constructor and passes in this cube's serverProvider
        /// and dmHash, so callers only supply the property data and the client ids.
        /// </summary>
        private Hierarchy createMemberPropertyHierarchy(string attributeCode,
                                                       string attributeName, string attributeDescription,
                                                       int id, Hierarchy h, int nHierarchyDimensionType,
                                                       Constants.PropertyTypes propType,
                                                       int clientHierarchyDimensionId, int clientHierarchyHierarchyId) {
            return new MemberPropertyHierarchy(attributeCode, attributeName, attributeDescription, h,
                 serverProvider, id, dmHash, nHierarchyDimensionType, propType, clientHierarchyDimensionId, clientHierarchyHierarchyId);
        }

        /// <summary>
        /// Lookup caches for the role and type-id searches. Only hits are stored, so a key that
        /// matches nothing rescans the hierarchies on every call.
        /// </summary>
        private Dictionary<int, Hierarchy> _hierarchyByDimensionTypeId = new Dictionary<int, Hierarchy>();
        private Dictionary<int, Hierarchy> _hierarchyByDimensionTypeRole = new Dictionary<int, Hierarchy>();

        /// <summary>
        /// Returns the first hierarchy, in hierarchies order (server before client), whose
        /// dimensionTypeRole matches. The first access to hierarchies can build the whole hierarchy
        /// list.
        /// </summary>
        public Hierarchy getHierarchyByDimensionTypeRole(int dimTypeRole) {
            // The client frequency pseudo-dimension goes to the cube's frequency hierarchy.
            if (dimTypeRole == Constants.DimTypeRole_Frequency_Client) return getFrequencyHierarchy();
            Hierarchy rtn;
            if (_hierarchyByDimensionTypeRole.TryGetValue(dimTypeRole, out rtn)) return rtn;
            foreach (Hierarchy h in hierarchies) {
                if (h.dimensionTypeRole == dimTypeRole) {
                    _hierarchyByDimensionTypeRole.Add(dimTypeRole, h);
                    return h;
                }
            }
            return null;
        }
        /// <summary>
        /// Locate the first returned Hierarchy with the specified dimensionTypeID (ie: short identifier, not a globally unique ID)
        /// </summary>
        /// <param name="dimType"></param>
        /// <returns></returns>
        public Hierarchy getHierarchyByDimensionType(int dimType) {
            // The client frequency pseudo type is mapped to the frequency hierarchy before the
            // cache is consulted, so that id is never stored in _hierarchyByDimensionTypeId.
            if (dimType == Constants.DimType_Frequency_Client) return getFrequencyHierarchy();
            Hierarchy rtn;
            if (_hierarchyByDimensionTypeId.TryGetValue(dimType, out rtn)) return rtn;
            foreach (Hierarchy h in hierarchies) {
                if (h.dimensionTypeId == dimType) {
                    _hierarchyByDimensionTypeId.Add(dimType, h);
                    return h;
                }
            }
            return null;
        }

        /// <summary>
        /// Locate the first returned Hierarchy with the specified dimensionTypeCode 
        //  (which is not case-sensitive).
        /// </summary>
        /// <param name="dimTypeCode"></param>
        /// <returns></returns>
        public Hierarchy getHierarchyByDimensionType(string dimTypeCode) {
            if (dimTypeCode == null) return null;
            // Both sides are upper-cased, so "acct" and "ACCT" share one cache entry and match the
            // same hierarchy.
            string dimTypeCodeU = dimTypeCode.ToUpper();
            Hierarchy rtn;
            if (_dictHierarchyByDimensionTypeCode.TryGetValue(dimTypeCodeU, out rtn)) return rtn;
            foreach (Hierarchy h in hierarchies) {
                if (h.dimensionTypeCode.ToUpper().CompareTo(dimTypeCodeU) == 0) {
                    _dictHierarchyByDimensionTypeCode.Add(dimTypeCodeU, h);
                    return h;
                }
            }
            return null;
        }

        Dictionary<string, Hierarchy> _hierarchyByDimensionCodeU = new Dictionary<string, Hierarchy>();
        public Hierarchy getHierarchyByDimensionCode(string dimensionCode) {
            // Null, empty or whitespace-only codes return null without touching hierarchies. Other
            // codes are compared with the upper-cased dimensionDTO.code of each hierarchy.
            if (string.IsNullOrWhiteSpace(dimensionCode)) return null;
            string dimensionCodeU = dimensionCode.ToUpper();
            Hierarchy rtn;
            if (_hierarchyByDimensionCodeU.TryGetValue(dimensionCodeU, out rtn)) return rtn;
            foreach (Hierarchy h in hierarchies) {
                if (h.dimensionDTO.code.ToUpper().CompareTo(dimensionCodeU) == 0) {
                    _hierarchyByDimensionCodeU.Add(dimensionCodeU, h);
                    return h;
                }
            }
            return null;
        }

        Hierarchy _frequencyHierarchy;
        /// <summary>
        /// Memoizes the hierarchy with the frequency role. A null result is not stored, so a cube
        /// without one repeats the role lookup on each call.
        /// </summary>
        public Hierarchy getFrequencyHierarchy() {
            if (this._frequencyHierarchy != null) return _frequencyHierarchy;
            _frequencyHierarchy = getHierarchyByDimensionTypeRole(Constants.DimTypeRole_Frequency);
            return _frequencyHierarchy;
        }

        Hierarchy _timeHierarchy;
        public Hierarchy getTimeHierarchy() {
            if (this._timeHierarchy != null) return _timeHierarchy;
            _timeHierarchy = getHierarchyByDimensionTypeRole(Constants.DimTypeRole_Time);
            return _timeHierarchy;
        }

        Hierarchy _analysisHierarchy;
        public Hierarchy getAnalysisHierarchy() {
            if (this._analysisHierarchy != null) return _analysisHierarchy;
            _analysisHierarchy = getHierarchyByDimensionTypeRole(Constants.DimTypeRole_Analysis);
            return _analysisHierarchy;
        }

        Hierarchy _currencyHierarchy;
        public Hierarchy getCurrencyHierarchy() {
            if (this._currencyHierarchy != null) return _currencyHierarchy;
            _currencyHierarchy = getHierarchyByDimensionTypeRole(Constants.DimTypeRole_Currency);
            return _currencyHierarchy;
        }

        Hierarchy _accountHierarchy;
        public Hierarchy getAccountHierarchy() {
            if (this._accountHierarchy != null) return _accountHierarchy;
            _accountHierarchy = getHierarchyByDimensionTypeRole(Constants.DimTypeRole_Account);
            return _accountHierarchy;
        }

        Hierarchy _sourceHierarchy;
        public Hierarchy getSourceHierarchy() {
            if (this._sourceHierarchy != null) return _sourceHierarchy;
            _sourceHierarchy = getHierarchyByDimensionTypeRole(Constants.DimTypeRole_Source);
            return _sourceHierarchy;
        }

        Hierarchy _targetHierarchy;
        public Hierarchy getTargetHierarchy() {
            // A cube that is not writeable has no target hierarchy; that requires a writeable fact
            // set and an unlocked result.
            if (!this.isWriteable) return null;
            if (this.serverProvider == null) return null;

            TargetProviderInterface tpi = serverProvider.getTPI();
            if (tpi == null) return null;
            // The TPI reports -1 for "no target", first for the dimension and then for the
            // hierarchy within it.
            int targetDimension = tpi.getTargetDimension();
            if (targetDimension == -1) return null;
            int targetHierarchy = tpi.getTargetHierarchy(targetDimension);
            if (targetHierarchy == -1) {
                return null;
            }

            // The cached hierarchy is reused only while it still matches the TPI's current
            // dimension and hierarchy ids. If the target changes, the list is scanned again and
            // the cache is replaced.
            if (_targetHierarchy != null && _targetHierarchy.dimensionDTO.ID == targetDimension
                && _targetHierarchy.Id == targetHierarchy) {
                return _targetHierarchy;
            }

            foreach (Hierarchy h in hierarchies) {
                if (h.dimensionDTO.ID == targetDimension && h.Id == targetHierarchy) {
                    _targetHierarchy = h;
                    return h;
                }
            }

            return null;
        }

        /// <summary>
        /// Dimension type ids taken by server hierarchies; getHierarchies replaces this list before
        /// any client dimension type is allocated.
        /// </summary>
        private List<int> _serverHierarchyDimensionTypesAllocated=new List<int>();

        /// <summary>
        /// Loads the result metadata on first access from the FM Excel service, using this cube's
        /// Id and the provider's locale ids. A missing service or a failed call leaves _resultIDO
        /// null (the error is traced), so the next access tries the call again.
        /// </summary>
        private ResultIDO resultIDO {
            get {
                if (_resultIDO == null) {
                    FMExcelServiceInterface fmExcelService = serverProvider.getFMExcelService();
                    if (fmExcelService == null) return null;
                    int vcubeId = this.Id;
                    try {
                        getResultIDORequest req = new getResultIDORequest();
                        req.vcubeId = vcubeId;
                        req.localeIdList = serverProvider.getLocaleids();
                        _resultIDO = fmExcelService.getResultIDO(req).resultIDO;
                    } catch (Exception ex) {
                        Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                    }
                }
                return _resultIDO;
            }
        }

        public int getResultIdoUnTypedId() {
            // Returns the id of the result's VCubeIdo, or -1 when no result metadata can be
            // loaded.
            if (this.resultIDO != null && resultIDO != null) return resultIDO.VCubeIdo.id;
            return -1;
        }

        [XmlIgnore]
        public int writeableFactSetID {
            get {
                if (resultIDO == null) return -1;
                int writeableDimensionId = resultIDO.budgetFactSetId;
                if (writeableDimensionId == -1) return -1;
                return resultIDO.budgetFactSetId;
            }
        }

        [XmlIgnore]
        public bool creditsPositive {
            get {
                if (resultIDO == null) return false;
                return resultIDO.displayCreditsPositive;
            }
        }

        [XmlIgnore]
        public bool debitsPositive {
            get {
                if (resultIDO == null) return true;
                return resultIDO.displayDebitsPositive;
            }
        }

        [XmlIgnore]
        public bool isWriteable {
            get {
                if (writeableFactSetID == -1) return false;
                if (locked) return false;
                return true;
            }
        }

        [XmlIgnore]
        public bool locked {
            get {
                if (resultIDO == null) return false;
                return resultIDO.locked;
            }
        }

        [XmlIgnore]
        private DimHierDetails[] dhds {
            get {
                if (_dhds != null) return _dhds;
                ODCSWebServiceInterface vcubeService = serverProvider.getVCubes();
                if (vcubeService == null) return null;
                try {
                    DimHierDetails[] pdhds;
                    if (DataUniverse.dictDHDsByCube.TryGetValue(Id, out pdhds)) {
                        return pdhds;
                    }
                    VCubeDetailRequest detailsReq = new VCubeDetailRequest();
                    // Asks for basic details plus the default member labels of the dimensions and
                    // hierarchies, with an empty dim type id list. The axes of the first response
                    // become this cube's details.
                    detailsReq.dimTypeIds = new int[0];
                    detailsReq.options = Constants.VCubeDetailRequestFlag_Basic
                        | Constants.VCubeDetailRequestFlag_DimHierDfltMbrLabels;
                    detailsReq.vcubeId = Id;
                    getVCubeDetailsRequest req = new getVCubeDetailsRequest();
                    req.requestList = new VCubeDetailRequest[] { detailsReq };
                    req.localeIdList = serverProvider.getLocaleids();
                    VCubeResponse[] axes = vcubeService.getVCubeDetails(req);
                    _dhds = axes[0].axes;
                    // Stores the fetched details in the shared map, so other Cube instances with
                    // the same Id skip the service call.
                    DataUniverse.dictDHDsByCube.Add(Id, _dhds);
                } catch (System.Web.Services.Protocols.SoapException sex) {
                    // A SOAP fault whose message contains "ACCESSED_DENIED" is rethrown as
                    // FMSAccessDeniedException, so callers see access denial. Any other failure is
                    // traced and yields null.
                    if (sex.Message.Contains("ACCESSED_DENIED")) {
                        throw (new FMSAccessDeniedException(true));
                    }
                    Global.TraceException(sex, String.Empty, Global.DebugMessageLevel.Error);
                    return null;
                } catch (Exception ex) {
                    Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                    return null;
                }
                return _dhds;
            }
        }

        /// <summary>
        /// Lets a caller supply the details directly; the dhds getter then returns them without any
        /// service call.
        /// </summary>
        public void setDHDS(DimHierDetails[] dimHierDetails) {
            this._dhds = dimHierDetails;
        }

        /// <summary>
        /// Returns only the details not marked hidden. If dhds is null, the foreach throws, the
        /// catch traces the error and the method returns null rather than an empty array.
        /// </summary>
        public DimHierDetails[] getDimHierDetails() {
            ArrayList rtn = new ArrayList();
            try {
                foreach (DimHierDetails dhd in dhds) {
                    if (!dhd.hidden) {
                        rtn.Add(dhd);
                    }
                }
            } catch (Exception ex) {
                Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                return null;
            }
            return (DimHierDetails[])rtn.ToArray(typeof(DimHierDetails));
        }

        [XmlIgnore]
        public Hierarchy[] hierarchies {
            get {
                if (_hierarchies != null) return _hierarchies;
                _hierarchies = this.getHierarchies();
                return _hierarchies;
            }
        }

        public override string ToString() {
            // Falls back to Code when Name is null.
            return this.Name != null ? this.Name : this.Code;
        }

        /// <summary>
        /// Returns the first details entry with the given role. It returns null when there are no
        /// details or none matches; hidden entries are included here, unlike in the parameterless
        /// overload.
        /// </summary>
        public DimHierDetails getDimHierDetails(int dimTypeRole) {
            if (this.dhds == null || dhds.Length == 0) return null;
            foreach (DimHierDetails current in this.dhds) {
                if (current.dimTypeRole == dimTypeRole) return current;
            }
            return null;
        }

        public DimHierDetails getRateTypeDetails() {
            return getDimHierDetails(Constants.DimTypeRole_RateType);
        }

        public DimHierDetails getXRateTypeDetails() {
            return getDimHierDetails(Constants.DimTypeRole_XRateType);
        }

        public DimHierDetails getToCurrencyDetails() {
            return getDimHierDetails(Constants.DimTypeRole_ToCurrency);
        }

        private int timeDefaultReadMemberId {
            get {
                if (resultIDO == null) return 0;
                return resultIDO.timeDefaultReadMemberId;
            }
        }
    
        /// <summary>
        /// Asks the server for the member ids of the given dimension types (all of them in one
        /// request) and returns, for each axis keyed by its dimId, a dictionary used as a set of
        /// member ids. A null dimensionTypeIds array is sent as an empty one. A missing service, a
        /// service error, or a repeated member id or dimId (Add throws) all return null.
        /// </summary>
        public Dictionary<int, Dictionary<int, bool>> getMemberIdsForDimTypeIDs(int[] dimensionTypeIds) {
            Dictionary<int, Dictionary<int, bool>> rtn = new Dictionary<int, Dictionary<int, bool>>();
            ODCSWebServiceInterface ows = serverProvider.getVCubes();
            if (ows == null) return null;
            try {
                VCubeDetailRequest req = new VCubeDetailRequest();
                if (dimensionTypeIds != null) req.dimTypeIds = dimensionTypeIds;
                else req.dimTypeIds = new int[0];
                req.options = Constants.VCubeDetailRequestFlag_MemberIds;
                req.vcubeId = this.Id;
                getVCubeDetailsRequest dreq = new getVCubeDetailsRequest();
                dreq.requestList = new VCubeDetailRequest[] { req };
                dreq.localeIdList = serverProvider.getLocaleids();
                VCubeResponse[] responses = ows.getVCubeDetails(dreq);
                DimHierDetails[] axes = responses[0].axes;
                if (axes != null) {
                    foreach (DimHierDetails axis in axes) {
                        Dictionary<int, bool> mbrs = new Dictionary<int, bool>();
                        if (axis.mbrIds != null) {
                            foreach (int memberId in axis.mbrIds) {
                                mbrs.Add(memberId, true);
                            }
                        }
                        rtn.Add(axis.dimId, mbrs);
                    }
                }
            } catch (Exception ex) {
                Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                return null;
            }
            return rtn;
        }

        /// <summary>
        /// Builds one crossing from the tuples: position i holds the dimension type id of tuple i's
        /// hierarchy and the id of its member. Only the first character of the first returned cell
        /// type string is tested. A missing provider, no tuples, a failed call or an empty reply
        /// each count as "no formula".
        /// </summary>
        private bool hasFormula(TupleHM[] tuples) {
            if (this.serverProvider == null) return false;
            if (tuples == null || tuples.Length == 0) return false;
            CellTypeRequest ctr = new CellTypeRequest();
            ctr.vcubeId = Id;
            ctr.dimTypeIds = new int[tuples.Length];
            ctr.crossings = new Server.ODCS.Crossing[1];
            ctr.crossings[0] = new Server.ODCS.Crossing();
            ctr.crossings[0].mbrIds = new int[tuples.Length];
            for (int i = 0; i < tuples.Length; i++) {
                ctr.dimTypeIds[i] = tuples[i].hierarchy.dimensionTypeId;
                ctr.crossings[0].mbrIds[i] = tuples[i].member.Id;
            }
            string[] ct;
            try {
                ct = serverProvider.getODCS().getCellTypes(new CellTypeRequest[] { ctr });
            } catch (Exception ex) {
                Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                return false;
            }
            if (ct == null || ct.Length == 0) return false;
            string cts = ct[0];
            if (cts == null || cts.Length <= 0) return false;
            return Query.isCellTypeFormula(cts[0]);
        }

        /// <summary>
        /// The fact set check comes first, so a locked cube without a writeable fact set reports
        /// ResultHasNoWriteableFactSet, not LockedResult.
        /// </summary>
        public Constants.MemberWriteability fastCubeWritabilityChecks() {
            if (writeableFactSetID == -1) return Constants.MemberWriteability.ResultHasNoWriteableFactSet;
            if (locked) return Constants.MemberWriteability.LockedResult;
            return Constants.MemberWriteability.Writeable;
        }

        /// <summary>
        /// This overload treats roll-ups as not writable and skips the formula check, so it makes
        /// no getCellTypes call.
        /// </summary>
        public Constants.MemberWriteability getCellWriteability(TupleHM[] tuples) {
            return getCellWriteability(tuples, false, true);
        }
        /// <summary>
        /// Starts from the cube-level result and, while it is Writeable, checks each non-filter
        /// tuple. Display hierarchies are unwrapped to their metadata hierarchy first. The loop
        /// stops at the first tuple that is not writeable and returns that value; if every tuple
        /// passes, it returns Writeable.
        /// </summary>
        public Constants.MemberWriteability getCellWriteability(TupleHM[] tuples,
            bool rollUpsWritable, bool skipFormulaCheck = false) {
            Constants.MemberWriteability rtn = this.fastCubeWritabilityChecks();
            if (rtn == Constants.MemberWriteability.Writeable) {//we are passing the basic checks
                if (!skipFormulaCheck && hasFormula(tuples)) return Constants.MemberWriteability.CrossingHasFormula;

                if (tuples != null) {
                    foreach (TupleHM tuple in tuples) {
                        Hierarchy h;
                        if (tuple.hierarchy is QueryHierarchy.DisplayHierarchy) {
                            h = ((QueryHierarchy.DisplayHierarchy)tuple.hierarchy).metaDataHierarchy;
                        } else h = tuple.hierarchy;

                        if (!h.isFilter()) {
                            rtn = Query.getMemberWriteabilityWithRollUp(this, h,
                                tuple.member, rollUpsWritable, serverProvider.getTPI());
                            // A measure that may only be written for a newly added detail member
                            // is upgraded to Writeable when the crossing contains such a member.
                            // Otherwise the loop breaks on that value.
                            if (rtn == Constants.MemberWriteability.MeasureWriteableOnlyIfDetailMemberNewlyAdded
                                && hasNewlyAddedDetailMember(tuples)){
                                rtn = Constants.MemberWriteability.Writeable;
                            }
                            if (rtn != Constants.MemberWriteability.Writeable) break;
                        }
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// Only a SupplementalTableCube with a detail hierarchy can return true. Only the first
        /// tuple on the detail hierarchy's dimension type is checked: its member must carry the
        /// NewlyAdded bit in memberState. Further tuples are not examined.
        /// </summary>
        public bool hasNewlyAddedDetailMember(TupleHM[] tuples) {
            if (!(this is SupplementalTableCube)) return false;
            ClientDetailHierarchy clientDetailHierarchy = ((SupplementalTableCube)this).getDetailHierarchy();
            if (clientDetailHierarchy == null) return false;
            for (int i = 0; i < tuples.Length; i++) {
                if (tuples[i].hierarchy.dimensionTypeId == clientDetailHierarchy.dimensionTypeId) {
                    SupplementalDataDetailMember mbr = clientDetailHierarchy.getSupplementalDataDetailMember(tuples[i].member);
                    if (mbr != null
                        && (mbr.memberState & SupplementalDataDetailMember.MemberState_NewlyAdded) == SupplementalDataDetailMember.MemberState_NewlyAdded) {
                        return true;
                    }
                    // The search ends at the first tuple on the detail dimension type, whether or
                    // not its member is newly added.
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// dimIds and mbrIds are parallel arrays of equal, non-zero length. Each dimension id is
        /// matched against dimensionDTO.ID of the first hierarchy that has it, and the member is
        /// looked up in that hierarchy. One unknown dimension or member makes the whole result
        /// null.
        /// </summary>
        public TupleHM[] getTuples(int[] dimIds, int[] mbrIds) {
            if (dimIds == null || dimIds.Length == 0) return null;
            if (mbrIds == null || mbrIds.Length == 0) return null;
            if (dimIds.Length != mbrIds.Length) return null;
            ArrayList tuples = new ArrayList();
            for (int i = 0; i < dimIds.Length; i++) {
                Hierarchy h = null;
                foreach (Hierarchy aHierarchy in this.hierarchies) {
                    if (aHierarchy.dimensionDTO.ID == dimIds[i]) {
                        h = aHierarchy;
                        break;
                    }
                }
                if (h == null) return null;
                Member m = h.getMember(mbrIds[i]);
                if (m == null) return null;
                tuples.Add(new TupleHM(m, h, ""));
            }
            return (TupleHM[])tuples.ToArray(typeof(TupleHM));
        }

        /// <summary>
        /// Finds the client-side member property hierarchy attached to the given server hierarchy,
        /// matched by dimension type id. Its attribute code must equal propertyMemberCode ignoring
        /// case. Non-server or null inputs and empty codes give null.
        /// </summary>
        public MemberPropertyHierarchy getMemberPropertyHierarchy(Hierarchy serverHierarchy,
            String propertyMemberCode) {
            if (serverHierarchy == null || !serverHierarchy.isServer()) return null;
            if (propertyMemberCode == null || propertyMemberCode.Length <= 0) return null;
            foreach (Hierarchy h in hierarchies) {
                if (!h.isServer() && h is MemberPropertyHierarchy) {
                    MemberPropertyHierarchy mph = (MemberPropertyHierarchy)h;
                    if (mph.serverHierarchy.dimensionTypeId == serverHierarchy.dimensionTypeId
                        && mph.attributeCode.ToUpper().CompareTo(propertyMemberCode.ToUpper()) == 0) {
                        return mph;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The order of steps matters. The server hierarchies are loaded and their ids recorded
        /// first, and the three client counters are reset after that. Only then are the client
        /// hierarchies built, because they draw ids from the allocators, which skip the recorded
        /// server ids.
        /// </summary>
        private Hierarchy[] getHierarchies() {
            List<Hierarchy> hierarchies = new List<Hierarchy>();

            Hierarchy[] serverHierarchies = getServerHierarchies();
            if (serverHierarchies != null && serverHierarchies.Length > 0) {
                hierarchies.AddRange(serverHierarchies);
            }
            _serverHierarchyDimensionTypesAllocated = new List<int>();
            _serverDimensionIdsAL = new List<int>();
            _serverHierarchyIdsAL = new List<int>();
            if (serverHierarchies != null && serverHierarchies.Length > 0) {
                foreach (Hierarchy h in serverHierarchies) {
                    _serverHierarchyDimensionTypesAllocated.Add(h.dimensionTypeId);
                    _serverDimensionIdsAL.Add(h.dimensionDTO.ID);
                    _serverHierarchyIdsAL.Add(h.DTO.ID);
                }
            }

            _clientHierarchyDimensionType = Int32.MaxValue - 1;
            _clientDimensionId = Int32.MaxValue - 1;
            _clientHierarchyId = Int32.MaxValue - 1;

            Hierarchy[] clientHierarchies = getClientHierarchies(serverHierarchies);
            if (clientHierarchies != null && clientHierarchies.Length > 0) {
                hierarchies.AddRange(clientHierarchies);
            }
            return hierarchies.ToArray();
        }

        /// <summary>
        /// Turns the cube's dimension/hierarchy details into one server Hierarchy per HierarchyDTO,
        /// with a metadata fetcher, type information and pinned as-of time for each. Time
        /// hierarchies also get their leaf members and default read member, and every hierarchy may
        /// get a default write member. Display strings for the default members are preloaded before
        /// returning.
        /// </summary>
        protected virtual Hierarchy[] getServerHierarchies() {
            if (serverProvider == null) return null;
            try {
                // The cast only checks that DTO is a VCubeDTO; a failure is traced and processing
                // continues.
                VCubeDTO vcubeDTO = (VCubeDTO)this.DTO;
            } catch (Exception ex) {
                Global.TraceException(ex, "in Cube:getHierarchies", Global.DebugMessageLevel.Error);
            }

            VCubeComponentDTOHolder dtoHolder = null;
            try {
                // Access denial from the dhds getter propagates to the caller. Any other
                // conversion failure, or a null holder, gives null.
                dtoHolder = VCubeComponentDTOHolder.convert(dhds);
                if (dtoHolder == null) return null;
            } catch (FMSAccessDeniedException fmex) {
                throw (fmex);
            } catch (Exception ex) {
                Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                return null;
            }

            DimensionDTO[] dimensionDtos = dtoHolder.dimensionDTOs;
            HierarchyDTO[] hierarchyDtos = dtoHolder.hierarchyDTOs;
            int[] dimensionTypes = dtoHolder.dimensionTypes;
            int[] dimensionTypeRoles = dtoHolder.dimensionTypeRoles;
            string[] dimensionTypeCodes = dtoHolder.dimensionTypeCodes;
            string[] dimensionTypeNames = dtoHolder.dimensionTypeNames;
            string[] dimensionTypeDescriptions = dtoHolder.dimensionTypeDescriptions;
            long[] pinnedDateTimes = dtoHolder.pinnedDateTimes;

            long currentDateTime = -1;
            // Entries marked MetadataPinnedDate_NonConstant are replaced with the server's current
            // time. The time is fetched on the first such entry and reused afterwards. If the
            // fetch fails, the entry gets -1 and the next marked entry tries the call again.
            for (int i = 0; i < pinnedDateTimes.Length; i++) {
                if (pinnedDateTimes[i] == Constants.MetadataPinnedDate_NonConstant) {
                    if (currentDateTime == -1) {
                        ODCSWebServiceInterface odcs = serverProvider.getODCS();
                        if (odcs != null) {
                            try {
                                getCurrentDateTimeResponse dtr = new getCurrentDateTimeResponse();
                                currentDateTime = odcs.getCurrentDateTime(odcs).currentDateTime;
                            } catch (Exception ex) {
                                Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                            }
                        }
                    }
                    pinnedDateTimes[i] = currentDateTime;
                }
            }
            // Fetchers prepared from the cube info are keyed by dimension type. A hierarchy whose
            // type has no prepared fetcher gets its own fetcher, built from its role, type,
            // hierarchy id and pinned time.
            Dictionary<int, MetadataFetcher> fetchers = MetadataFetcher.initializeFromCubeInfo(serverProvider, this.Id, dtoHolder, dhds);
            ArrayList hierarchies = new ArrayList();
            for (int i = 0; i < hierarchyDtos.Length; i++) {
                HierarchyDTO hdto = hierarchyDtos[i];
                Hierarchy h = null;
                if (_hierarchies != null) {
                    Global.DebugMessage("*****************************", Global.DebugMessageLevel.Info);
                    Global.DebugMessage("****** I NEVER THOUGHT WE'D GET IN HERE -- Cube's getHierarchies with existing hierarchies!",
                        Global.DebugMessageLevel.Info);
                    Global.DebugMessage("*****************************", Global.DebugMessageLevel.Info);
                    //this below code can never execute at the moment, as it is only executed on the first fetch
                    foreach (Hierarchy aHierarchy in _hierarchies) {
                        if (aHierarchy.Id == hdto.ID && aHierarchy.dimensionDTO.ID == dimensionDtos[i].ID) {
                            h = aHierarchy;
                        }
                    }
                }
                if (h == null) {
                    // Entry i of every holder array describes hierarchy i, so these arrays have to
                    // stay aligned with hierarchyDtos.
                    int hierarchyDimensionTypeRole = dimensionTypeRoles[i];
                    int hierarchyDimensionType = dimensionTypes[i];
                    long pinnedDateTime = pinnedDateTimes[i];

                    MetadataFetcher fetcher;
                    if (!fetchers.TryGetValue(hierarchyDimensionType, out fetcher)) {
                        fetcher = new MetadataFetcher(serverProvider, this.Id,
                            hierarchyDimensionTypeRole, hierarchyDimensionType, hdto.ID,
                            pinnedDateTime);
                    }
                    h = new Hierarchy(hdto.code, this.serverProvider, this.Id, fetcher);
                    h.dmHash = this.dmHash;
                    h.DTO = new HierarchyDTO();
                    h.Code = hdto.code;
                    h.Description = hdto.description;
                    h.Id = hdto.ID;
                    h.Name = hdto.name;
                    h.dimensionDTO = dimensionDtos[i];
                    h.setHierarchyType(Hierarchy.HierarchyType.Server);
                    h.dimensionTypeId = hierarchyDimensionType;
                    h.dimensionTypeRole = hierarchyDimensionTypeRole;
                    h.dimensionTypeCode = dimensionTypeCodes[i];
                    h.dimensionTypeName = dimensionTypeNames[i];
                    h.dimensionTypeDescription = dimensionTypeDescriptions[i];
                    // Time hierarchies also get their leaf members and the result's default read
                    // member. Both need result metadata, and a failed leaf-member call is traced
                    // and skipped.
                    if (h.dimensionTypeRole == Constants.DimTypeRole_Time) {
                        int vCubeId = this.Id;
                        try {
                            if (this.resultIDO != null) {
                                getTimeLeafMembersRequest req = new getTimeLeafMembersRequest();
                                req.vcubeId = vCubeId;
                                h.leafMembers = this.serverProvider.getFMExcelService().getTimeLeafMembers(req);
                            }
                        } catch (Exception ex) {
                            Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                        }
                        if (this.resultIDO != null) {
                            h.setDefaultReadMemberId(this.resultIDO.timeDefaultReadMemberId);
                        }
                    }
                    h.asof = pinnedDateTime;
                }

                hierarchies.Add(h);
            }
            // Fetches default write members for all hierarchies in one call, with the dimension
            // ids in list order. The reply is applied by position only when its length equals the
            // number of hierarchies; otherwise no defaults are set.
            if (this.resultIDO != null) {
                try {
                    int[] writeMemberArray = null;
                    ArrayList dimensionIds = new ArrayList();
                    for (int i = 0; i < hierarchies.Count; ++i) {
                        dimensionIds.Add(((Hierarchy)hierarchies[i]).dimensionDTO.ID);
                    }
                    try {
                        getWriteMemberArrayRequest req = new getWriteMemberArrayRequest();
                        req.resultId = this.resultIDO.id;
                        req.dimensionIdList = (int[])dimensionIds.ToArray(typeof(int));
                        writeMemberArray = this.serverProvider.getFMExcelService().getWriteMemberArray(req);
                    } catch (Exception ex) {
                        Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                    }
                    if (writeMemberArray != null && writeMemberArray.Length == hierarchies.Count) {
                        for (int i = 0; i < hierarchies.Count; i++) {
                            ((Hierarchy)hierarchies[i]).setDefaultWriteMemberId(writeMemberArray[i]);
                        }
                    }
                } catch (Exception ex) {
                    Global.TraceException(ex, String.Empty, Global.DebugMessageLevel.Error);
                }
            }

            Hierarchy[] rtn = (Hierarchy[])hierarchies.ToArray(typeof(Hierarchy));
            // Preloads display strings for the default members of the new server hierarchies
            // before the list is returned.
            fetchDefaultMembers(rtn.ToList());
            return rtn;
        }

        /// <summary>
        /// Collects, for each server hierarchy, its default read member id and, when different, its
        /// default write member id. The Source-role hierarchy gets only the read id plus the
        /// default write member by code. The ids and codes are then resolved in one
        /// fetchMemberStrings call. Dimension type ids have to be unique among the server
        /// hierarchies, since a repeat makes Add or ToDictionary throw.
        /// </summary>
        public void fetchDefaultMembers(List<Hierarchy> hierarchies, 
            MetaDataEntity.DisplayMode displayMode = DisplayMode.Code) {

            if (hierarchies == null || hierarchies.Count <= 0) return;
            
            hierarchies = hierarchies.Where(hierarchy => hierarchy.isServer()).ToList();

            Hierarchy analysisHierarchy = null;
            Dictionary<int, List<int>> memberIdsByDimensionTypeId = new Dictionary<int, List<int>>();
            foreach (Hierarchy hierarchy in hierarchies) {
                if (hierarchy.dimensionTypeRole == Constants.DimTypeRole_Source)
                    analysisHierarchy = hierarchy;

                List<int> memberIds = new List<int>();

                int readMemberId = hierarchy.getReadDefaultMemberID();
                memberIds.Add(readMemberId);

                // For the Source-role hierarchy the write default is requested by code
                // (AdjustmentType_Default_Write_Member) below, not by id.
                if (hierarchy != analysisHierarchy) {
                    int writeMemberId = hierarchy.getWriteDefaultMemberID();
                    if (readMemberId != writeMemberId) memberIds.Add(writeMemberId);
                }

                memberIdsByDimensionTypeId.Add(hierarchy.dimensionTypeId, memberIds);
            }

            Dictionary<int, List<string>> memberCodesByDimensionTypeId = new Dictionary<int, List<string>>();
            if(analysisHierarchy != null)
                memberCodesByDimensionTypeId.Add(analysisHierarchy.dimensionTypeId, new[]{Constants.AdjustmentType_Default_Write_Member}.ToList());

            Dictionary<int, MetaDataEntity.DisplayMode> displayModesByDimensionTypeId =
                hierarchies.ToDictionary(h => h.dimensionTypeId, h => displayMode);

            fetchMemberStrings(hierarchies, memberCodesByDimensionTypeId, memberIdsByDimensionTypeId, displayModesByDimensionTypeId);
        }

        /// <summary>
        /// A null hierarchy list means every hierarchy of the cube, which can build the list.
        /// </summary>
        public void fetchMemberStrings(List<Hierarchy> hierarchies = null,
            Dictionary<int, List<string>> memberCodesByDimensionTypeId = null,
            Dictionary<int, List<int>> memberIdsByDimensionTypeId = null,
            Dictionary<int, MetaDataEntity.DisplayMode> displayModesByDimensionTypeId = null) {

            if (hierarchies == null) hierarchies = this.hierarchies.ToList();

            MetadataFetcher.fetchMemberStrings(serverProvider, Id, Cube.getHierarchyMetadataFetchers(hierarchies),
             memberCodesByDimensionTypeId, memberIdsByDimensionTypeId, displayModesByDimensionTypeId);
        }

        /// <summary>
        /// Hierarchies without a metadata fetcher are left out; a repeated dimension type id makes
        /// ToDictionary throw.
        /// </summary>
        public static Dictionary<int,MetadataFetcher> getHierarchyMetadataFetchers(List<Hierarchy> hierarchies) {
            return hierarchies.Where(h => h.getMetadataFetcher() != null).ToDictionary(h => h.dimensionTypeId, h => h.getMetadataFetcher());
        }

        /// <summary>
        /// Drops the CTAElimBehavior and BookCurrency properties, so no member property hierarchy
        /// is created for them.
        /// </summary>
        private static bool isValidMemberProperty(PropertyDetails propertyDetails) {
            if (propertyDetails == null) return false;
            if (propertyDetails.code.CompareTo("CTAElimBehavior") == 0) return false;
            if (propertyDetails.code.CompareTo("BookCurrency") == 0) return false;
            return true;
        }

        /// <summary>
        /// Unpacks the hierarchies into parallel arrays in the same order, so the responses and
        /// requests line up with serverHierarchies by index.
        /// </summary>
        private HierarchyMemberPropertyResponse[] getHierarchyMemberProperties(Hierarchy[] serverHierarchies,
            out HierarchyMemberPropertyRequest[] requests) {
            if (serverHierarchies == null || serverHierarchies.Length == 0) {
                requests = null;
                return null;
            }
            int count = serverHierarchies.Length;
            int[] hierarchyIds = new int[count];
            int[] dimensionTypeIds = new int[count];
            int[] dimensionTypeRoles = new int[count];
            long[] asofs = new long[count];
            for(int i=0; i<count; i++) {
                Hierarchy h = serverHierarchies[i];
                hierarchyIds[i] = h.Id;
                dimensionTypeIds[i] = h.dimensionTypeId;
                dimensionTypeRoles[i] = h.dimensionTypeRole;
                asofs[i] = h.asof;
            }
            return Cube.getHierarchyMemberProperties(hierarchyIds, dimensionTypeIds, dimensionTypeRoles,
                 asofs, this.serverProvider, out requests);
        }

        /// <summary>
        /// Same as the private overload but drops the requests.
        /// </summary>
        internal static HierarchyMemberPropertyResponse[] getHierarchyMemberProperties(int[] hierarchyIds,
            int[] dimensionTypeIds, int[] dimensionTypeRoles, long[] asofs, ServerProviderInterface spi) {
            HierarchyMemberPropertyRequest[] requests;
            return Cube.getHierarchyMemberProperties(hierarchyIds, dimensionTypeIds, dimensionTypeRoles,
                 asofs, spi, out requests);
        }

        /// <summary>
        /// Hierarchies with the supplemental role get no request. The requests and responses are
        /// put back at their original indexes, and skipped positions stay null. For example, with 3
        /// hierarchies where index 1 is supplemental, listI is [0,2], two responses come back and
        /// land in rtn[0] and rtn[2]. Service exceptions are not caught here.
        /// </summary>
        private static HierarchyMemberPropertyResponse[] getHierarchyMemberProperties(int[] hierarchyIds,
            int[] dimensionTypeIds, int[] dimensionTypeRoles, long[] asofs, ServerProviderInterface spi,
            out HierarchyMemberPropertyRequest[] requests) {
            if (hierarchyIds == null || hierarchyIds.Length == 0) {
                requests = null;
                return null;
            }
            int count = hierarchyIds.Length;
            requests = new HierarchyMemberPropertyRequest[count];
            HierarchyMemberPropertyResponse[] rtn = new HierarchyMemberPropertyResponse[count];
            List<int> listI = new List<int>(count);
            for (int i = 0; i < count; i++) {
                if (dimensionTypeRoles[i] == Constants.DimTypeRole_Supplemental) continue;
                listI.Add(i);
            }
            // If every hierarchy is supplemental, all-null arrays of the full length are returned
            // without calling the service.
            if (listI.Count <= 0) return rtn;
            List<HierarchyMemberPropertyRequest> listR=new List<HierarchyMemberPropertyRequest>(listI.Count);
            foreach (int i in listI) {
                HierarchyMemberPropertyRequest r=new HierarchyMemberPropertyRequest();
                r.asof = asofs[i];
                r.dimTypeId = dimensionTypeIds[i];
                r.hierarchyId = hierarchyIds[i];
                listR.Add(r);
            }
            getHierarchyMemberPropertiesRequest req = new getHierarchyMemberPropertiesRequest();
            req.requestList = listR.ToArray();
            req.localeIdList = spi.getLocaleids();
            HierarchyMemberPropertyResponse[] responses = spi.getODCS().getHierarchyMemberProperties(req);
            if (responses == null || responses.Length == 0) return rtn;
            // A full-length reply is used as is; this is the case where no hierarchy was skipped.
            if (responses.Length == count) {
                requests = listR.ToArray();
                rtn = responses;
            } else {
                for (int i = 0; i < responses.Length; i++) {
                    requests[listI[i]] = listR[i];
                    rtn[listI[i]] = responses[i];
                }
            }

            // Removes the excluded properties from every response, using isValidMemberProperty.
            for (int i = 0; i < rtn.Length; i++) {
                HierarchyMemberPropertyResponse rspns = rtn[i];
                if (rspns == null) continue;
                PropertyDetails[] properties = rspns.properties;
                if (properties == null || properties.Length == 0) continue;
                rspns.properties = properties
                                   .Where(pd => Cube.isValidMemberProperty(pd))
                                   .ToArray();
            }
            return rtn;
        }

        /// <summary>
        /// Fetches the member properties of the server hierarchies, caches each response on its
        /// hierarchy, and creates one member property hierarchy per property. If the responses
        /// don't line up one-to-one with serverHierarchies, only the test hierarchies are returned.
        /// </summary>
        protected virtual Hierarchy[] getClientHierarchies(Hierarchy[] serverHierarchies) {
            if (serverHierarchies == null || serverHierarchies.Length == 0) return new Hierarchy[0];
            List<Hierarchy> rtn = new List<Hierarchy>(serverHierarchies.Length);

            HierarchyMemberPropertyRequest[] requests;
            HierarchyMemberPropertyResponse[] resps = this.getHierarchyMemberProperties(serverHierarchies, out requests);

            if (resps == null || resps.Length == 0 || resps.Length != serverHierarchies.Length) {
                rtn.AddRange(getClientTestHierarchies());
                return rtn.ToArray();
            }
            int count = resps.Length;

            // Responses are cached per hierarchy only when the requests line up too. Null entries
            // (supplemental hierarchies) are skipped.
            if (requests != null && requests.Length == count) {
                for (int i = 0; i < count; i++) {
                    HierarchyMemberPropertyResponse resp = resps[i];
                    if (resp == null) continue;
                    HierarchyMemberPropertyRequest request = requests[i];
                    if (request == null) continue;
                    Hierarchy serverHierarchy = serverHierarchies[i];
                    if (serverHierarchy == null) continue;
                    serverHierarchy.cacheMemberPropertyCall(request, resp);
                }
            }

            //create the outline
            for (int i = 0; i < count; i++) {
                HierarchyMemberPropertyResponse resp = resps[i];
                if (resp == null) continue;
                PropertyDetails[] properties = resp.properties;
                if (properties == null || properties.Length == 0) continue;
                for (int j = 0; j < properties.Length; j++) {
                    PropertyDetails propertyDetails = properties[j];
                    if (propertyDetails == null) continue;
                    Hierarchy serverHierarchy = serverHierarchies[i];
                    // C# evaluates the arguments left to right, so each property takes a fresh
                    // dimension type, then dimension id, then hierarchy id from the client
                    // allocators.
                    Hierarchy mph = createMemberPropertyHierarchy(propertyDetails.code,
                            propertyDetails.name, propertyDetails.description, propertyDetails.id, serverHierarchy,
                            getClientHierarchyDimensionType(), (Constants.PropertyTypes)propertyDetails.type,
                            getClientDimensionId(), getClientHierarchyId());
                    rtn.Add(mph);
                    try {
                        // Maps "dimensionTypeCode.propertyName" to the new hierarchy's dimension
                        // type code when they differ, and the first mapping for a key is kept. For
                        // example, "ACCT.Region" might map to the created code.
                        // getCorrectMemberAttributeHierarchyCode uses this map.
                        string key = serverHierarchy.dimensionTypeCode + "." + propertyDetails.name;
                        string val = mph.dimensionTypeCode;
                        if (val.CompareTo(key) != 0) {
                            if (_dictPropertyCodesByNames == null) {
                                _dictPropertyCodesByNames = new Dictionary<string, string>();
                            }
                            if (!_dictPropertyCodesByNames.ContainsKey(key)) {
                                _dictPropertyCodesByNames.Add(key, val);
                            }
                        }
                    } catch (Exception) {
                        Global.DebugMessage("Failed to create mapping of an old member attribute code to new.",
                            Global.DebugMessageLevel.Warn);
                    }
                }
            }
            
            rtn.AddRange(getClientTestHierarchies());
            return rtn.ToArray();
        }

        /// <summary>
        /// Adds test hierarchies only when the HierarchyTest config setting equals "true", ignoring
        /// case. It builds three pairs, each a ClientTestHierarchy and an attribute hierarchy
        /// attached to it, and both draw ids from the client allocators.
        /// </summary>
        private List<Hierarchy> getClientTestHierarchies() {
            List<Hierarchy> rtn = new List<Hierarchy>();
            if (Global.getConfigSetting("HierarchyTest").ToLower().CompareTo("true") == 0) {
                int _maxLocalHierarchy = 3;
                for (int i = 0; i < _maxLocalHierarchy; i++) {
                    ClientTestHierarchy ctH = new ClientTestHierarchy("LHCode" + i, this.serverProvider, this.Id,
                        Constants.DimTypeID_Client_Test_Hierarchy_Start, false,
                        Constants.DimTypeRole_CMBS_Factset+1+i);
                    ctH.dmHash = dmHash;
                    ctH.DTO = new HierarchyDTO();
                    ctH.Code = "LHCode" + i;
                    ctH.Description = "LHDesc" + i;
                    ctH.Id = i + 1;
                    ctH.Name = "LHName" + i;
                    ctH.dimensionDTO = new DimensionDTO();
                    ctH.dimensionDTO.code = "LHDCode" + i;
                    ctH.dimensionDTO.description = "LHDDesc" + i;
                    // The test dimensions get ids -1000, -999 and -998.
                    ctH.dimensionDTO.ID = -1000 + i;
                    ctH.dimensionDTO.name = "LHDName" + i;
                    ctH.setHierarchyType(Hierarchy.HierarchyType.ClientTest);
                    ctH.dimensionTypeId = getClientHierarchyDimensionType();
                    ctH.dimensionTypeRole = Constants.DimTypeRole_ClientTest;
                    ctH.dimensionTypeCode = "LHDTCode" + i;
                    ctH.dimensionTypeName = "LHDTName" + i;
                    ctH.dimensionTypeDescription = "LHDTDesc" + i;
                    ctH.asof = 0;
                    rtn.Add(ctH);
                    int id = Constants.DimTypeID_Test_Hierarchy_Start + 1 + i;
                    int propertyType = Constants.PropertyType_Local_Hierarchy_Attribute_General;
                    ClientTestAttributeHierarchy cleaH = new ClientTestAttributeHierarchy("LHAttributeCode" + i,
                        "LHAttributeName" + i, "LHAttributeDescription" + i, ctH, serverProvider,id,
                        dmHash, getClientHierarchyDimensionType(), 
                        propertyType, getClientDimensionId(),getClientHierarchyId());
                    rtn.Add(cleaH);
                }
            }
            return rtn;
        }

        /// <summary>
        /// Returns every hierarchy, server and client, with no filtering.
        /// </summary>
        public Hierarchy[] getVisibleHierarchies() {
            return hierarchies;
        }

        /// <summary>
        /// Filled only while getClientHierarchies builds member property hierarchies.
        /// </summary>
        Dictionary<string, string> _dictPropertyCodesByNames=new Dictionary<string, string>();

        /// <summary>
        /// Translates a "dimensionTypeCode.propertyName" key to the member attribute hierarchy code
        /// and returns the input unchanged when there is no mapping. The hierarchies check comes
        /// first because reading it builds the hierarchy list, which fills
        /// _dictPropertyCodesByNames.
        /// </summary>
        public string getCorrectMemberAttributeHierarchyCode(string old) {
            if (old == null || old.Length <= 0) return old;
            if (this.hierarchies == null || this.hierarchies.Length == 0) return old;
            if (this._dictPropertyCodesByNames == null) return old;
            if (!this._dictPropertyCodesByNames.ContainsKey(old)) return old;
            return this._dictPropertyCodesByNames[old];
        }
    }
}
