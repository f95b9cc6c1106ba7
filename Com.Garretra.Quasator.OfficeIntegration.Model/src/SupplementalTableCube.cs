/*
 * Builds a cube over a source cube by taking one detail hierarchy and one measure hierarchy out of
 * the source, matched by dimension type code. Those two are replaced with client detail and
 * measure hierarchies tied to a supplemental data provider. getServerHierarchies picks the two
 * source hierarchies and keeps the source's other server hierarchies. getClientHierarchies needs
 * those picks; it wraps them and resolves the configured measure codes through the provider, table
 * metadata or the source hierarchy. A result stored by setPreviousQueryResult backs the
 * value-index conversions.
 */
using System.Web.Services;
using System.Xml.Serialization;
using System;

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Com.Garretra.Quasator.OfficeIntegration.Server;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class SupplementalTableCube : Cube
    {
        private Cube _sourceCube;
        private SupplementalDataProviderInterface _supplementalDataProviderInterface;

        private string _detailDimensionTypeCode;
        private string _measureDimensionTypeCode;
        /// <summary>
        /// Their order sets the order of the resolved measure members;
        /// setSupplementalDataMeasureMembers replaces them.
        /// </summary>
        private string[] _measureMemberCodes;

        private int _scheduleId;

        /// <summary>
        /// Null until setPreviousQueryResult runs; the value-index lookups return null or -1 while
        /// it is unset.
        /// </summary>
        private SupplementalDataCubeValues _previousQueryResult;

        /// <summary>
        /// Set only by getServerHierarchies, and only when it finds both hierarchies.
        /// </summary>
        private Hierarchy _sourceDetailHierarchy;
        private Hierarchy _sourceMeasureHierarchy;

        /// <summary>
        /// Lazily filled caches for getDetailHierarchy and getMeasureHierarchy.
        /// </summary>
        private ClientDetailHierarchy _detailHierarchy;
        private ClientMeasureHierarchy _measureHierarchy;

        [XmlIgnore]
        public SupplementalDataProviderInterface supplementalDataProviderInterface       { get { return _supplementalDataProviderInterface; } }

        [XmlIgnore]
        public int scheduleId        { 
        	get { return _scheduleId; }
            set { _scheduleId = value; } 
        }

        public Hierarchy sourceDetailHierarchy       { get { return _sourceDetailHierarchy; } }
        public Hierarchy sourceMeasureHierarchy { get { return _sourceMeasureHierarchy; } }

        public SupplementalTableCube(string name, ServerProviderInterface serverProvider, SupplementalDataProviderInterface supplementalDataProviderInterface,
            string detailDimensionTypeCode, string measureDimensionTypeCode, string[] measureMemberCodes, Cube sourceCube)
            : base(name, serverProvider)
        {
            _supplementalDataProviderInterface = supplementalDataProviderInterface;
            _detailDimensionTypeCode = detailDimensionTypeCode;
            _measureDimensionTypeCode = measureDimensionTypeCode;
            _measureMemberCodes = measureMemberCodes;
            _sourceCube = sourceCube;
        }

        /// <summary>
        /// Caches the first ClientDetailHierarchy found; a null result is not cached, so a later
        /// call scans again.
        /// </summary>
        public ClientDetailHierarchy getDetailHierarchy()
        {
            if (_detailHierarchy != null)
            {
                return _detailHierarchy;
            }

            foreach (Hierarchy hier in hierarchies)
            {
                if (hier is ClientDetailHierarchy)
                {
                    _detailHierarchy = (ClientDetailHierarchy)hier;
                    return _detailHierarchy;
                }
            }
            return null;
        }

        public ClientMeasureHierarchy getMeasureHierarchy()
        {
            if (_measureHierarchy != null)
            {
                return _measureHierarchy;
            }

            foreach (Hierarchy hier in hierarchies)
            {
                if (hier is ClientMeasureHierarchy)
                {
                    _measureHierarchy = (ClientMeasureHierarchy)hier;
                    return _measureHierarchy;
                }
            }
            return null;
        }

        public string getStringFromValueIndex(int index)
        {
            if (_supplementalDataProviderInterface == null)
            {
                return null;
            }
            // Reading the field once means the null check and the call use the same object even if
            // setPreviousQueryResult runs in between.
            SupplementalDataCubeValues previousQueryResult = _previousQueryResult;
            if (previousQueryResult == null)
            {
                return null;
            }
            return previousQueryResult.getStringFromValueIndex(index);
        }

        /// <summary>
        /// Returns -1 when there is no provider or no stored result; otherwise the stored result
        /// decides.
        /// </summary>
        public int getValueIndexFromString(string newValue)
        {
            if (_supplementalDataProviderInterface == null)
            {
                return -1;
            }
            SupplementalDataCubeValues previousQueryResult = _previousQueryResult;
            if (previousQueryResult == null)
            {
                return -1;
            }
            return previousQueryResult.getValueIndexFromString(newValue);
        }

        /// <summary>
        /// Each early return hands back the source cube's whole array, detail and measure included,
        /// and leaves the source fields with whatever an earlier call stored.
        /// </summary>
        protected override Hierarchy[] getServerHierarchies()
        {
            Hierarchy[] viewHierarchies = _sourceCube.hierarchies;

            if (_supplementalDataProviderInterface == null)
            {
                return viewHierarchies;
            }

            if (_detailDimensionTypeCode == null || _detailDimensionTypeCode.Length <= 0)
            {
                return viewHierarchies;
            }

            if (_measureDimensionTypeCode == null || _measureDimensionTypeCode.Length <= 0)
            {
                return viewHierarchies;
            }

            ArrayList serverHierarchyAL = new ArrayList();
            Hierarchy detailDimHierarchy = null;
            Hierarchy measureDimHierarchy = null;
            foreach (Hierarchy hier in viewHierarchies)
            {
                // Only the first match for each code is taken, using culture-sensitive
                // string.CompareTo. A later hierarchy with the detail code falls through to the
                // measure and isServer checks, and non-server hierarchies other than the two are
                // dropped.
                if (detailDimHierarchy == null && hier.dimensionTypeCode.CompareTo(_detailDimensionTypeCode) == 0)
                {
                    detailDimHierarchy = hier;
                }
                else if (measureDimHierarchy == null && hier.dimensionTypeCode.CompareTo(_measureDimensionTypeCode) == 0)
                {
                    measureDimHierarchy = hier;
                }
                else if (hier.isServer())
                {
                    serverHierarchyAL.Add(hier);
                }
            }
            if (detailDimHierarchy == null || measureDimHierarchy == null)
            {
                return viewHierarchies;
            }

            // Recorded only here, after both were found, so getClientHierarchies builds nothing
            // until a run succeeds.
            _sourceDetailHierarchy = detailDimHierarchy;
            _sourceMeasureHierarchy = measureDimHierarchy;
            return (Hierarchy[])serverHierarchyAL.ToArray(typeof(Hierarchy));
        }

        /// <summary>
        /// Returns exactly two hierarchies: the detail hierarchy first, then the measure
        /// hierarchy. None when getServerHierarchies left the source hierarchies unset.
        /// </summary>
        protected override Hierarchy[] getClientHierarchies(Hierarchy[] serverHierarchies)
        {
            Hierarchy sourceDetailHierarchy = _sourceDetailHierarchy;
            Hierarchy sourceMeasureHierarchy = _sourceMeasureHierarchy;
            if (sourceDetailHierarchy == null || sourceMeasureHierarchy == null)
            {
                return new Hierarchy[0];
            }
            ArrayList clientHierarchyAL = new ArrayList();
            // Both client hierarchies get the same id, dimension type, dimension id and hierarchy
            // id.
            int tempId = Id;
            int dimensionTypeCode = getClientHierarchyDimensionType();
            int clientDimId = getClientDimensionId();
            int clientHierId = getClientHierarchyId();

            ClientDetailHierarchy clientDetailHierarchy = new ClientDetailHierarchy(_supplementalDataProviderInterface,
                serverProvider, dmHash, tempId, sourceDetailHierarchy, dimensionTypeCode, clientDimId, clientHierId);

            clientHierarchyAL.Add(clientDetailHierarchy);

            SupplementalDataMeasureMember[] measureMembersOutput = null;

            // With no codes or no table interface, the measure hierarchy is still built, with an
            // empty member array.
            if (_measureMemberCodes != null && _measureMemberCodes.Length > 0)
            { 
                SupplementalTableInterface tableInterface = _supplementalDataProviderInterface.getSupplementalTableInterface();
                if (tableInterface != null)
                {
                    SupplementalDataHierarchy sdMeasureHierarchy = new SupplementalDataHierarchy(sourceMeasureHierarchy.dimensionTypeCode, sourceMeasureHierarchy.dimensionTypeRole,
                        sourceMeasureHierarchy.dimensionDTO.code, sourceMeasureHierarchy.Code);

                    SupplementalDataHierarchy sdDetailHierarchy = new SupplementalDataHierarchy(sourceDetailHierarchy.dimensionTypeCode, sourceDetailHierarchy.dimensionTypeRole,
                        sourceDetailHierarchy.dimensionDTO.code, sourceDetailHierarchy.Code);

                    SupplementalDataMeasureMember[] measureMembersFromCFM = _supplementalDataProviderInterface.getMeasureDimensionMembers(
                        tableInterface.getSupplementalDataModelEnvironment(), 
                        sdMeasureHierarchy, 
                        sdDetailHierarchy,
                        tableInterface.getSupplementalDataUserEnvironment());

                    List<FMMeasureMemberInfo> bundleList = tableInterface.getFMMeasureMemberInfoBundles();

                    // Dictionary.Add throws ArgumentException if the metadata list holds the same
                    // code twice.
                    Dictionary<string, FMMeasureMemberInfo> memberInfoByCode = null;
                    if (bundleList != null)
                    {
                        memberInfoByCode = new Dictionary<string, FMMeasureMemberInfo>(bundleList.Count);
                        foreach (FMMeasureMemberInfo bundle in bundleList)
                        {
                            memberInfoByCode.Add(bundle.code, bundle);
                        }
                    }

                    int numMeasureMembers = _measureMemberCodes.Length;
                    measureMembersOutput = new SupplementalDataMeasureMember[numMeasureMembers];

                    List<string> missingMembersL = new List<string>(numMeasureMembers);
                    // For each configured code in order, the first provider member with an equal
                    // code is used. Metadata, when present, replaces its column operation and edit
                    // rule by parsing the stored strings as enum names, and Enum.Parse throws on a
                    // name the enum lacks.
                    for (int i = 0; i < numMeasureMembers; i++)
                    {
                        bool missingInCFM = true;
                        if (measureMembersFromCFM != null && measureMembersFromCFM.Length > 0)
                        {
                            for (int j = 0; j < measureMembersFromCFM.Length; j++)
                            {
                                if (measureMembersFromCFM[j].code.CompareTo(_measureMemberCodes[i]) == 0)
                                {
                                    measureMembersOutput[i] = measureMembersFromCFM[j];
                                    if (memberInfoByCode != null && memberInfoByCode.ContainsKey(measureMembersFromCFM[j].code))
                                    {
                                        FMMeasureMemberInfo bundle = memberInfoByCode[measureMembersFromCFM[j].code];
                                        measureMembersOutput[i].columnOperation = (int)Enum.Parse(typeof(SupplementalDataMeasureColumnOperation), bundle.columnOperation);
                                        measureMembersOutput[i].editRule = (int)Enum.Parse(typeof(SupplementalDataMeasureEditRule), bundle.editRule);
                                    }
                                    measureMembersOutput[i].setValidation(measureMembersFromCFM[j].validation);
                                    missingInCFM = false;
                                    break;
                                }
                            }
                        }
                        // Codes the provider lacks are recorded and left null for the second pass
                        // below.
                        if (missingInCFM)
                        {
                            missingMembersL.Add(_measureMemberCodes[i]);
                            measureMembersOutput[i] = null;
                        }
                    }

                    if (missingMembersL.Count > 0)
                    {
                        //need to fetch ids, names, descriptions

                        sourceMeasureHierarchy.fetchMemberIdsNamesDescriptions(missingMembersL.ToArray());

                        // Second pass: after one fetch for all missing codes, each code the source
                        // hierarchy knows gets a default member that totals and averages, is
                        // always editable and is numeric; unknown codes stay null.
                        for (int i = 0; i < measureMembersOutput.Length; i++)
                        {
                            if (measureMembersOutput[i] == null)
                            {
                                Member member = sourceMeasureHierarchy.getMember(_measureMemberCodes[i]);

                                string memberCode = _measureMemberCodes[i];
                                string memberName = memberCode;
                                string memberDescription = memberCode;
                                if (member == null)
                                {
                                    measureMembersOutput[i] = null;
                                }
                                else
                                {
                                    memberName = member.Name;
                                    memberDescription = member.Description;
                                    int columnOperation = SupplementalDataMeasureMember.ColumnOperation_Total | SupplementalDataMeasureMember.ColumnOperation_Average;
                                    int editRule = SupplementalDataMeasureMember.EditRule_Always;
                                    int valueType = SupplementalDataMeasureMember.ValueType_Number;

                                    measureMembersOutput[i] = new SupplementalDataMeasureMember(memberCode, memberName, memberDescription, columnOperation,
                                        editRule, valueType, null, true);
                                }
                            }
                        }
                    }
                }

            }

            // Nulls are removed while order is kept: codes {A,B,C} with B found nowhere give
            // {A,C}.
            if (measureMembersOutput == null)
            {
                measureMembersOutput = new SupplementalDataMeasureMember[0];
            }
            else
            {
                measureMembersOutput = measureMembersOutput.Where(mem => mem != null).ToArray();
            }

            ClientMeasureHierarchy clientMeasureHierarchy = new ClientMeasureHierarchy(_supplementalDataProviderInterface,
                serverProvider, dmHash, tempId, sourceMeasureHierarchy, measureMembersOutput, dimensionTypeCode, clientDimId, clientHierId);

            clientHierarchyAL.Add(clientMeasureHierarchy);
            return (Hierarchy[])clientHierarchyAL.ToArray(typeof(Hierarchy));
        }

        /// <summary>
        /// Returns null when no hierarchy of this cube has that dimension id.
        /// </summary>
        public SupplementalDataHierarchy getSupplementalDataHierarchy(int dimensionId)
        {
            Hierarchy hierarchy = getHierarchy(dimensionId);
            if (hierarchy == null)
            {
                return null;
            }
            return new SupplementalDataHierarchy(hierarchy.dimensionTypeCode, hierarchy.dimensionTypeRole, hierarchy.dimensionDTO.code, hierarchy.Code);
        }

        public string getMemberCode(int dimensionId, int memberId, bool alsoLookForVC)
        {
            Hierarchy hierarchy = getHierarchy(dimensionId);
            if (hierarchy == null)
            {
                return null;
            }
            // With alsoLookForVC, a member missing under its id is looked up again under the
            // negated id, so 42 falls back to -42.
            Member member = hierarchy.getMember(memberId);
            if (member == null & alsoLookForVC)
            {
                member = hierarchy.getMember(-1 * memberId);
            }
            if (member == null)
            {
                return null;
            }
            return member.Code;
        }

        /// <summary>
        /// Stores the result that getStringFromValueIndex and getValueIndexFromString read.
        /// </summary>
        public void setPreviousQueryResult(SupplementalDataCubeValues previousQueryResult)
        {
            _previousQueryResult = previousQueryResult;
        }

        /// <summary>
        /// Linear scan returning the first hierarchy whose dimension id matches.
        /// </summary>
        private Hierarchy getHierarchy(int dimensionId)
        {
            foreach (Hierarchy hier in hierarchies)
            {
                if (hier.dimensionDTO.ID == dimensionId)
                {
                    return hier;
                }
            }
            return null;
        }

        /// <summary>
        /// Null is ignored. An empty array becomes one placeholder with the error member's code
        /// that is never editable. The codes are rebuilt to match, and a client measure hierarchy,
        /// if one exists, is updated.
        /// </summary>
        public void setSupplementalDataMeasureMembers(SupplementalDataMeasureMember[] measureMembers)
        {
            if(measureMembers == null)
            {
                return;
            }

            if(measureMembers.Length == 0)
            {
                SupplementalDataMeasureMember member = new SupplementalDataMeasureMember(Hierarchy.getErrorMember().Code, null, null, 
                    SupplementalDataMeasureMember.ColumnOperation_Total | SupplementalDataMeasureMember.ColumnOperation_Average, 
                    SupplementalDataMeasureMember.EditRule_Never,
                    SupplementalDataMeasureMember.ValueType_Number,
                    null, true);

                measureMembers = new SupplementalDataMeasureMember[] { member };
            }

            _measureMemberCodes = new string[measureMembers.Length];
            for (int i = 0; i < measureMembers.Length; i++)
            {
                _measureMemberCodes[i] = measureMembers[i].code;
            }

            ClientMeasureHierarchy measureHier = getMeasureHierarchy();
            if (measureHier == null)
            {
                return;
            };

            measureHier.setSupplementalDataMeasureMembers(measureMembers);
        }

        /// <summary>
        /// Each server hierarchy whose dimension id no given axis names gets a new one-member axis
        /// holding its write-default member; server dimensions 1, 2 and 3 with axes for 1 and 3
        /// yield one axis, for 2.
        /// </summary>
        public SingleDimAxis[] getMissingDimensions(SingleDimAxis[] SDAs)
        {
            List<SingleDimAxis> missingSDAL = new List<SingleDimAxis>();
            foreach (Hierarchy hier in hierarchies)
            {
                if (hier.isServer())
                {
                    bool found = false;
                    foreach (SingleDimAxis SDA in SDAs)
                    {
                        if (hier.dimensionDTO.ID == SDA.dimensionID)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        int memID = hier.getWriteDefaultMemberID();

                        SingleDimAxis missingSDA = new SingleDimAxis();
                        missingSDA.dimensionID = hier.dimensionDTO.ID;
                        missingSDA.hierarchyID = hier.Id;
                        missingSDA.setMemberIDs(new int[] { memID }, true);
                        missingSDAL.Add(missingSDA);
                    }
                }
            }
            return missingSDAL.ToArray();
        }
    }
}
