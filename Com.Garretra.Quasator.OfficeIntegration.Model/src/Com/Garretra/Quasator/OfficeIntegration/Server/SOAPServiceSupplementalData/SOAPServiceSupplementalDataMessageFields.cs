// Members of the supplemental data service's request and response wrappers (their classes are in
// SOAPServiceSupplementalDataMessages.cs): what the built-in supplemental provider sets and reads, named like the
// complete requests in SOAPServiceSupplementalData.cs.
using Com.Garretra.Quasator.OfficeIntegration.Model;
namespace Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData
{
    public partial class createSupplementalScheduleRequest
    {
        /// <summary>
        /// An auto-property with no attribute is serialized as an element named after the property,
        /// and XmlSerializer leaves a reference-type property that is null out of the message.
        /// </summary>
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public SupplementalDataHierarchy detailDimension { get; set; }
        public SupplementalDataHierarchy measureDimension { get; set; }
        /// <summary>
        /// XmlElementAttribute on an array makes XmlSerializer write each item as its own
        /// measureMembers element with no wrapping container, so a null or empty array produces no
        /// measureMembers element at all.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("measureMembers")]
        public SupplementalDataMeasureMember[] measureMembers { get; set; }
        /// <summary>
        /// Slicers here are whole hierarchies, while the member-level requests below pass their
        /// slicers as SupplementalDataTuple items.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("slicerDimensions")]
        public SupplementalDataHierarchy[] slicerDimensions { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class createSupplementalScheduleResponse
    {
        /// <summary>
        /// A value type, so a response without this element reads back as 0 rather than null.
        /// </summary>
        public int scheduleId { get; set; }
    }
    public partial class updateSupplementalScheduleRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        /// <summary>
        /// A plain int, so leaving it unset gives 0 rather than a missing value.
        /// </summary>
        public int scheduleId { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("measureMembers")]
        public SupplementalDataMeasureMember[] measureMembers { get; set; }
        /// <summary>
        /// Defaults to false when not assigned, so the caller must set it to ask for the other
        /// behaviour.
        /// </summary>
        public bool deleteData { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getStatusRequest
    {
        /// <summary>
        /// Unlike most requests here, this one takes a plain locale string instead of a
        /// SupplementalDataUserEnvironment.
        /// </summary>
        public string localeToken { get; set; }
    }
    public partial class getKnownCurrenciesRequest
    {
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getValidDimensionsRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        /// <summary>
        /// Each proposed hierarchy becomes a separate proposedDimensions element, in array order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("proposedDimensions")]
        public SupplementalDataHierarchy[] proposedDimensions { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getDetailDimensionMembersRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public SupplementalDataHierarchy detailDimension { get; set; }
        /// <summary>
        /// A string code rather than a member object, and a null value leaves the element out of
        /// the request.
        /// </summary>
        public string detailParentMemberCode { get; set; }
        /// <summary>
        /// Each tuple is written as a sibling slicers element with no enclosing list element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("slicers")]
        public SupplementalDataTuple[] slicers { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getMeasureDimensionMembersRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public SupplementalDataHierarchy measureDimension { get; set; }
        public SupplementalDataHierarchy detailDimension { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getMemberTypeNamesRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("dimensions")]
        public SupplementalDataHierarchy[] dimensions { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getDetailDimensionMemberPromptRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public SupplementalDataHierarchy detailDimension { get; set; }
        public string detailParentMemberCode { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("slicers")]
        public SupplementalDataTuple[] slicers { get; set; }
        /// <summary>
        /// XML held in a string: XmlSerializer writes it as escaped text inside one element, so the
        /// receiver must parse it again rather than read nested elements.
        /// </summary>
        public string promptValuesXML { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getDetailDimensionMemberPromptResponse
    {
        /// <summary>
        /// On reading, every prompts element in the response is collected into this array in
        /// document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("prompts")]
        public string[] prompts { get; set; }
    }
    public partial class removeDetailDimensionMemberRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public SupplementalDataHierarchy detailDimension { get; set; }
        public string detailParentMemberCode { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("slicers")]
        public SupplementalDataTuple[] slicers { get; set; }
        /// <summary>
        /// A single SupplementalDataDetailMember object, while updateDetailDimensionMemberRequest
        /// below identifies its member by separate code, name and description strings.
        /// </summary>
        public SupplementalDataDetailMember detailMember { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class updateDetailDimensionMemberRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public SupplementalDataHierarchy detailDimension { get; set; }
        public string detailMemberCode { get; set; }
        public string detailMemberName { get; set; }
        public string detailMemberDescription { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class copyDetailDimensionMemberRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public SupplementalDataHierarchy detailDimension { get; set; }
        public SupplementalDataDetailMember detailMember { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("slicers")]
        public SupplementalDataTuple[] slicers { get; set; }
        /// <summary>
        /// Names the destination parent by code, and the member being copied comes from
        /// detailMember.
        /// </summary>
        public string targetParentMemberCode { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getValuesRequest
    {
        public SupplementalDataModelEnvironment modelEnv { get; set; }
        public int scheduleId { get; set; }
        /// <summary>
        /// Axes are written as repeated axes elements in the order of the array.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("axes")]
        public SupplementalDataCubeAxis[] axes { get; set; }
        public SupplementalDataUserEnvironment userEnv { get; set; }
    }
    public partial class getValuesResponse
    {
        /// <summary>
        /// A single SupplementalDataCubeValues object rather than an array, so the whole result
        /// arrives in one values element.
        /// </summary>
        public SupplementalDataCubeValues values { get; set; }
    }
}
