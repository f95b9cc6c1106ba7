using System;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	///<summary>
	///A saved inclusive relationship between one unrefreshed hierarchy and one dimension,
	///the unrefreshed hierarchy's state representing the incomplete context under which
	///the relationship was made.
	public class InclusiveFilter : Crossing
	{
		private int _sourceDimensionType;
		private int _targetDimensionType;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="sourceDimensionType")]
		public int sourceDimensionType
		{
			get{return _sourceDimensionType;}
			set{_sourceDimensionType=value;}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="targetDimensionType")]
		public int targetDimensionType
		{
			get{return _targetDimensionType;}
			set{_targetDimensionType=value;}
		}

		/// <summary>
		/// Not serialized: after a workbook is reloaded, this is zero until it is set again.
		/// </summary>
		private int _sourceMemberId;
		[System.Xml.Serialization.XmlIgnoreAttribute]
		public int sourceMemberId
		{
			get{return _sourceMemberId;}
			set{_sourceMemberId=value;}
		}

		/// <summary>
		/// Not serialized, so it has to be set again after loading, like sourceMemberId.
		/// </summary>
		private int _targetMemberId;
		[System.Xml.Serialization.XmlIgnoreAttribute]
		public int targetMemberId
		{
			get{return _targetMemberId;}
			set{_targetMemberId=value;}
		}

		///<summary>Empty constructor, required for deserialization.
		///See also base class <c>Crossing</c>.</summary>
		public InclusiveFilter():base(){}

		///<summary>Constructor with <c>tuples</c>. See also base class <c>Crossing</c>.</summary>
		///<param name="tuples">Array of <c>TupleHM</c> dimension, member pairs defining the intersection.</param>
		///<param name="query">Used for passing Cube data.</param>
		public InclusiveFilter(TupleHM[] tuples, Query query):base(tuples, query){}

		///<summary>Constructor with dimension/member id pairs.</summary>
		///<param name="dtIds">Array of dimension type ids.</param>
		///<param name="mIds">Array of member ids.</param>
		///<param name="query">Used for passing Cube data.</param>
		public InclusiveFilter(int[] dtIds, int[] mIds, Query query):base(dtIds, mIds, query){}		
	} //End of InclusiveFilter class

}
