/*
 * Holds a named set of LocationDisplaySetting entries that XmlSerializer reads from and writes to
 * child elements whose names differ from the property names; for example,
 * columnHeaderDisplaySetting is the ColumnHeader element. Every entry starts null, so an element
 * missing from the XML leaves its property null, and a null property is omitted on output.
 * getDefaultDisplaySetting yields an instance built from the XML text in
 * Constants.Default_Display_Setting.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO.Compression;
using Com.Garretra.Quasator.OfficeIntegration.Model;

/// <summary>
/// Java to C# package object import conversion package.
/// </summary>
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// class is mapped to DisplaySetting.xsd file
    /// </summary>
    public class DisplaySetting
    {
        #region PROPERTY methods / attributes
        /// <summary>
        /// Maps to the ColumnHeader element, and its row counterpart is rowHeaderDisplaySetting.
        /// Nothing in this class fills one from the other when only one is present.
        /// </summary>
        [XmlElement(ElementName = "ColumnHeader")]
        public LocationDisplaySetting columnHeaderDisplaySetting
        {
            get { return _columnHeaderDisplaySetting; }
            set { _columnHeaderDisplaySetting = value; }
        }
        private LocationDisplaySetting _columnHeaderDisplaySetting = null;

        /// <summary>
        /// Maps to RowHeader and stays null unless the XML supplies that element, so callers must
        /// test it before use.
        /// </summary>
        [XmlElement(ElementName = "RowHeader")]
        public LocationDisplaySetting rowHeaderDisplaySetting
        {
            get { return _rowHeaderDisplaySetting; }
            set { _rowHeaderDisplaySetting = value; }
        }
        private LocationDisplaySetting _rowHeaderDisplaySetting = null;

        /// <summary>
        /// Maps to the Data element. This class keeps it independent of the EntryData entries below
        /// and never picks among them for a cell itself.
        /// </summary>
        [XmlElement(ElementName = "Data")]
        public LocationDisplaySetting dataDisplaySetting
        {
            get { return _dataDisplaySetting; }
            set { _dataDisplaySetting = value; }
        }
        private LocationDisplaySetting _dataDisplaySetting = null;

        /// <summary>
        /// Maps to ErrorCell. Like every entry here, the setter keeps the reference it is given, so
        /// one LocationDisplaySetting assigned to two properties is shared, and a change made
        /// through one shows in both.
        /// </summary>
        [XmlElement(ElementName = "ErrorCell")]
        public LocationDisplaySetting errorCellDisplaySetting
        {
            get { return _errorCellDisplaySetting; }
            set { _errorCellDisplaySetting = value; }
        }
        private LocationDisplaySetting _errorCellDisplaySetting = null;

        /// <summary>
        /// EntryDataReadOnly and the following EntryDataWriteable are two independent elements. A
        /// document may carry either, both or neither, and each missing one deserializes to null.
        /// </summary>
        [XmlElement(ElementName = "EntryDataReadOnly")]
        public LocationDisplaySetting entryDataReadOnlyDisplaySetting
        {
            get { return _entryDataReadOnlyDisplaySetting; }
            set { _entryDataReadOnlyDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataReadOnlyDisplaySetting = null;

        [XmlElement(ElementName = "EntryDataWriteable")]
        public LocationDisplaySetting entryDataWriteableDisplaySetting
        {
            get { return _entryDataWriteableDisplaySetting; }
            set { _entryDataWriteableDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataWriteableDisplaySetting = null;

        /// <summary>
        /// Maps to EntryDataProtectedMember. The read-protected variant follows as a separate
        /// element, EntryDataReadProtectedMember, and neither one stands in for the other.
        /// </summary>
        [XmlElement(ElementName = "EntryDataProtectedMember")]
        public LocationDisplaySetting entryDataProtectedMemberDisplaySetting
        {
            get { return _entryDataProtectedMemberDisplaySetting; }
            set { _entryDataProtectedMemberDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataProtectedMemberDisplaySetting = null;

        [XmlElement(ElementName = "EntryDataReadProtectedMember")]
        public LocationDisplaySetting entryDataReadProtectedMemberDisplaySetting
        {
            get { return _entryDataReadProtectedMemberDisplaySetting; }
            set { _entryDataReadProtectedMemberDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataReadProtectedMemberDisplaySetting = null;

        /// <summary>
        /// Maps to EntryDataSupplementedMember and is null when that element is absent.
        /// </summary>
        [XmlElement(ElementName = "EntryDataSupplementedMember")]
        public LocationDisplaySetting entryDataSupplementedMemberDisplaySetting
        {
            get { return _entryDataSupplementedMemberDisplaySetting; }
            set { _entryDataSupplementedMemberDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataSupplementedMemberDisplaySetting = null;

        /// <summary>
        /// EntryDataHeldCell and the following EntryDataProtectedHoldableCell are separate entries.
        /// The holdable property's backing field is named
        /// _entryDataProtectedHoldableDisplaySetting, without the Cell that appears in its element
        /// name.
        /// </summary>
        [XmlElement(ElementName = "EntryDataHeldCell")]
        public LocationDisplaySetting entryDataHeldCellDisplaySetting
        {
            get { return _entryDataHeldCellDisplaySetting; }
            set { _entryDataHeldCellDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataHeldCellDisplaySetting = null;

        [XmlElement(ElementName = "EntryDataProtectedHoldableCell")]
        public LocationDisplaySetting entryDataProtectedHoldableCellDisplaySetting
        {
            get { return _entryDataProtectedHoldableDisplaySetting; }
            set { _entryDataProtectedHoldableDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataProtectedHoldableDisplaySetting = null;

        /// <summary>
        /// Maps to DrillPath and stays null when the element is absent, so callers must test it
        /// before use.
        /// </summary>
        [XmlElement(ElementName = "DrillPath")]
        public LocationDisplaySetting drillPathDisplaySetting
        {
            get { return _drillPathDisplaySetting; }
            set { _drillPathDisplaySetting = value; }
        }
        private LocationDisplaySetting _drillPathDisplaySetting = null;

        /// <summary>
        /// Maps to SlicerSelector and, like the others, holds the reference that was last assigned.
        /// </summary>
        [XmlElement(ElementName = "SlicerSelector")]
        public LocationDisplaySetting slicerSelectorDisplaySetting
        {
            get { return _slicerSelectorDisplaySetting; }
            set { _slicerSelectorDisplaySetting = value; }
        }
        private LocationDisplaySetting _slicerSelectorDisplaySetting = null;

        /// <summary>
        /// ColumnDrillableHeader and RowDrillableHeader are separate from ColumnHeader and
        /// RowHeader above. Each of the four is read and written on its own.
        /// </summary>
        [XmlElement(ElementName = "ColumnDrillableHeader")]
        public LocationDisplaySetting columnDrillableHeaderDisplaySetting
        {
            get { return _columnDrillableHeaderDisplaySetting; }
            set { _columnDrillableHeaderDisplaySetting = value; }
        }
        private LocationDisplaySetting _columnDrillableHeaderDisplaySetting = null;

        [XmlElement(ElementName = "RowDrillableHeader")]
        public LocationDisplaySetting rowDrillableHeaderDisplaySetting
        {
            get { return _rowDrillableHeaderDisplaySetting; }
            set { _rowDrillableHeaderDisplaySetting = value; }
        }
        private LocationDisplaySetting _rowDrillableHeaderDisplaySetting = null;

        /// <summary>
        /// ClientCalculatedMemberDataEntry and the following ClientCalculatedMemberReadOnly form a
        /// pair that is stored as two independent elements.
        /// </summary>
        [XmlElement(ElementName = "ClientCalculatedMemberDataEntry")]
        public LocationDisplaySetting clientCalculatedMemberDataEntryDisplaySetting
        {
            get { return _clientCalculatedMemberDataEntryDisplaySetting; }
            set { _clientCalculatedMemberDataEntryDisplaySetting = value; }
        }
        private LocationDisplaySetting _clientCalculatedMemberDataEntryDisplaySetting = null;

        [XmlElement(ElementName = "ClientCalculatedMemberReadOnly")]
        public LocationDisplaySetting clientCalculatedMemberReadOnlyDisplaySetting
        {
            get { return _clientCalculatedMemberReadOnlyDisplaySetting; }
            set { _clientCalculatedMemberReadOnlyDisplaySetting = value; }
        }
        private LocationDisplaySetting _clientCalculatedMemberReadOnlyDisplaySetting = null;

        /// <summary>
        /// Maps to EntryDataNoQuery, which is the last element entry of the set.
        /// </summary>
        [XmlElement(ElementName = "EntryDataNoQuery")]
        public LocationDisplaySetting entryDataNoQueryDisplaySetting
        {
            get { return _entryDataNoQueryDisplaySetting; }
            set { _entryDataNoQueryDisplaySetting = value; }
        }
        private LocationDisplaySetting _entryDataNoQueryDisplaySetting = null;

        /// <summary>
        /// The property is id, but its XML attribute is name, so code reads id while the XML
        /// carries name. A null id omits the attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private String _id = null;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// XmlSerializer creates instances through this public parameterless constructor and then
        /// sets each property whose element or attribute it finds.
        /// </summary>
        public DisplaySetting()
        {
        }
        #endregion

        #region METHOD
        /// <summary>
        /// Each call hands Constants.Default_Display_Setting to Extensions.fromXML and returns the
        /// result as a DisplaySetting. Nothing is cached here, so every call runs fromXML again.
        /// </summary>
        public static DisplaySetting getDefaultDisplaySetting()
        {
            return Extensions.fromXML<DisplaySetting>(Constants.Default_Display_Setting);
        }
        #endregion

    }
}
