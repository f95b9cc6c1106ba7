using System;
using System.Collections;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	///<summary>
	///Metadata context for data in a cell.
	///<para>
	///A set of <c>TupleHM</c> objects, one per dimension, defining the intersection.
	///This set may be considered as complete because hierarchie must either be unrefreshed or the default since the
	///book was created.
	///<para>
	///Referenced by <c>ViewListItem</c>, <c>Book</c>, and <c>UnrefreshedEntry</c>.
	public class Crossing
	{
		/// <summary>
		/// Saved under the "crossing" attribute. Holds the older ID-based string until
		/// convertIdToCode replaces it with codes and clears it.
		/// </summary>
		private String _crossingDeprecated=null;
		private String _crossingCodes="";

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="crossing")]
		public String crossingDeprecated
		{
			get{return _crossingDeprecated;}
			set{_crossingDeprecated=value;}
		}
		/// <summary>
		/// Serialization reads this getter. Once IDs are resolved against a query, the codes are
		/// rebuilt from them, so the saved text follows the current IDs rather than the loaded
		/// text.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="crossingCodes")]
		public String crossingCodes
		{
			get
			{
				if(_crossingIds!=null&&_queryCrossingIdRequest!=null)
				{
					_crossingCodes=getCrossingString(_crossingIds, _queryCrossingIdRequest);
				}
				return _crossingCodes;
			}
			set{_crossingCodes=value;}
		}

		///<summary>Non-deserialized object.</summary>
		///<summary>Internal cached value to detect when the query under which the crossing references have changed.</summary>
		private Cube _cubeCrossingIdRequest=null;
		///<summary>Non-deserialized object.</summary>
		///<summary>Internal cached value to detect when the query under which the crossing references have changed.</summary>
		private Query _queryCrossingIdRequest=null;
		///<summary>Non-deserialized object.</summary>
		private CrossingId[] _crossingIds=null;

		/// <summary>
		/// Returns IDs sorted by dimension type id, or null if there is no query, no saved codes,
		/// or any code fails to resolve. Cached IDs are reused only while the query's cube has the
		/// same Id. Otherwise the saved codes are resolved again, so a crossing can be moved
		/// between cubes through its codes.
		/// </summary>
		private CrossingId[] getCrossingIds(Query query)
		{
			if(query==null)
				return null;
				
			// _cubeCrossingIdRequest is assigned together with _crossingIds, so it is set whenever
			// the cache is non-empty.
			if(_crossingIds!=null&&_crossingIds.Length>0&&_cubeCrossingIdRequest.Id==query.cube.Id)
				return _crossingIds;
			else if(_crossingCodes==null || _crossingCodes.Length<=0)
				return null;
			else
			{
				_crossingIds=getCrossingIds(_crossingCodes, query);
				_queryCrossingIdRequest=query;
				_cubeCrossingIdRequest=query.cube;
				return _crossingIds;
			}
		}

		/// <summary>
		/// Sorting by dimension type id here is what equals and subsetOf depend on: they compare
		/// the arrays position by position.
		/// </summary>
		private void setCrossingIds(CrossingId[] cids, Query query)
		{
			ArrayList al=new ArrayList(cids);
			al.Sort(new CrossingIdComparer());
			_crossingIds=(CrossingId[])al.ToArray(typeof(CrossingId));

			_queryCrossingIdRequest=query;
			_cubeCrossingIdRequest=query.cube;
		}

		/// <summary>
		/// Tells the Book conversion routines how the deprecated string is laid out.
		/// </summary>
		protected Book.CrossingStringType _oldCrossingType=Book.CrossingStringType.DtM;

		///<summary>Tuple class for scoping metadata action to a particular tuple.</summary>
		private class CrossingId
		{
			private int _dtId;
			private int _mId;

			public int dtId
			{
				get{return _dtId;}
			}
			public int mId
			{
				get{return _mId;}
			}
			public CrossingId(int dtId, int mId)
			{
				_dtId=dtId;
				_mId=mId;
			}

			public CrossingId(TupleHM tuple)
			{
				_dtId=tuple.hierarchy.dimensionTypeId;
				_mId=tuple.member.Id;
			}
		}

		/// <summary>
		/// Orders only by dimension type id; member ids play no part. A crossing is expected to
		/// hold one entry per dimension.
		/// </summary>
		private class CrossingIdComparer : IComparer
		{
			public int Compare(Object a, Object b)
			{
				int aDtId=((CrossingId)a).dtId;
				int bDtId=((CrossingId)b).dtId;
				return (aDtId - bDtId);
			}
		}

		///<summary>Empty constructor, necessary for deserialization.</summary>
		public Crossing() {}

		///<summary>Constructor with <c>tuples</c>.</summary>
		///<param name="tuples">Array of <c>TupleHM</c> dimension, member pairs defining the intersection.</param>
		///<param name="query">Used for passing Cube data when called from the SOM.</param>
		public Crossing(TupleHM[] tuples, Query query)
		{
			CrossingId[] cids=new CrossingId[tuples.Length];
			for(int i=0;i<tuples.Length;i++)
				cids[i]=new CrossingId(tuples[i]);
			setCrossingIds(cids, query);
		}

		///<summary>Constructor with dimension/member id pairs.</summary>
		///<param name="dtIds">Array of dimension type ids.</param>
		///<param name="mIds">Array of member ids.</param>
		///<param name="query">Used for passing Cube data when called from the SOM.</param>
		public Crossing(int[] dtIds, int[] mIds, Query query)
		{
			CrossingId[] cids=new CrossingId[dtIds.Length];
			for(int i=0;i<dtIds.Length;i++)
				cids[i]=new CrossingId(dtIds[i], mIds[i]);
			setCrossingIds(cids, query);
		}

		///<summary>Find the appropriate hierarchy, depending on whether it has been overridden in this Cube.</summary>
		///<param name="query">Provides scope information for overridden hierarchies.</param>
		///<param name="dimTypeId">Dimension type id to search for.</param>
		///<returns>Appropriate <c>Hierarchy</c> object.</returns>
		private static Hierarchy getHierarchyByDimensionType(Query query, int dimTypeId)
		{
			if(query==null)
				return null;
			if(query.cube==null)
				return null;

			QueryHierarchy qh=query.getQueryHierarchy(dimTypeId);
			if(qh==null)
				return query.cube.getHierarchyByDimensionType(dimTypeId);
			else
				return qh.getMetaDataHierarchy(query.cube, query);
		}

		///<summary>Find the appropriate hierarchy, depending on whether it has been overridden in this Cube.</summary>
		///<param name="query">Provides scope information for overridden hierarchies.</param>
		///<param name="dimTypeCode">Dimension type code to search for.</param>
		///<returns>Appropriate <c>Hierarchy</c> object.</returns>
		private static Hierarchy getHierarchyByDimensionType(Query query, String dimTypeCode)
		{
			if(query==null)
				return null;
			if(query.cube==null)
				return null;

			Hierarchy h=query.cube.getHierarchyByDimensionType(dimTypeCode);
			if(h==null)
				return null;

			QueryHierarchy qh=query.getQueryHierarchy(h.dimensionTypeId);
			if(qh==null)
				return h;
			else
				return qh.getMetaDataHierarchy(query.cube, query);
		}

		///<summary>Create a list of <c>TupleHM</c> objects representing this crossing.</summary>
		///<param name="query">Used for passing Cube data.</param>
		///<returns>Array of <c>TupleHM</c> dimension/member pairs.</returns>
		public TupleHM[] getTuples(Query query)
		{
			if(query==null)
				return null;

			CrossingId[] cids=getCrossingIds(query);

			if(cids==null)
				return null;

			TupleHM[] tuples=new TupleHM[cids.Length];
			for(int i=0;i<cids.Length;i++)
			{
				CrossingId cid=cids[i];

				Hierarchy h=getHierarchyByDimensionType(query, cid.dtId);
				if(h==null)
					return null;

				Member m=h.getMember(cid.mId);
				if(m==null)
					return null;

				// Tuples are built with an empty third argument.
				tuples[i]=new TupleHM(m, h, "");
			}
			return tuples;
		}

		///<summary>Determine whether this crossing is a subset of <c>c2</c>, i.e. every tuple
		///in this crossing is also in <c>c2</c> (<c>c2</c> may be larger than this one).</summary>
		///<param name="c2">Candidate superset.</param>
		///<param name="query">Provides scope information for overridden hierarchies.</param>
		///<returns><c>true</c> if this crossing is a subset of <c>c2</c>.</returns>
		public Boolean subsetOf(Crossing c2, Query query)
		{
			if(query==null)
				return false;
			if(c2==null)
				return false;

			CrossingId[] cids1=getCrossingIds(query);
			CrossingId[] cids2=c2.getCrossingIds(query);

			if(cids1==null || cids2==null)
				return false;

			// A longer crossing can never be contained in a shorter one. Equal lengths reduce to
			// plain equality.
			if(cids1.Length>cids2.Length)
				return false;
			if(cids1.Length==cids2.Length)
					return this.equals(c2, query);
			else
			{
				// Merge walk over two arrays sorted by dimension type id. Entries in c2 whose
				// dimension is missing from this crossing are skipped. A shared dimension with a
				// different member fails at once. Example: {1:5, 3:7} against {1:5, 2:9, 3:7}
				// skips 2:9 and returns true. {1:5, 3:8} against the same set returns false.
				int i1=0, i2=0;
				while(i1<cids1.Length)
				{
					if(i2>=cids2.Length)
						return false;
					if(cids1[i1].dtId==cids2[i2].dtId)
					{
						if(cids1[i1].mId!=cids2[i2].mId)
							return false;
						i1++;
						i2++;
					}
					else
						i2++;
				}
				return true;
			}
		}

		///<summary>Determine whether this crossing is a subset of a tuple set, i.e. every tuple
		///in this crossing is also in <c>thm</c> (<c>thm</c> may be larger than this one).</summary>
		///<param name="thms">Candidate superset.</param>
		///<param name="query"> Used to pass Query object when called from SOM.</param>
		///<returns><c>true</c> if this crossing is a subset of <c>thms</c>.</returns>
		public Boolean subsetOf(TupleHM[] thms, Query query)
		{
			return subsetOf(new Crossing(thms, query), query);
		}
				
		///<summary>Determine if this crossing matches another.</summary>
		///<param name="c2">The other crossing.</param>
		///<param name="query">Provides scope information for overridden hierarchies.</param>
		///<returns><c>true</c> if hierarchy and tuple equality.</returns>
		public Boolean equals(Crossing c2, Query query)
		{
			if(query==null)
				return false;
			if(c2==null)
				return false;

			// Both sides are resolved against the same query, so codes saved under different
			// scopes are compared through the hierarchies that query currently uses.
			CrossingId[] cids1=getCrossingIds(query);
			CrossingId[] cids2=c2.getCrossingIds(query);

			if(cids1==null || cids2==null)
				return false;

			if(cids1.Length!=cids2.Length)
				return false;
			else
			{
				// Position-wise comparison is valid only because both arrays are sorted by
				// dimension type id.
				for(int i=0;i<cids1.Length;i++)
				{
					if(cids1[i].dtId!=cids2[i].dtId)
						return false;
					if(cids1[i].mId!=cids2[i].mId)
						return false;
				}
				return true;
			}
		}

		///<summary>Determine if this crossing matches a list of tuples.</summary>
		///<param name="thms">The list of tuples.</param>
		///<param name="query">Provides scope information for overridden hierarchies.</param>
		///<returns><c>true</c> if hierarchy and tuple equality.</returns>
		public Boolean equals(TupleHM[] thms, Query query)
		{
			return equals(new Crossing(thms, query), query);
		}

		public static String[] splitCrossing(String crossingString)
		{
			return StringListPersistence.decode(crossingString);
		}

		/// <summary>
		/// Decodes alternating dimension type code and member code entries. For example, four
		/// entries give two pairs. An odd count, or any code that cannot be resolved, yields null
		/// instead of a partial crossing.
		/// </summary>
		private static CrossingId[] getCrossingIds(String crossingString, Query query)
		{
			if(crossingString==null||crossingString.Length<=0)
				return null;
			if(query==null)
				return null;

			String[] splits=splitCrossing(crossingString);
			if(splits.Length%2!=0)
				//odd count, bad
				return null;

			ArrayList al=new ArrayList();

			for(int i=0;i<splits.Length;i+=2)
			{
				String dtstr=splits[i];
				Hierarchy h=getHierarchyByDimensionType(query, dtstr);
				if(h==null)
					return null;

				String mstr=splits[i+1];
				Member m=h.getMember(mstr);
				if(m==null)
					return null;

				al.Add(new CrossingId(h.dimensionTypeId, m.Id));
			}

			// The result is sorted so that it matches arrays built by setCrossingIds.
			al.Sort(new CrossingIdComparer());

			return (CrossingId[])al.ToArray(typeof(CrossingId));
		}

		/// <summary>
		/// Inverse of the string form of getCrossingIds: writes dimension code and member code
		/// pairs in dimension order. Any lookup that fails yields "" for the whole crossing, never
		/// a partial string.
		/// </summary>
		private static String getCrossingString(CrossingId[] crossingIds, Query query)
		{
			if(crossingIds==null||crossingIds.Length<=0)
				return "";
			
			ArrayList al=new ArrayList(crossingIds);
			al.Sort(new CrossingIdComparer());
			
			// Two slots per pair: the dimension code at an even index and the member code at the
			// next index.
			String[] tuples=new String[al.Count*2];
			
			for(int i=0;i<al.Count;i++)
			{
				CrossingId cid=(CrossingId)al[i];

				Hierarchy h=getHierarchyByDimensionType(query, cid.dtId);
				if(h==null)
					return "";
				Member m=h.getMember(cid.mId);
				if(m==null)
					return "";

				tuples[i*2]=h.dimensionTypeCode;
				tuples[i*2+1]=m.Code;
			}
			
			return StringListPersistence.encode(tuples);
		}

		///<summary>Convrt this crossing from old frequency-embedding format to new format.</summary>
		///<param name="q">Query used for the conversion.</param>
		public void convertFrequency(Query q)
		{
			if(q==null)
				return;

			// This must run before convertIdToCode, because a successful convertIdToCode sets the
			// deprecated string to null.
			if(_crossingDeprecated==null || _crossingDeprecated.Length<=0)
				Global.DebugMessage("ERROR: Frequency conversion for Crossing called *after* ID to code conversion.", Global.DebugMessageLevel.Error);
			else
				_crossingDeprecated=Book.convertFrequency(_crossingDeprecated, q, _oldCrossingType);
		}

		///<summary>Convert the deprecated DTID-MID crossing string to DTCODE-MCODE format.</summary>
		///<param name="q">Needed for code-to-Id lookup.</param>
		///<returns>True if successful and crossingCodes are ready to be used.</returns>
		public Boolean convertIdToCode(Query q)
		{
			if(q==null)
				return false;

			if(_crossingDeprecated==null || _crossingDeprecated.Length<=0)
			{
				Global.DebugMessage("ERROR: Id to code conversion for Crossing called with bad deprecated crossing.", Global.DebugMessageLevel.Error);
				return false;
			}

			// Book.convertIdToCode writes the result straight into _crossingCodes. The deprecated
			// string is cleared only on success, so a failed call leaves it in place to try again.
			if(!(Book.convertIdToCode(_crossingDeprecated, q, _oldCrossingType, out _crossingCodes)))
				return false;
			_crossingDeprecated=null;
					
			return true;
		}
	} //End of Crossing class
}
