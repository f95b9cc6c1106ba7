using System;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	///<summary>
	///Context under which a cell is unrefreshed.
	///<para>
	///A set of context describing the Cube and partial Crossing that were in effect when
	///a cell value was cleared to indicate pending refresh.
	public class UnrefreshedEntry : Crossing
	{
		/// <summary>
		/// Keeps the placeholder "initstring" when the object is deserialized without a cubeCode
		/// attribute. The query-based constructors overwrite it with the query's cube code.
		/// </summary>
		private String _cubecode="initstring";
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="cubeCode")]
		public String cubecode
		{
			get{return _cubecode;}
			set{_cubecode=value;}
		}

		///<summary>Empty constructor, required for deserialization.</summary>
		public UnrefreshedEntry():base(){}

		///<summary>Constructor with <c>tuples</c>.</summary>
		///<param name="tuples">Array of <c>TupleHM</c> dimension, member pairs defining the intersection.</param>
		///<param name="query">Used for passing Cube data.</param>
		public UnrefreshedEntry(TupleHM[] tuples, Query query):base(tuples, query){_cubecode=query.cubeCode;}

		///<summary>Constructor with dimension/member id pairs.</summary>
		///<param name="dtIds">Array of dimension type ids.</param>
		///<param name="mIds">Array of member ids.</param>
		///<param name="query">Used for passing Cube data.</param>
		public UnrefreshedEntry(int[] dtIds, int[] mIds, Query query, double cellValue):base(dtIds, mIds, query){_cubecode=query.cubeCode;}
	} //End of UnrefreshedEntry class
}
