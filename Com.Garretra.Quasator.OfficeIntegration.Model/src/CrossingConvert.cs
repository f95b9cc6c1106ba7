/*
 * Rewrites legacy id-based crossing strings, which are split on the pre-4.3 separator into groups
 * of three ids (dimension, hierarchy, member) for DHM or two (dimension type, member) for DtM.
 * convertFrequency swaps placeholder frequency groups for the cube's real frequency hierarchy and
 * member ids and rejoins the elements with the same separator. convertIdToCode instead turns every
 * group into a dimension type code and member code pair and encodes the pairs with
 * StringListPersistence. Both give null or false when the string is empty, the grouping is uneven,
 * or a cube, hierarchy or member lookup fails, rather than a partial result.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
  public class CrossingConvert
    {
      public static string convertFrequency(string crossing, Query q, CrossingStringType cst) {
        string[] crossingElements = null;
        int offset = -1;      
        
        if (crossing == null || crossing.Length <= 0) {
            return null;
        }

        crossingElements = crossing.Split(Constants.Crossing_Separator_Pre43.ToCharArray());

        // The offset is the group size, so the loop below steps one whole group at a time.
        if (cst == CrossingStringType.DHM) {
          offset = 3;
        }
        else if (cst == CrossingStringType.DtM) {
          offset = 2;
          }
        else {
          return null;
        }

        // For example, five DtM elements leave a remainder of 1, so the string is rejected.
        if (crossingElements.Length % offset != 0) {
            return null;
        }

        bool replacedFun = false;
        for (int i = 0; i < crossingElements.Length; i += offset) {
          int dimensionId = 0, hierarchyId = 0, memberId = 0;
          int dimensionTypeId = 0;
          bool replace = false;

          if (cst == CrossingStringType.DHM) {            
            dimensionId = int.Parse(crossingElements[i]);
            hierarchyId = int.Parse(crossingElements[i + 1]);
            memberId = int.Parse(crossingElements[i + 2]);
            // A placeholder group has dimension and hierarchy ids of zero in DHM form or a
            // dimension type of -1 in DtM form; its member id is a position in
            // Query.clientFrequencyMembers.
            if (dimensionId == 0 && hierarchyId == 0) {
              replace = true;
            }
          }
          else if (cst == CrossingStringType.DtM) {
            dimensionTypeId = int.Parse(crossingElements[i]);
            memberId = int.Parse(crossingElements[i + 1]);
            if (dimensionTypeId == -1) {
              replace = true;
            }
          }
          
          // these are a deprecated index in the crossing string:
          if (replace) {

            if (q == null) {
              return null;
            }

            Cube c = q.cube;
            if (c == null) {
              return null;
            }

            Hierarchy fhier = c.getFrequencyHierarchy();
            if (fhier == null) {
              return null;
            }

            // Search the frequency hierarchy for the correct frequency name.
            string fname = Query.clientFrequencyMembers[memberId - 1]; // Ids are 1 based.

            // The frequency member is looked up by name, so a placeholder member id of 3 resolves
            // the name at clientFrequencyMembers[2].
            Member fmem = fhier.getMember(fname);
            if (fmem == null) {
              return null;
            }

            // Found our frequency hierarchy and member!
            dimensionId = fhier.dimensionDTO.ID;
            hierarchyId = fhier.Id;
            memberId = fmem.Id;
            dimensionTypeId = fhier.dimensionTypeId;

            // The real ids are written back into the same element slots, and only the slots of the
            // current format, so the join below rebuilds the string in its original layout.
            if (cst == CrossingStringType.DHM)
            {
              crossingElements[i] = "" + dimensionId;
              crossingElements[i + 1] = "" + hierarchyId;
              crossingElements[i + 2] = "" + memberId;
            }
            else if (cst == CrossingStringType.DtM) {
              crossingElements[i] = "" + dimensionTypeId;
              crossingElements[i + 1] = "" + memberId;
            }

            replacedFun = true;
          }
        }

        // When no group was a placeholder, the input string is returned as given instead of being
        // rebuilt.
        if (!replacedFun) {
          // We had nothing to replace
          // Return the original crossing!
          return crossing;
        }

        {
          // Each element is followed by the separator, and TrimEnd then strips the separator
          // characters left at the end.
          string ret = "";
          foreach (string crossingElement in crossingElements) {
            ret += crossingElement + Constants.Crossing_Separator_Pre43;
          }

          // Now remove the last seperator!
          return ret.TrimEnd(Constants.Crossing_Separator_Pre43.ToCharArray());
        }
      }
      
      public static bool convertIdToCode(string crossing, Query q, CrossingStringType cst, out string convertedCode) 
      {
        string[] crossingElements = null;
        int offset = -1;

        convertedCode = null;
        
        if (crossing == null || crossing.Length <= 0) {
            return false;
        }

        crossingElements = crossing.Split(Constants.Crossing_Separator_Pre43.ToCharArray());

        if (cst == CrossingStringType.DHM)
        {
          offset = 3;
        }
        else if (cst == CrossingStringType.DtM)
        {
          offset = 2;
        }
        else
        {
          return false;
        }

        if (crossingElements.Length % offset != 0) {
          return false;
        }
        
        bool changed = false;
        // Two entries are produced per group whatever the input format; six DHM elements form two
        // groups and give four entries.
        string[] codeCrossingElements = new string[crossingElements.Length / offset * 2];


        int idx = 0;
        for (int i = 0; i < crossingElements.Length;) {
          int dimensionId = 0;
          int hierarchyId = 0;
          int memberId = 0;
          int dimensionTypeId = 0;

          if (cst == CrossingStringType.DHM) {                        
            dimensionId = int.Parse(crossingElements[i]);
            hierarchyId = int.Parse(crossingElements[i + 1]);
            memberId = int.Parse(crossingElements[i + 2]);
          }
          else if (cst == CrossingStringType.DtM) {            
            dimensionTypeId = int.Parse(crossingElements[i]);
            memberId = int.Parse(crossingElements[i + 1]);
          }

          if (q == null)
          {
            return false;
          }

          Cube c = q.cube;
          if (c == null) {
            return false;
          }

          Hierarchy h = null;
          if (cst == CrossingStringType.DHM) {            
            // In DHM form a hierarchy matches only when both its id and its dimension id agree;
            // DtM form resolves the hierarchy through the cube by dimension type.
            foreach (Hierarchy hier in c.hierarchies) {
              if (hier.Id == hierarchyId && hier.dimensionDTO.ID == dimensionId) {
                h = hier;
                break;
              }
            }
          }
          else if (cst == CrossingStringType.DtM) {
            h = c.getHierarchyByDimensionType(dimensionTypeId);
          }

          if (h == null) {                  
            // For DHM input dimensionTypeId stays 0, so this message shows 0 rather than the ids
            // that were searched.
            Global.DebugMessage("Could not find hierarchy by dimension type during conversion. id=" + dimensionTypeId, Global.DebugMessageLevel.Error);
            return false;
          }
          
          Member m = h.getMember(memberId);
          if (m == null) {            
            Global.DebugMessage("Could not find member with member id during conversion. id=" + memberId, Global.DebugMessageLevel.Error);            
            return false;
          }

          string mCode = m.Code;
          string dtCode = h.dimensionTypeCode;

          codeCrossingElements[idx] = dtCode;
          codeCrossingElements[idx + 1] = mCode;
          changed = true;
          i = i + offset;
          idx = idx + 2;          
        }

        if (!changed) {
          convertedCode = crossing;
          return true;
        }

        // The result uses the same encode(…, false) form that Crossing.getCrossingString writes
        // and Crossing.splitCrossing decodes.
        convertedCode = StringListPersistence.encode(codeCrossingElements, false);
        return true;
      }
    }
}
