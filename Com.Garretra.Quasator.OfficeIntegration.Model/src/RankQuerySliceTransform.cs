/*
 * Builds an MDX TopCount, BottomCount, TopPercent or BottomPercent call over an axis member set,
 * ranked by the transform's measure. The constructor keeps the caller's rank as the original and
 * works on an XML deep copy. getMDXString picks the function name from the rank operation and from
 * whether the parameters give a percent alone. It then fills in the set, the parameter text from
 * the base class and the measure crossing.
 */
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	public class RankQuerySliceTransform : QuerySliceTransform
	{
		/// <summary>
		/// For function "TopCount", set "[A].[B]", parameter "10" and measure M, the result is
		/// "TopCount({[A].[B]}, 10, M)". The doubled braces are format escapes.
		/// </summary>
		private const
			string _mdxRankingTemplate = "{0}({{{1}}}, {2}, {3})";
		private const
			string _mdxRankOperationBottomCount = "BottomCount";
		private const
			string _mdxRankOperationBottomPercent = "BottomPercent";
		private const
			string _mdxRankOperationTopCount = "TopCount";
		private const
			string _mdxRankOperationTopPercent = "TopPercent";

		public RankQuerySliceTransform(Query query, RankSliceTransform rank)
			: base(query)
		{
			if (rank != null)
			{
				_sttnOrig = rank;
				_sttn = rank.deepCopyViaXML<RankSliceTransform>();
			}
		}

		internal override string getMDXString(string mdxAxisMemberSet, bool refreshFromQuery = false)
		{
			RankSliceTransform rank = (RankSliceTransform)_sttn;

			// The isConstant result is not used for ranking; every parameter text is used as is.
			bool isConstant;

			return
				string.Format(_mdxRankingTemplate
				, getMDXFunctionString()
				, mdxAxisMemberSet
				, getParametersString(rank.parameters, out isConstant)
				, getCrossingString(rank.measure)
				);
		}

		/// <summary>
		/// A rank is percent-based only when "percent" is its sole parameter kind. Percent with a
		/// crossing still ranks by count, using the scaled crossing as the count.
		/// </summary>
		public static bool isPercentBased(RankSliceTransform rank)
		{
			if (rank == null)
				return false;

			var ps = rank.parameters;
			if (ps == null || ps.Length == 0)
				return false;

			var dict = ps.ToDictionary(parm => parm.name, parm => parm.parameterValue);

			bool hasConstant = dict.ContainsKey("constant");
			bool hasCrossing = dict.ContainsKey("crossing");

			bool hasPercent = dict.ContainsKey("percent");

			if (!hasConstant && !hasCrossing && hasPercent)
				return true;

			return false;
		}

		private string getMDXFunctionString()
		{
			RankSliceTransform rank = (RankSliceTransform)_sttn;

			string ret;
			bool percentBased = isPercentBased(rank);
			// The operation is read from a fresh deep copy of the working rank.
			var operation = convertRank(rank, _query).rankOperationEnum;
			switch (operation)
			{
				case RankSliceTransform.Operation.top:
					ret = percentBased ? _mdxRankOperationTopPercent : _mdxRankOperationTopCount;
					break;
				case RankSliceTransform.Operation.bottom:
					ret = percentBased ? _mdxRankOperationBottomPercent : _mdxRankOperationBottomCount;
					break;
				default:
					// Any operation other than top or bottom gives an empty function name in front
					// of the argument list.
					ret = string.Empty;
					break;
			}

			return ret;
		}

		private static RankSliceTransform convertRank(RankSliceTransform rankTransform, Query query)
		{
			if (rankTransform == null)
				return null;

			RankSliceTransform convertedRank
				= rankTransform.deepCopyViaXML<RankSliceTransform>();

			return convertedRank;
		}

		private static RankSliceTransform.Operation flip(RankSliceTransform.Operation operation)
		{
			return operation == RankSliceTransform.Operation.top
				? RankSliceTransform.Operation.bottom
				: RankSliceTransform.Operation.top;
		}
	}
}
