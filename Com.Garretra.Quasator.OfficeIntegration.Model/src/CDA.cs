/*
 * Exposes the CDA lookups, each of which builds one specialised query object, queues the parameter
 * array, runs the query and reads the result back with the same parameters. Refusals and missing
 * results become Double.NaN for numeric lookups or a localized error string for text lookups.
 * Comment DTOs from the Excel service are turned into CommentThread objects stamped with the
 * cube's Id. CDACommentThread then picks one comment from a list of threads by 1-based thread and
 * comment positions, where -1 means the newest by date, and formats it with a letter code. The two
 * comparers order threads and replies by date, ascending unless SortType is set to a value other
 * than 1.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Summary description for CDA.
	/// </summary>
	public class CDA
	{
		/// <summary>
		/// Looks the key up in the resource set named Translate that is embedded in this assembly.
		/// A new ResourceManager is built on every call, and ResourceManager.GetString returns null
		/// when the key is absent.
		/// </summary>
		internal static string getCDAErrorString(string errorString)
		{
			String name = "Com.Garretra.Quasator.OfficeIntegration.Model.Translate";
			System.Resources.ResourceManager RM = new System.Resources.ResourceManager(name, System.Reflection.Assembly.GetExecutingAssembly());
			return RM.GetString(errorString);
		}
		/// <summary>
		/// Every lookup below follows the same order. addCDAQuery must accept the parameters before
		/// execute runs, and getCDAQuery must receive the identical array so that it rebuilds the
		/// same key. Here a refusal or an absent result gives Double.NaN. A present result must be
		/// a boxed double, because unboxing any other type throws.
		/// </summary>
		public static double CDAGet(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA)
		{

			CDAGetQuery cdaQuery = new CDAGetQuery(sp, cp, htCDA);
			if (!cdaQuery.addCDAQuery(parms))
				return Double.NaN;

			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
				return Double.NaN;
			return (double)o;
		}

		/// <summary>
		/// Text form of the same pattern. A refused parameter array yields the CDAInputErrorString
		/// resource and an absent result yields CDAOutputErrorString, so the caller receives a
		/// message rather than the raw null. A stored result must be a string for the final cast to
		/// succeed.
		/// </summary>
		public static string CDAName(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA)
		{
			CDANameQuery cdaQuery = new CDANameQuery(sp, cp, htCDA);
			if (!cdaQuery.addCDAQuery(parms))
			{
				return (CDA.getCDAErrorString("CDAInputErrorString"));
			}
            
			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
			{
				return (CDA.getCDAErrorString("CDAOutputErrorString"));
			}
			return (String)o;
		}
        
		/// <summary>
		/// Same add, execute and read order and the same two error resources as CDAName.
		/// </summary>
		public static string CDADesc(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA)
		{
			CDADescQuery cdaQuery = new CDADescQuery(sp, cp, htCDA);
			if (!cdaQuery.addCDAQuery(parms))
			{
				return (CDA.getCDAErrorString("CDAInputErrorString"));
			}

			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
			{
				return (CDA.getCDAErrorString("CDAOutputErrorString"));
			}
			return (String)o;
		}

		/// <summary>
		/// Same NaN convention as CDAGet, applied to a rate query.
		/// </summary>
		public static double CDARate(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA)
		{
			CDARateQuery cdaQuery = new CDARateQuery(sp, cp, htCDA);
			if (!cdaQuery.addCDAQuery(parms))
				return Double.NaN;

			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
				return Double.NaN;
			return (double)o;
		}

		/// <summary>
		/// Same NaN convention as CDAGet.
		/// </summary>
		public static double CDACXRate(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA)
		{
			CDACXRateQuery cdaQuery = new CDACXRateQuery(sp, cp, htCDA);
			if (!cdaQuery.addCDAQuery(parms))
				return Double.NaN;

			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
				return Double.NaN;
			return (double)o;
		}

		/// <summary>
		/// Same NaN convention as CDAGet.
		/// </summary>
		public static double CDAXRate(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA)
		{
			CDAXRateQuery cdaQuery = new CDAXRateQuery(sp, cp, htCDA);

			if (!cdaQuery.addCDAQuery(parms))
				return Double.NaN;

			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
				return Double.NaN;
			return (double)o;
		}

		/// <summary>
		/// Same error-resource convention as CDAName.
		/// </summary>
		public static string CDAProperty(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA)
		{
			CDAPropertyQuery cdaQuery = new CDAPropertyQuery(sp, cp, htCDA);
			if (!cdaQuery.addCDAQuery(parms))
			{
				return (CDA.getCDAErrorString("CDAInputErrorString"));
			}
            
			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
			{
				return (CDA.getCDAErrorString("CDAOutputErrorString"));
			}
			return (String)o;
		}

		/// <summary>
		/// reportID goes only to the query constructor; the input and output errors map to the same
		/// two resource strings as CDAName.
		/// </summary>
		public static string CDAComment(string[] parms, ServerProviderInterface sp, CubeProviderInterface cp, System.Collections.Hashtable htCDA, int reportID)
		{
			CDACommentQuery cdaQuery = new CDACommentQuery(sp, cp, htCDA, reportID);
			if (!cdaQuery.addCDAQuery(parms))
			{
				return (CDA.getCDAErrorString("CDAInputErrorString"));
			}
            
			cdaQuery.execute();
			Object o = cdaQuery.getCDAQuery(parms);
			if (o == null)
			{
				return (CDA.getCDAErrorString("CDAOutputErrorString"));
			}
			return (String)o;
		}

		/// <summary>
		/// Reads parms from index 4 onward as pairs of dimension code and member code, so indexes 0
		/// to 3 play no part here. An unknown dimension or member aborts the whole build with null
		/// after a debug message. Pairs on the cube's currency or frequency dimension are dropped,
		/// and each remaining pair becomes one axis that selects a single member id. Example: parms
		/// of length 8 holds two pairs; if the second is on the currency dimension, the result has
		/// one axis.
		/// </summary>
		private static Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] createSDA(string[] parms, Cube cube)
		{
			System.Collections.Generic.List<Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis> lsda = new System.Collections.Generic.List<Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis>();
			System.Collections.Generic.List<TupleHM> tupleList = new System.Collections.Generic.List<TupleHM>();

			for (int i = 4; i < parms.Length; i += 2)
			{
				Hierarchy h = cube.getHierarchyByDimensionCode(parms[i]);
				if (h == null)
				{
					Global.DebugMessage(string.Format("CDAComment failed. {0} hierarchy not found.", parms[i]), Global.DebugMessageLevel.Info);
					return null;
				}   
				Member m = h.getMember(parms[i + 1]);
				if (m == null)
				{
					Global.DebugMessage(string.Format("CDAComment failed. {0} member not found.", parms[i + 1]), Global.DebugMessageLevel.Info);
					return null;
				}       
				tupleList.Add(new TupleHM(m, h, ""));
			}

			Hierarchy currencyH = cube.getCurrencyHierarchy();
			Hierarchy frequencyH = cube.getFrequencyHierarchy();

			foreach (TupleHM tuple in tupleList)
			{
				// The comparison uses dimension ids, not hierarchies, so every hierarchy of the
				// currency or frequency dimension is excluded.
				int dimensionID = tuple.hierarchy.dimensionDTO.ID;
				if (dimensionID != currencyH.dimensionDTO.ID &&
					dimensionID != frequencyH.dimensionDTO.ID)
				{
					Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis();
					Hierarchy h = tuple.hierarchy;
					Member m = tuple.member;
					sda.dimensionID = h.dimensionDTO.ID;
					sda.hierarchyID = h.Id;
					sda.setMemberIDs(new int[1] { m.Id }, true);
                    
					lsda.Add(sda);
				}
			}
			return lsda.ToArray();
		}

		/// <summary>
		/// Builds one thread. The top comment becomes the thread's comment, or null when the DTO
		/// has none, and every converted comment carries cube.Id. Replies are converted only when
		/// replyCount is positive and the reply array exists with exactly replyCount entries.
		/// Otherwise the reply array stays null while replyCount is still passed on; for example,
		/// replyCount 3 with two reply DTOs gives null replies but a count of 3.
		/// </summary>
		public static CommentThread toCommentThread(Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentsDTO ccDTO, Cube cube)
		{
			FMExcelService.CellCommentsDTO ccoTL = ccDTO;

			Comment comment = null;
			if (ccoTL.topComment != null)
				comment = new Comment(((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).commentText,
					((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).authorName,
					((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).creationDateTime,
					((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).commentID,
					cube.Id,
					((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).userID,
					(Comment.CommentScope)System.Enum.ToObject(typeof(Comment.CommentScope), ((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).scope),
					((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).privateComment);

			Comment[] replies = null;
			if (ccoTL.replyCount > 0 && ccoTL.commentReplies != null && ccoTL.commentReplies.Length == ccoTL.replyCount)
			{
				replies = new Comment[ccoTL.replyCount];
				for (int z = 0; z < ccoTL.commentReplies.Length; z++)
				{
					Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO ccDTOL = (Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.commentReplies[z];
					// Enum.ToObject converts the numeric scope to CommentScope without checking
					// that the value names a defined member.
					Comment c1 = new Comment(ccDTOL.commentText, ccDTOL.authorName, ccDTOL.creationDateTime, ccDTOL.commentID, cube.Id, ccDTOL.userID,
						(Comment.CommentScope)System.Enum.ToObject(typeof(Comment.CommentScope), ccDTOL.scope), ccDTOL.privateComment);
					replies[z] = c1;
				}
			}
			return new CommentThread(comment, replies, ccoTL.replyCount);
		}

		/// <summary>
		/// Applies the same per-DTO conversion as toCommentThread to the DTO list carried by the
		/// request. The result has one thread per DTO, in the list's order.
		/// </summary>
		public static CommentThread[] toCommentThreadA(CommentDTOsWithRequest cDTOsRequest, Cube cube)
		{
			FMExcelService.CellCommentsDTO[] ccDTOs = (FMExcelService.CellCommentsDTO[])cDTOsRequest.ccDTOList.ToArray();
			CDACommentQuery.CommentCrossingRequest cReq = cDTOsRequest.ccReq;

			CommentThread[] ctA = new CommentThread[ccDTOs.Length];
			for (int i = 0; i < ccDTOs.Length; i++)
			{
				Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentsDTO ccoTL = (Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentsDTO)ccDTOs[i];
				Comment comment = null;
				if (ccoTL.topComment != null)
					comment = new Comment(((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).commentText,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).authorName,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).creationDateTime,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).commentID,
						cube.Id,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).userID,
						(Comment.CommentScope)System.Enum.ToObject(typeof(Comment.CommentScope), ((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).scope),
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).privateComment);

				Comment[] replies = null;
				if (ccoTL.replyCount > 0 && ccoTL.commentReplies != null && ccoTL.commentReplies.Length == ccoTL.replyCount)
				{
					replies = new Comment[ccoTL.replyCount];
					for (int z = 0; z < ccoTL.commentReplies.Length; z++)
					{
						Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO ccDTOL = (Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.commentReplies[z];
						Comment c1 = new Comment(ccDTOL.commentText, ccDTOL.authorName, ccDTOL.creationDateTime, ccDTOL.commentID, cube.Id, ccDTOL.userID,
							(Comment.CommentScope)System.Enum.ToObject(typeof(Comment.CommentScope), ccDTOL.scope), ccDTOL.privateComment);
						replies[z] = c1;
					}
				}
				CommentThread ct = new CommentThread(comment, replies, ccoTL.replyCount);
				ctA[i] = ct;
			}
			return ctA;   
		}

		/// <summary>
		/// Same conversion for a plain DTO array, producing one thread per element in input order.
		/// </summary>
		public static CommentThread[] toCommentThreadA(Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentsDTO[] ccDTOs, Cube cube)
		{
			CommentThread[] ctA = new CommentThread[ccDTOs.Length];
			for (int i = 0; i < ccDTOs.Length; i++)
			{
				Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentsDTO ccoTL = (Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentsDTO)ccDTOs[i];
				Comment comment = null;
				if (ccoTL.topComment != null)
					comment = new Comment(((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).commentText,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).authorName,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).creationDateTime,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).commentID,
						cube.Id,
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).userID,
						(Comment.CommentScope)System.Enum.ToObject(typeof(Comment.CommentScope), ((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).scope),
						((Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.topComment).privateComment);

				Comment[] replies = null;
				if (ccoTL.replyCount > 0 && ccoTL.commentReplies != null && ccoTL.commentReplies.Length == ccoTL.replyCount)
				{
					replies = new Comment[ccoTL.replyCount];
					for (int z = 0; z < ccoTL.commentReplies.Length; z++)
					{
						Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO ccDTOL = (Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.CellCommentDTO)ccoTL.commentReplies[z];
						Comment c1 = new Comment(ccDTOL.commentText, ccDTOL.authorName, ccDTOL.creationDateTime, ccDTOL.commentID, cube.Id, ccDTOL.userID,
							(Comment.CommentScope)System.Enum.ToObject(typeof(Comment.CommentScope), ccDTOL.scope), ccDTOL.privateComment);
						replies[z] = c1;
					}
				}
				CommentThread ct = new CommentThread(comment, replies, ccoTL.replyCount);
				ctA[i] = ct;
			}
			return ctA;
		}
	}

	/// <summary>
	/// Summary description for CDACommentThread.
	/// </summary>
	internal class CDACommentThread
	{
		/// <summary>
		/// This is the caller's own list, and setComment sorts it in place, so the caller sees the
		/// new order afterwards.
		/// </summary>
		private System.Collections.Generic.List <CommentThread> _ctL;
		private int _threadIdx;
		private int _commentIdx;
		private string _infoType;
		private Comment _comment;

		/// <summary>
		/// The chosen comment is resolved once, here in the constructor; getOutputString later only
		/// formats it.
		/// </summary>
		public CDACommentThread(System.Collections.Generic.List <CommentThread> ctl, int threadIdx, int commentIdx, string infoType)
		{
			this._ctL = ctl;
			this._threadIdx = threadIdx;
			this._commentIdx = commentIdx;
			this._infoType = infoType;
			this.setComment();
		}
        
		/// <summary>
		/// Threads are first ordered by top-comment date, ascending, so threadIdx 1 is the oldest
		/// thread and -1 the newest. commentIdx 1 is the top comment, 2 onward are replies ordered
		/// by date, and -1 is the newest reply, or the top comment when the thread has no replies.
		/// Zero for either index, or a thread index above the thread count, leaves _comment null.
		/// </summary>
		private void setComment()
		{
			CommentThread ct = null;
			CommentThreadComparer ctC = new CommentThreadComparer ();
			this._ctL.Sort (ctC.Compare);

			if (this._threadIdx == 0 || this._threadIdx > this._ctL.Count || this._commentIdx == 0)
			{
				this._comment = null;
				Global.DebugMessage(string.Format("CDAComment failed. ThreadIdx {0} is out of bounds. Thread count is {1}.", 
					this._threadIdx.ToString(), this._ctL.Count.ToString()), Global.DebugMessageLevel.Info);
				
				return;
			}
			if (this._threadIdx == -1)
			{
				ct = this._ctL[this._ctL.Count - 1];
			}
			else
			{
				ct = this._ctL[this._threadIdx - 1];
			}
			if (this._commentIdx == 1)
			{
				this._comment = ct.comment;
				
				return;
			}
			else if (this._commentIdx == -1 && (ct.replyCount == 0))
			{
				this._comment = ct.comment;
				
				return;
			}
			// Maps a reply position to a 0-based index, so commentIdx 2 is reply 0. Example:
			// commentIdx 3 with replyCount 2 gives tmpI 1, the second reply by date, while
			// commentIdx 4 gives tmpI 2, which is out of range and leaves _comment null. For
			// commentIdx -1, tmpI is -3 and passes this check.
			int tmpI = this._commentIdx - 2;
			if (tmpI >= ct.replyCount)
			{
				this._comment = null;
				Global.DebugMessage(string.Format("CDAComment failed. CommentIdx {0} is out of bounds. Replies count is {1}.", 
					this._commentIdx.ToString(), ct.replyCount.ToString()), Global.DebugMessageLevel.Info);
				return;
			}
			// Replies are copied into a new list before sorting, so the thread's own reply array
			// keeps its order. A null reply array with a positive replyCount ends with a null
			// comment.
			System.Collections.Generic.List<Comment> replies = new System.Collections.Generic.List<Comment>();
			if (ct.replies == null || ct.replyCount < 1)
			{
				replies = null;
			}
			else
			{
				foreach (Comment c1 in ct.replies)
				{
					replies.Add(c1);
				}
				CommentComparer cC = new CommentComparer();
				replies.Sort(cC.Compare);
			}
			if (replies == null)
			{
				this._comment = null;
				
				return;
			}
			else if (this._commentIdx == -1)
			{
				this._comment = replies[replies.Count - 1];
			}
			else
			{
				this._comment = (Comment)replies[tmpI];
			}
		}

		/// <summary>
		/// Returns the error constant whenever the constructor resolved no comment.
		/// </summary>
		public string getOutputString()
		{
			if (null == this._comment)
				return Constants.CDAComment_Error_ReturnValue;
			else
				return this.getInfo();
		}

		private string getInfo()
		{
			// A null or empty info type falls back to the default letter code before formatting.
			if (_infoType == null || _infoType == "" || _infoType.Length == 0)
			{
				_infoType = Constants.Character_CDAComment_ReturnType_Default;
			}
			if (!System.Text.RegularExpressions.Regex.IsMatch(_infoType, "^[Constants.Character_CDAComment_ReturnType]"))
			{
				return Constants.CDAComment_Error_ReturnValue;
			}
			System.Text.StringBuilder infoString = new System.Text.StringBuilder("");
			String space = Constants.Character_Space;
            
			// Each letter appends one field: A the author, T the text, D the date formatted by
			// CommonUtils. Other letters append nothing but still add a separator. Example: "AD"
			// gives the author, the separator, then the formatted date, with no trailing
			// separator.
			for (int i = 0; i < _infoType.Length; i++)
			{
				switch (this._infoType[i])
				{
					case 'A':  // Print author
						infoString.Append(this._comment.author);
						break;
					case 'T':  // Print text
						infoString.Append(this._comment.theComment);
						break;
					case 'D':  // Print date
						infoString.Append(CommonUtils.formatDate(this._comment.date));
						break;
				}
				if (i < _infoType.Length-1)
				{
					infoString.Append(space);
				}					
			}
			return infoString.ToString();
		}
	}

	/// <summary>
	/// Used to sort list of comment threads.
	/// Sort by date in ascending order
	/// </summary>
	internal class CommentThreadComparer : System.Collections.Generic.IComparer<CommentThread>
	{
		/// <summary>
		/// A value of 1 sorts ascending by the top comment's date; any other value swaps the
		/// operands and sorts descending.
		/// </summary>
		private int _sortType = 1;

		public int SortType
		{
			get
			{
				return _sortType;
			}
			set
			{
				_sortType = value;
			}
		}

		public int Compare(CommentThread a, CommentThread b)
		{
			if (this._sortType == 1)
				return a.comment.date.CompareTo(b.comment.date);
			else
				return b.comment.date.CompareTo(a.comment.date);

		}
	}


	/// <summary>
	/// Used to sort list of replies comments.
	/// Sort by date in ascending order
	/// </summary>
	public class CommentComparer : System.Collections.Generic.IComparer<Comment>
	{
		/// <summary>
		/// Same rule as CommentThreadComparer, applied to each comment's own date.
		/// </summary>
		private int _sortType = 1;

		public int SortType
		{
			get
			{
				return _sortType;
			}
			set
			{
				_sortType = value;
			}
		}

		public int Compare(Comment a, Comment b)
		{
			if (this._sortType == 1)
				return a.date.CompareTo(b.date);
			else
				return b.date.CompareTo(a.date);
		}
	}
}
