/*
 * Loads the cubes available through a server connection and the detail responses that describe
 * them, and caches both on the instance. The cubes getter builds Cube objects from the Excel
 * service's result list on first use and keeps them for later reads. getVCubeResponses(out)
 * fetches details for all cached cubes in one batch and stores them, and the _vcrs setter indexes
 * those details by cube id. The list-based overload reads that index and asks the metadata service
 * only for ids it lacks. dictDHDsByCube is static, so every instance shares it, and the
 * server-provider constructor resets it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using DimHierDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails;
using VCubeDetailRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDetailRequest;
using VCubeResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeResponse;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class DataUniverse : ServerEntity
    {
        private Cube[] _cubes = null;

		[System.Xml.Serialization.XmlIgnore]
        public Cube[] cubes
        {
            get
            {
                // Once built, the array is returned without contacting the server. A null result
                // from a missing service or a failed call is not cached, so the next read tries
                // again.
                if (_cubes != null) return _cubes;

                FMExcelServiceInterface fmes = serverProvider.getFMExcelService();
                if (fmes == null) return null;

				ResultIDO[] outputResultIDOs;
				try
				{
					outputResultIDOs = fmes.getAllResultIDOs(serverProvider.getLocaleids());
				}
				catch (Exception e)
				{
					// The exception is traced and not rethrown, so callers of cubes must be ready
					// for null.
					Global.TraceException(e, string.Empty, Global.DebugMessageLevel.Error);
					return null;
				}
				Global.DebugMessage("Got all cubes.", Global.DebugMessageLevel.Info);

				ArrayList VCubeDTOArrayList = new ArrayList();
				foreach(ResultIDO ido in outputResultIDOs)
				{
					VCubeDTO dto = new VCubeDTO();
					dto.code = ido.VCubeIdo.code;
					dto.description = ido.VCubeIdo.description;
					dto.ID = ido.VCubeIdo.id;
					dto.name = ido.VCubeIdo.name;

					VCubeDTOArrayList.Add(dto);
				}
				VCubeDTO[] VCubeDTOs = (VCubeDTO[]) VCubeDTOArrayList.ToArray(typeof(VCubeDTO));
	
				
	
                ArrayList cubeList = new ArrayList();
                // Index i addresses both VCubeDTOs and outputResultIDOs, which holds because the
                // DTO array was built from the result list in the same order.
                for (int i = 0; i < VCubeDTOs.Length; i++)
                {
                    VCubeDTO dto = VCubeDTOs[i];
					Cube cube = null;
					if(this._cubes != null)
					{
						foreach (Cube c in this._cubes)
						{
							if(c.Id==dto.ID)
							{
								cube = c;
							}
						}
					}
					if (cube == null)
					{
						cube = new Cube(dto.code, this.serverProvider, outputResultIDOs[i]);
						// Each new cube receives this instance's dmHash table, which is created on
						// first access.
						cube.dmHash = dmHash;
						cube.DTO = dto;
					}
                    cubeList.Add(cube);
                }
                this._cubes = (Cube[])cubeList.ToArray(typeof(Cube));

                return this._cubes;
            }
        }
		private Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeResponse[] __vcrs;
		private Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeResponse[] _vcrs
		{
			get{return this.__vcrs;}
			set
			{
				this.__vcrs = value;
				// Ids are indexed only when the responses line up one-to-one with the cubes, and
				// they are paired by position. For example, with 3 cubes and 3 responses,
				// cubes[0].Id maps to the first response. Dictionary.Add throws if an id is
				// already present.
				if(this.__vcrs != null && this._cubes != null && this.__vcrs.Length == this._cubes.Length)
				{
					for (int i = 0; i < this._cubes.Length; i++)
					{
						this._vcubeResponsesByCubeId.Add(this._cubes[i].Id, this.__vcrs[i]);
					}
				}
			}
		}
		private Dictionary<int,VCubeResponse> _vcubeResponsesByCubeId = new Dictionary<int, VCubeResponse>();
		private Hashtable _dmHash = null;

        public Hashtable dmHash
        {
            get
            {
                if (_dmHash == null)
                {
                    _dmHash = new Hashtable();
                }
                return _dmHash;
            }
        }
		
	
		
		/// <summary>
		/// Static, so all DataUniverse instances read and write the same table.
		/// </summary>
		private static Dictionary<int,DimHierDetails[]> _dictDHDsByCube = null;
		public static Dictionary<int,DimHierDetails[]> dictDHDsByCube
		{
			get
			{
				if (_dictDHDsByCube == null)
				{
					_dictDHDsByCube = new Dictionary<int, DimHierDetails[]>();
				}
				return _dictDHDsByCube;
			}
		}
	


        public DataUniverse(){}

        public DataUniverse(ServerProviderInterface serverProvider)
            : base(serverProvider)
        {
            // Clearing the shared field makes the next read of dictDHDsByCube start with an empty
            // table.
            _dictDHDsByCube = null;
        }


		/// <summary>
		/// Returns details for every cube in cube order and fills cubeIds in the same order. Both
		/// are null when there are no cubes.
		/// </summary>
		public VCubeResponse[] getVCubeResponses(out int[] cubeIds)
		{
			cubeIds = null;
			Cube[] cubes = this.cubes;
			if(cubes==null||cubes.Length==0)
				return null;
			VCubeDetailRequest[] vcdreqs = new VCubeDetailRequest[cubes.Length];

			if (this._vcrs != null)
			{
				cubeIds = new int[cubes.Length];
				for (int i = 0; i < cubes.Length; i++)
					cubeIds[i] = cubes[i].Id;
				return this._vcrs;
			}
	
			ODCSWebServiceInterface odcsws = serverProvider.getMetaData();
			cubeIds = new int[cubes.Length];
			for(int i=0; i<cubes.Length; i++)
			{
				vcdreqs[i] = new VCubeDetailRequest();
				vcdreqs[i].dimTypeIds = new int[0];
				vcdreqs[i].options = Constants.VCubeDetailRequestFlag_Basic | Constants.VCubeDetailRequestFlag_DontThrowAccessDeniedException;
				vcdreqs[i].vcubeId = cubes[i].Id;
				cubeIds[i] = cubes[i].Id;
			}
			
			getVCubeDetailsRequest vcdr = new getVCubeDetailsRequest();
			vcdr.requestList = vcdreqs;
			vcdr.localeIdList = serverProvider.getLocaleids();

			VCubeResponse[] vcrs = odcsws.getVCubeDetails(vcdr);
			// Assigning through the property also fills the id index read by the list-based
			// overload.
			this._vcrs = vcrs;
			return vcrs;
		}

        /// <summary>
        /// Returns responses in the order of the requested ids, taking known ones from the id index
        /// and fetching the rest in a single call.
        /// </summary>
        public VCubeResponse[] getVCubeResponses(List<int> listVcubeIds)
        {
            if (listVcubeIds == null || listVcubeIds.Count <= 0)
                return null;

            VCubeResponse[] result = new VCubeResponse[listVcubeIds.Count];
            List<int> listNeededIds = new List<int>(listVcubeIds.Count);
            if (this._vcubeResponsesByCubeId.Count >= 0)
            {
                for (int i = 0; i < listVcubeIds.Count; i++)
                {
                    // A miss leaves result[i] null and queues the id. For ids [5,7,9] with only 7
                    // indexed, result is [null, r7, null] and the needed ids are [5,9].
                    if (!this._vcubeResponsesByCubeId.TryGetValue(listVcubeIds[i], out result[i]))
                        listNeededIds.Add(listVcubeIds[i]);
                }
            }

            if (listNeededIds.Count <= 0)
            {
                return result;
            }

            ODCSWebServiceInterface odcsws = serverProvider.getMetaData();
            List<VCubeDetailRequest> vcdreqsList = new List<VCubeDetailRequest>(listNeededIds.Count);
            foreach (int vcId in listNeededIds)
            {
                VCubeDetailRequest tmp = new VCubeDetailRequest();
                tmp.dimTypeIds = new int[0];
                tmp.options = Constants.VCubeDetailRequestFlag_Basic | Constants.VCubeDetailRequestFlag_DontThrowAccessDeniedException;
                tmp.vcubeId = vcId;
                vcdreqsList.Add(tmp);
            }

            getVCubeDetailsRequest vcdr = new getVCubeDetailsRequest();
            vcdr.requestList = vcdreqsList.ToArray();
            vcdr.localeIdList = serverProvider.getLocaleids();

            VCubeResponse[] vcrs = odcsws.getVCubeDetails(vcdr);
            // When the server's count does not match, the partly filled result is returned, with
            // null for each id that was not found.
            if (vcrs == null || vcrs.Length != vcdreqsList.Count)
            {
                return result;
            }
            // When no id was indexed, the server array is already in the requested order.
            if (listNeededIds.Count == listVcubeIds.Count)
                return vcrs;
            int vcrsIndex = 0;
            // Continuing the example, positions 0 and 2 take vcrs[0] and vcrs[1], so ids 5 and 9
            // receive their responses in request order.
            for (int i = 0; i < result.Length; i++)
            {
                if (result[i] == null)
                {
                    result[i] = vcrs[vcrsIndex];
                    vcrsIndex++;
                }
            }
            return result;
        }
    }
}
