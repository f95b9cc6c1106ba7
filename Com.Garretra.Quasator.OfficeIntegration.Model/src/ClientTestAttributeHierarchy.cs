/*
 * Produces a test string property for every member of a server hierarchy, spreading the values
 * over a chosen number of distinct strings by member id. getPropertyValues reads the server
 * members and maps each id to "Value " plus the id modulo that number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// This is a custom attribute hierarchy that was created by the sample server
    /// provider to test specific use cases in the Addin.
    /// </summary>
    public class ClientTestAttributeHierarchy : MemberPropertyHierarchy
    {
        /// <summary>
        /// Number of distinct values; zero or less means as many as there are server members.
        /// </summary>
        private int _numValues;

        public ClientTestAttributeHierarchy(string attributeCode, string attributeName, string attributeDescription, Hierarchy serverHierarchy, ServerProviderInterface serverProvider, int nId, Hashtable dmHash, int nDimensionTypeId, int numValues, int clientHierarchyDimensionId, int clientHierarchyHierarchyId) : base(attributeCode, attributeName, attributeDescription, serverHierarchy, serverProvider, nId, dmHash, nDimensionTypeId, Constants.PropertyTypes.String, clientHierarchyDimensionId, clientHierarchyHierarchyId)
        {
            _numValues = numValues;
        }

        /// <summary>
        /// Returns null when the server hierarchy has no members.
        /// </summary>
        protected override Dictionary<int, string> getPropertyValues()
        {
            Member[] serverMembers = this.serverHierarchy.getMembers(true, false);
            if (serverMembers == null || serverMembers.Length == 0)
            {
                return null;
            }
            int numDistinctValues = _numValues;
            if (numDistinctValues <= 0)
            {
                numDistinctValues = serverMembers.Length;
            }

            // With numValues 3 and member ids 1 to 5, the values are "Value 1", "Value 2", "Value
            // 0", "Value 1", "Value 2"; ToDictionary throws if two members share an id.
            Dictionary<int, string> valuesByMemberIds = serverMembers.ToDictionary(m => m.Id, m => "Value " + (m.Id % numDistinctValues));

            return valuesByMemberIds;
        }
    }
}
