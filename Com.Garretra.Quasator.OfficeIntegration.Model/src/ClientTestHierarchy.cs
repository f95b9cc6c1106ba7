/*
 * Generates a synthetic hierarchy of a fixed number of members, either all top-level or with
 * parents drawn from a seeded random generator. getChildParentInformation fills a single
 * DimHierDetails with ids 1 to numMembers, parent links, leaf flags and generated codes, names and
 * descriptions. The same seed always yields the same tree.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// This is a custom hierarchy that was created by the sample server
    /// provider to test specific use cases in the Addin.
    /// </summary>
    public class ClientTestHierarchy : Hierarchy
    {
        private int _numMembers;
        /// <summary>
        /// When true, every member is a top-level leaf.
        /// </summary>
        private bool _flat;
        //this is the seed for our random number generator to create random children before returning them to the client.
        private int _seed;

        [XmlIgnore]
        public int numMembers { get { return _numMembers; } }

        public ClientTestHierarchy(string name, ServerProviderInterface serverProvider, int cubeId, int numMembers, bool flat, int seed)
            : base(name, serverProvider, cubeId)
        {
            this._numMembers = numMembers;
            this._flat = flat;
            this._seed = seed;
        }

        protected override DimHierDetails[] getChildParentInformation()
        {
            // A count of 0 yields empty arrays; a negative count throws when the arrays are
            // allocated.
            int nodes = this._numMembers;
            bool flat = this._flat;
            // A fixed seed makes each call produce the same parent choices, so repeated refreshes
            // return the same tree.
            Random rand = new Random(this._seed);

            DimHierDetails[] hierarchyInfo = new DimHierDetails[1];

            hierarchyInfo[0] = new DimHierDetails();
            hierarchyInfo[0].dimTypeId = this.dimensionTypeId;
            hierarchyInfo[0].asof = asof;
            hierarchyInfo[0].dimId = dimensionDTO.ID;
            hierarchyInfo[0].hierId = Id;
            // The default member id is 1, the first generated member.
            hierarchyInfo[0].dfltMbrId = 1;
            hierarchyInfo[0].hidden = false;
            hierarchyInfo[0].ordinal = 0;

            hierarchyInfo[0].mbrIds = new int[nodes];
            for (int i = 0; i < nodes; i++)
            {
                // Ids run from 1 to nodes, so index i holds id i + 1.
                hierarchyInfo[0].mbrIds[i] = i + 1;
            }

            Dictionary<int, bool> parentsHash = new Dictionary<int, bool>();
            hierarchyInfo[0].parentMbrIds = new int[nodes];
            hierarchyInfo[0].childOrdinals = new int[nodes];
            for (int i = 0; i < nodes; i++)
            {
                if (flat == true)
                {
                    hierarchyInfo[0].parentMbrIds[i] = 0;
                    hierarchyInfo[0].childOrdinals[i] = i;
                }
                else
                {
                    // The first three indexes are always top-level; later ones get a parent when
                    // the draw from 1 to 99 is below 75, which is 74 of the 99 values.
                    if (i > 2 && rand.Next(1, 100) < 75)
                    {
                        // The parent value is drawn from 2 up to i - 1 and recorded in parentsHash
                        // for the leaf check below. For i = 5 the parent is 2, 3 or 4.
                        int parentIndex = rand.Next(2, i);
                        if (parentsHash.ContainsKey(parentIndex) == false)
                        {
                            parentsHash.Add(parentIndex, true);
                        }
                        hierarchyInfo[0].parentMbrIds[i] = parentIndex;
                        hierarchyInfo[0].childOrdinals[i] = i;
                    }
                    else
                    {
                        hierarchyInfo[0].parentMbrIds[i] = 0;
                        hierarchyInfo[0].childOrdinals[i] = i;
                    }
                }
            }
            #region determine leaf
            hierarchyInfo[0].isLeaf = new bool[nodes];
            for (int i = 0; i < nodes; i++)
            {
                bool isLeaf = true;
                // A member is a leaf unless its id was chosen as a parent value; flat hierarchies
                // mark every member a leaf.
                if ((flat == false) &&
                        (parentsHash.ContainsKey(hierarchyInfo[0].mbrIds[i]) == true))
                {
                    isLeaf = false;
                }
                hierarchyInfo[0].isLeaf[i] = isLeaf;
            }
            #endregion

            hierarchyInfo[0].mbrCodes = new string[nodes];
            hierarchyInfo[0].mbrNames = new string[nodes];
            hierarchyInfo[0].mbrDescs = new string[nodes];
            for (int i = 0; i < nodes; i++)
            {
                // Codes, names and descriptions use the array index, so member id 1 gets "MCode0".
                hierarchyInfo[0].mbrCodes[i] = "MCode" + i;
                hierarchyInfo[0].mbrNames[i] = "MName" + i;
                hierarchyInfo[0].mbrDescs[i] = "MDesc" + i;
            }


            // No debit, statistical or user-readable members are generated; the arrays are empty
            // rather than null.
            hierarchyInfo[0].debits = new int[0];
            hierarchyInfo[0].statAcctMbrIds = new int[0];
            hierarchyInfo[0].userReadableMbrIds = new int[0];
            return hierarchyInfo;
        }
    }
}
