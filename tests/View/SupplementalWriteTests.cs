/*
 * Sends one edited supplemental cell through SupplementalWriteBackProvider to a stub data provider
 * and checks what that provider was asked to store. The Table stub hands the cube to the code
 * under test. The Provider stub lists one detail member and one measure, and records the schedule
 * id and values it receives in setValues. The test links provider, table and cube to each other
 * before looking up Loan1 and Sales, the members the stub lists. It also attaches the provider to
 * the record before the write.
 */
using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using Xunit;

namespace Garretra.Tests.View
{
    /// <summary>
    /// An edited cell of a supplemental table (detail members of an entity, measures from the
    /// accounts) goes through the supplemental write-back provider to the table's supplemental data
    /// provider.
    /// </summary>
    [Collection("Addin")]
    public class SupplementalWriteTests
    {
        /// <summary>
        /// Stands in for the supplemental table: empty environments, no slicer hierarchies or read
        /// tuples, null overrides and measure bundles, and the cube the test assigns to the public
        /// field.
        /// </summary>
        private sealed class Table : SupplementalTableInterface
        {
            public SupplementalTableCube cube;
            public SupplementalDataModelEnvironment getSupplementalDataModelEnvironment() { return new SupplementalDataModelEnvironment(); }
            public SupplementalDataUserEnvironment getSupplementalDataUserEnvironment() { return new SupplementalDataUserEnvironment(); }
            public SupplementalTableCube getSupplementalTableCube() { return cube; }
            public Hierarchy[] getProviderValidSlicerHierarchies() { return new Hierarchy[0]; }
            public SupplementalDataTuple[] getProviderValidSlicerReadTuples() { return new SupplementalDataTuple[0]; }
            public ReadDefaultOverride[] getReadDefaultOverrides() { return null; }
            public List<FMMeasureMemberInfo> getFMMeasureMemberInfoBundles() { return null; }
            public bool isHCM() { return false; }
            public bool isBuiltInFMProvider() { return false; }
        }

        /// <summary>
        /// A provider with one detail member and the Sales measure that keeps what it is given to store.
        /// </summary>
        private sealed class Provider : SupplementalDataProviderInterface
        {
            /// <summary>
            /// Set through setSupplementalTableInterface and returned by
            /// getSupplementalTableInterface, linking the provider back to the table and so to the
            /// cube.
            /// </summary>
            public SupplementalTableInterface table;
            /// <summary>
            /// Starts at -1, so a later value of 42 shows that setValues ran with the cube's
            /// schedule id.
            /// </summary>
            public int scheduleId = -1;
            public SupplementalDataCubeCrossings stored;
            /// <summary>
            /// One detail member, Loan1, in the default state, whatever the owner member or
            /// slicers.
            /// </summary>
            public SupplementalDataDetailMember[] getDetailDimensionMembers(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy detailDimension, String detailOwnerMemberCode, SupplementalDataTuple[] slicers, SupplementalDataUserEnvironment environment)
            { return new[] { new SupplementalDataDetailMember("Loan1", "Loan 1", "Loan 1", SupplementalDataDetailMember.MemberState_Default) }; }
            /// <summary>
            /// One measure, Sales, with ColumnOperation_Total, EditRule_Always and
            /// ValueType_Number.
            /// </summary>
            public SupplementalDataMeasureMember[] getMeasureDimensionMembers(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy measureDimension, SupplementalDataHierarchy detailDimension, SupplementalDataUserEnvironment environment)
            { return new[] { new SupplementalDataMeasureMember("Sales", "Sales", "Sales", SupplementalDataMeasureMember.ColumnOperation_Total, SupplementalDataMeasureMember.EditRule_Always, SupplementalDataMeasureMember.ValueType_Number, null, false) }; }
            /// <summary>
            /// Keeps the crossings as given and returns their count as the number of values stored.
            /// </summary>
            public int setValues(SupplementalDataModelEnvironment modelEnvironment, int scheduleId, SupplementalDataCubeCrossings values, SupplementalDataUserEnvironment environment)
            { this.scheduleId = scheduleId; stored = values; return values.values.Length; }
            public SupplementalTableInterface getSupplementalTableInterface() { return table; }
            public void setSupplementalTableInterface(SupplementalTableInterface supplementalTableInterface) { table = supplementalTableInterface; }
            /// <summary>
            /// The members from here down throw NotSupportedException, so any call to them during
            /// the write fails the test.
            /// </summary>
            public int createSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy detailDimension, SupplementalDataHierarchy measureDimension, SupplementalDataMeasureMember[] measureMembers, SupplementalDataHierarchy[] slicerDimensions, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public void updateSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment, int scheduleId, SupplementalDataMeasureMember[] measureMembers, bool deleteData, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public void deleteSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment, int scheduleId, bool deleteData, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public void synchSupplementalSchedules(SupplementalDataModelEnvironment modelEnvironment, int[] scheduleIds, bool deleteData, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public string[] getStatus(string localeToken) { throw new NotSupportedException(); }
            public string[] getKnownCurrencies(SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public int[] getValidDimensions(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy[] proposedDimensions, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public String[] getMemberTypeNames(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy[] dimensions, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public string[] getDetailDimensionMemberPrompt(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy detailDimension, String detailOwnerMemberCode, SupplementalDataTuple[] slicers, String promptValuesXML, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public void cancelDetailDimensionMemberPromptRequest(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy detailDimension, String detailOwnerMemberCode, SupplementalDataTuple[] slicers, String previousPromptGroupXML, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public void removeDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy detailDimension, String detailOwnerMemberCode, SupplementalDataTuple[] slicers, SupplementalDataDetailMember detailNewMember, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public void updateDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy detailDimension, String detailMemberCode, String detailMemberName, String detailMemberDescription, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public void copyDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy detailDimension, SupplementalDataDetailMember detailMemberToCopy, SupplementalDataTuple[] slicers, String targetParentMemberCode, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
            public SupplementalDataCubeValues getValues(SupplementalDataModelEnvironment modelEnvironment, int scheduleId, SupplementalDataCubeAxis[] axes, SupplementalDataUserEnvironment environment) { throw new NotSupportedException(); }
        }

        [Fact]
        public void EditedSupplementalCellIsStoredByTheTablesProvider()
        {
            // The offline cube from TableRefreshTests is the source cube and lends its server
            // provider to the supplemental cube.
            Cube source = TableRefreshTests.offlineCube();
            Provider provider = new Provider();
            Table table = new Table();
            provider.setSupplementalTableInterface(table);
            // ENTITY is the detail dimension type and ACCOUNT the measure dimension type, with
            // Sales as the only measure code.
            SupplementalTableCube cube = new SupplementalTableCube("Supp", source.serverProvider, provider, "ENTITY", "ACCOUNT", new[] { "Sales" }, source);
            // The hash table and the DTO (ID 8, code Supp) are set by hand because the test has no
            // server to supply them.
            cube.dmHash = new System.Collections.Hashtable();
            cube.DTO = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDTO { ID = 8, code = "Supp", name = "Supp" };
            // The schedule id that setValues must receive.
            cube.scheduleId = 42;
            table.cube = cube;
            ClientDetailHierarchy detail = cube.getDetailHierarchy();
            // The detail hierarchy gets its owner member, North, before its Loan1 member is looked
            // up.
            detail.setDetailOwnerMemberCode("North");
            ClientMeasureHierarchy measure = cube.getMeasureHierarchy();
            Hierarchy time = cube.getHierarchyByDimensionType("TIME");
            Hierarchy src = cube.getHierarchyByDimensionType("SOURCE");
            // Four tuples: detail Loan1, measure Sales, January, and the source dimension's
            // default write member. The crossing belongs to the supplemental cube.
            Crossing edited = new Crossing(new[] {
                new TupleHM(detail.getMember("Loan1"), detail), new TupleHM(measure.getMember("Sales"), measure),
                new TupleHM(time.getMember("Jan"), time), new TupleHM(src.getMember(Constants.AdjustmentType_Default_Write_Member), src) }, cube);
            SupplementalWriteBackProvider wbp = new SupplementalWriteBackProvider("SuppDataProv_GenericLoans");
            // The same crossing serves as both the write crossing and the keyed-in crossing, with
            // old value 1.0 and new value 250.0.
            WriteBackDataSupplemental record = (WriteBackDataSupplemental)wbp.createWriteBackRecord(
                new WriteBackConsumerInformationSupplemental(edited, edited, "Supp", 1.0, 250.0, false));
            // Without an attached provider the record fails with FailedUnknown, as
            // SupplementalAndSpreadTests shows; here the stub receives the write.
            record.sdpi = provider;
            WriteBackResponseHandler wbrh = new WriteBackResponseHandler();

            wbp.write(null, wbrh, new List<WriteBackData> { record });

            Assert.Equal(CommonUtils.WriteBackReturn.Succeeded, record.writeBackReturnCode);
            Assert.Equal(42, provider.scheduleId);
            // Exactly one value reaches the provider. Its member codes hold only the detail and
            // measure members; January and the source member are not among them.
            SupplementalDataValue stored = Assert.Single(provider.stored.values);
            Assert.Equal(250.0, stored.value);
            Assert.Equal(new[] { "Loan1", "Sales" }, stored.memberCodes);
        }
    }
}
