/*
 * Defines an XML-serializable tree of slice transforms: a named SliceTransforms element holds one
 * root node, which is either a DataFilter transform or a LogicalOperator whose children nest
 * further filters and operators. Operations and operators are stored as string attributes, and
 * each XmlIgnore enum property converts between the string and its enum, falling back to a default
 * when the string is missing or not an exact enum name. A non-serialized internal flag on every
 * node records whether it is invalidated by opposite-axis accounts.
 */
using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class SliceTransforms
    {
        /// <summary>
        /// Reads the flag from the root node, so root must be set before calling.
        /// </summary>
        public bool isTransformInvalidatedByOppAxisAccounts()
        {
            return (root.isInvalidatedByOppAxisAccounts);
        }

        /// <summary>
        /// The runtime type of root picks the element name, DataFilter or LogicalOperator; only
        /// these two node types are mapped for it.
        /// </summary>
        [XmlElement(Type = typeof(DataFilterSliceTransform), ElementName = "DataFilter")]
        [XmlElement(Type = typeof(SliceTransformsLogicalOperator), ElementName = "LogicalOperator")]
        public SliceTransformsTreeNode root { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public String name { get; set; }
    }

    public abstract class SliceTransformsTreeNode
    {
        /// <summary>
        /// XmlIgnore keeps this out of the XML, so after deserialization it is false until code in
        /// this assembly sets it.
        /// </summary>
        [XmlIgnore]
        internal bool isInvalidatedByOppAxisAccounts { get;  set; }
    }

    public abstract class SliceTransform : SliceTransformsTreeNode
    {
        [XmlAttribute(AttributeName = "measure")]
        public String measure { get; set; }
        [XmlAttribute(AttributeName = "orderByDimensionTypeCode")]
        public String orderByDimensionTypeCode { get; set; }
        /// <summary>
        /// Written as a Parameters element holding one Parameter element per entry, each with name
        /// and value attributes.
        /// </summary>
        [XmlArray(ElementName = "Parameters")]
        [XmlArrayItem("Parameter", typeof(SliceTransformParameter))]
        public SliceTransformParameter[] parameters { get; set; }
    }

    public class SliceTransformParameter
    {
        /// <summary>
        /// Known values for the name attribute of a parameter.
        /// </summary>
        public const String ParameterName_Crossing = "crossing";
        public const String ParameterName_Constant = "constant";
        public const String ParameterName_Percent = "percent";

        [XmlAttribute(AttributeName = "name")]
        public String name { get; set; }
        [XmlAttribute(AttributeName = "value")]
        public String parameterValue { get; set; }
    }

    public class SliceTransformsLogicalOperator : SliceTransformsTreeNode
    {
        public enum LogicalOperator
        {
            AND, OR
        };
        [XmlAttribute(AttributeName = "operator")]
        public String logicalOperator { get; set; }
        /// <summary>
        /// Children serialize inside a wrapper element named after this property, each child as
        /// DataFilter or LogicalOperator by its runtime type.
        /// </summary>
        [XmlArrayItem(typeof(DataFilterSliceTransform), ElementName = "DataFilter")]
        [XmlArrayItem(typeof(SliceTransformsLogicalOperator), ElementName = "LogicalOperator")]
        public SliceTransformsTreeNode[] children { get; set; }

        /// <summary>
        /// Enum.IsDefined matches names exactly while Enum.Parse ignores case, so "OR" gives OR but
        /// "or", null or any other text gives AND.
        /// </summary>
        [XmlIgnore]
        public LogicalOperator logicalOperatorEnum
        {
            get
            {
                if ((logicalOperator != null) && Enum.IsDefined(typeof(LogicalOperator), logicalOperator))
                {
                    return (LogicalOperator)Enum.Parse(typeof(LogicalOperator), logicalOperator, true);
                }
                return LogicalOperator.AND;
            }

            // Writes the exact enum name, so a value set here always reads back unchanged.
            set
            {
                logicalOperator = Enum.GetName(typeof(LogicalOperator), value);
            }
        }
    }

    public class DataFilterSliceTransform : SliceTransform
    {
        public DataFilterSliceTransform()
        { }

        /// <summary>
        /// Comparison operators stored by name in dataFilterOperation.
        /// </summary>
        public enum Operation
        {
            lt,
            lte,
            eq,
            neq,
            gte,
            gt
        };

        [XmlAttribute(AttributeName = "dataFilterOperation")]
        public String dataFilterOperation { get; set; }
        /// <summary>
        /// Obsolete as an error, so compiling any code that references this property fails.
        /// </summary>
        [Obsolete("Deprecated property", true)]
        [XmlElement(ElementName = "State")]
        public SliceTransformState state { get; set; }

        [XmlIgnore]
        public Operation dataFilterOperationEnum
        {
            get
            {
                // A missing or non-exact operation name, such as "LT" or null, reads as eq.
                if ((dataFilterOperation != null) && Enum.IsDefined(typeof(Operation), dataFilterOperation))
                {
                    return (Operation)Enum.Parse(typeof(Operation), dataFilterOperation, true);
                }
                return Operation.eq;
            }

            set
            {
                dataFilterOperation = Enum.GetName(typeof(Operation), value);
            }
        }
    }

    public class RankSliceTransform : SliceTransform
    {
        /// <summary>
        /// Same check as on SliceTransforms, but on this node's own flag.
        /// </summary>
        public bool isTransformInvalidatedByOppAxisAccounts()
        {
            return (this.isInvalidatedByOppAxisAccounts);
        }

        public enum Operation
        {
            top,
            bottom
        };
        [XmlAttribute(AttributeName = "rankOperation")]
        public String rankOperation { get; set; }

        [XmlIgnore]
        public Operation rankOperationEnum
        {
            get
            {
                // A missing or non-exact name reads as top.
                if ((rankOperation != null) && Enum.IsDefined(typeof(Operation), rankOperation))
                {
                    return (Operation)Enum.Parse(typeof(Operation), rankOperation, true);
                }
                return Operation.top;
            }

            set
            {
                rankOperation = Enum.GetName(typeof(Operation), value);
            }
        }
    }

    public class SortSliceTransform : SliceTransform
    {
        public enum Operation
        {
            sortAscending,
            sortDescending
        };
        [XmlAttribute(AttributeName = "sortOperation")]
        public String sortOperation { get; set; }

        [XmlIgnore]
        public Operation sortOperationEnum
        {
            get
            {
                // A missing or non-exact name reads as sortAscending.
                if ((sortOperation != null) && Enum.IsDefined(typeof(Operation), sortOperation))
                {
                    return (Operation)Enum.Parse(typeof(Operation), sortOperation, true);
                }
                return Operation.sortAscending;
            }

            set
            {
                sortOperation = Enum.GetName(typeof(Operation), value);
            }
        }
    }
    /// <summary>
    /// Obsolete as an error, so any code that references this class fails to compile.
    /// </summary>
    [Obsolete("Deprecated class", true)]
	public class SliceTransformState
	{
		public SliceTransformState()
		{
		}

        /// <summary>
        /// Stores the balance type through balanceTypeEnum, so the string attribute holds the exact
        /// enum name.
        /// </summary>
        public SliceTransformState(Query.balanceType balanceTypeEnum, bool isFlipped, bool isStatisticalBalance)
        {
            this.balanceTypeEnum = balanceTypeEnum;
            this.isFlipped = isFlipped;
            this.isStatisticalBalance = isStatisticalBalance;
        }

        [XmlAttribute(AttributeName = "balanceType")]
		public String balanceType { get; set; }
        [XmlAttribute(AttributeName = "isFlipped")]
		public Boolean isFlipped { get; set; }
        [XmlAttribute(AttributeName = "isStatisticalBalance")]
		public Boolean isStatisticalBalance { get; set; }
		
        [XmlIgnore]
		public Query.balanceType balanceTypeEnum 
        { 
            get
            {
                // A missing or non-exact balance type name reads as None.
                if ((balanceType != null) && Enum.IsDefined(typeof(Query.balanceType), balanceType))
                {
                    return (Query.balanceType)Enum.Parse(typeof(Query.balanceType), balanceType, true);
                }
                return Query.balanceType.None;
            }

            set
            {
                balanceType = Enum.GetName(typeof(Query.balanceType), value);
            }
        }	
	}
}
