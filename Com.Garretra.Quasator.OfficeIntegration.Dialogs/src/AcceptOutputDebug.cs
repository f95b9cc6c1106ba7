/*
 * Holds the parameters of one copy-data request and renders them as a labelled, multi-line text
 * block for debug output. The constructor stores each value as passed, keeping the caller's array
 * references. ToString writes one labelled entry per value, each followed by two CRLF sequences,
 * and joins the string arrays through printArrayString. If building the text throws, a fixed
 * fallback message is returned instead.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using Com.Garretra.Quasator.OfficeIntegration.View;
using System.Linq;
using System.Text;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
   class AcceptOutputDebug
   {

      
      private int _vcubeID;

      
      private int _formsetId;

      
      private int _formId;

      
      private int _lockToken;

      
      private String _clientTableId;

      private String _startTimeMemCode;
      private int _numberOfTimeInterval;
      private double _scalingFactor;
      private String[] _dimensionTypeCode;
      private String[] _sourceMemberCode;
      private String[] _targetMemberCode;

 
      /// <summary>
      /// The arrays are kept by reference, so changes the caller makes to them later show up in the
      /// ToString text.
      /// </summary>
      public AcceptOutputDebug(int vcubeID, int formsetId, int formId, int lockToken, String clientTableId, 
         String startTimeMemCode, int numberOfTimeInterval, double scalingFactor, String[] dimensionTypeCode,
         String[] sourceMemberCode, String[] targetMemberCode)
      {
         _vcubeID = vcubeID;
         _formsetId = formsetId;
         _formId = formId;
         _lockToken = lockToken;
         _clientTableId = clientTableId;
         _startTimeMemCode = startTimeMemCode;
         _numberOfTimeInterval = numberOfTimeInterval;
         _scalingFactor = scalingFactor;
         _dimensionTypeCode = dimensionTypeCode;
         _sourceMemberCode = sourceMemberCode;
         _targetMemberCode = targetMemberCode;
      }

 
      public override String ToString()
      {
         // Any exception raised while formatting is swallowed and the fixed "Not Available" text
         // below is returned, so this method does not throw from this block.
         try
         {
            // The header is the builder's initial content, so the first label is appended directly
            // after it on the same line.
            StringBuilder sb = new System.Text.StringBuilder("++++ Copy Data ++++");

            sb.Append("vcube = " + _vcubeID.ToString() + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("formsetId = " + _formsetId.ToString() + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("formId = " + _formId.ToString() + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("lockToken = " + _lockToken.ToString() + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("tableId = " + _clientTableId + Constants.Character_CRLF + Constants.Character_CRLF);

            sb.Append("startTimeMember = " + _startTimeMemCode + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("number of time intervals = " + _numberOfTimeInterval.ToString() + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("scale factor = " + _scalingFactor.ToString() + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("number of time intervals = " + _numberOfTimeInterval.ToString() + Constants.Character_CRLF + Constants.Character_CRLF);

            // The arrays go through printArrayString, which gives Constants.Character_Null for a
            // null or empty array.
            sb.Append("dimension type codes = " + printArrayString(_dimensionTypeCode) + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("source codes = " + printArrayString(_sourceMemberCode) + Constants.Character_CRLF + Constants.Character_CRLF);
            sb.Append("target codes = " + printArrayString(_targetMemberCode) + Constants.Character_CRLF + Constants.Character_CRLF);

            sb.Append("++++ end ++++");

            return sb.ToString();
         }
         catch 
         {
            //eat it
         }

          return "++++ Copy Data Not Available++++";
      } 
 
      /// <summary>
      /// Appends " ++ " after every element, including the last, and a CRLF after every tenth
      /// element. For example, 12 codes give ten entries, a CRLF, then two more entries.
      /// </summary>
      private String printArrayString(String[] ss)
      {
         String sep = " ++ ";
         StringBuilder sb = new System.Text.StringBuilder("");
         // This early return gives null or empty input the Constants.Character_Null value instead
         // of an empty result.
         if (ss == null || ss.Length == 0) return Constants.Character_Null;

         int count = 0;
         foreach (string s in ss)
         {

            // A null element adds only the separator, since concatenating null yields an empty
            // string.
            sb.Append(s + sep);
            count++;
            if (count % 10 == 0)
            {
               sb.Append(Constants.Character_CRLF);
            }
         }

         return sb.ToString();
      }
   }
}
