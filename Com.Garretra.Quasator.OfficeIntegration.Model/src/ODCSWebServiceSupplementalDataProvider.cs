/*
 * Serves cube reads and single-cell writebacks from a supplemental data provider, and passes every
 * other request on to the server provider's ODCS or FMExcelService services. executeCubeQuery and
 * realExecuteBatchWriteback follow the same path. Each one gets the supplemental table and its
 * cube, keeps only the dimensions the provider accepts, and turns member ids into member codes. It
 * then calls the provider's getValues or setValues with the model environment, the cube's schedule
 * id and the user environment. A query result is expanded back to the requested axes before it is
 * handed to the offline interface. A writeback can be held in a bundle and sent later through
 * writeback.
 */
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
	public class ODCSWebServiceSupplementalDataProvider : ODCSWebServiceInterface {
		/// <summary>
		/// Holds the four arguments of one setValues call so the call can be made later. The
		/// constructor does not set cube, so a caller must assign it directly or getKey reports it
		/// as missing.
		/// </summary>
		public class SupplementalWritebackBundle {
			[XmlIgnore]
			public SupplementalDataModelEnvironment sdme { get; private set; }
			[XmlIgnore]
			public int scheduleId { get; private set; }
			[XmlIgnore]
			public SupplementalDataCubeCrossings sdcc { get; private set; }
			[XmlIgnore]
			public SupplementalDataUserEnvironment sdue { get; private set; }
			[XmlIgnore]
			public Cube cube;
			public SupplementalWritebackBundle(SupplementalDataModelEnvironment sdme, int scheduleId, SupplementalDataCubeCrossings sdcc, SupplementalDataUserEnvironment sdue) {
				this.sdme = sdme;
				this.scheduleId = scheduleId;
				this.sdcc = sdcc;
				this.sdue = sdue;
			}
			/// <summary>
			/// Builds an identity string by joining the model environment XML, schedule id,
			/// dimension XML, user environment XML and cube code with Constants.Key_Separator. Any
			/// missing part is replaced by a fixed marker such as "&lt;sdue:null&gt;", so a bundle
			/// with null parts still yields a key.
			/// </summary>
			public string getKey() {
				string dims = string.Empty;
				if (sdcc != null && sdcc.dimensions != null) {
					foreach (SupplementalDataHierarchy hier in sdcc.dimensions) {
						// Every hierarchy's XML is followed by a separator. With two dimensions
						// this gives "A sep B sep", and so two separators in a row before the user
						// environment part.
						dims += hier.toXML(true) + Constants.Key_Separator;
					}
				}
				else {
					// A crossings object that exists but has no dimensions also takes this branch.
					dims = "<dimensions:null>";
				}
				string sdmeStr = sdme != null ? sdme.toXML(true) : "<sdme:null>";
				string sdueStr = sdue != null ? sdue.toXML(true) : "<sdue:null>";
				string cubeStr = cube != null && cube.Code != null ? cube.Code : "<cube:null>";
				return sdmeStr + Constants.Key_Separator + scheduleId + Constants.Key_Separator + dims + Constants.Key_Separator + sdueStr + Constants.Key_Separator + cubeStr;
			}
		}

		/// <summary>
		/// Supplies the supplemental table and takes the getValues and setValues calls. Each
		/// supplemental method returns early if this is null.
		/// </summary>
		private SupplementalDataProviderInterface _supplementalDataProviderInterface = null;
		/// <summary>
		/// Target of every pass-through method and source of the offline interface. It is used
		/// without a null check.
		/// </summary>
		private ServerProviderInterface _serverProvider = null;

		public ODCSWebServiceSupplementalDataProvider(SupplementalDataProviderInterface supplementalDataProviderInterface, ServerProvider serverProvider) {
			_supplementalDataProviderInterface = supplementalDataProviderInterface;
			_serverProvider = serverProvider;
		}

		/// <summary>
		/// Pass-through methods like this one forward the request unchanged to the server's ODCS
		/// service and return its response as is.
		/// </summary>
		public VCubeResponse[] getVCubeDetails( getVCubeDetailsRequest getVCubeDetailsRequest ) {
			return _serverProvider.getODCS().getVCubeDetails(getVCubeDetailsRequest);
		}

		/// <summary>
		/// Sends a bundle that realExecuteBatchWriteback built with holdWriteback set to true. A
		/// null bundle is ignored without error.
		/// </summary>
		public void writeback( ODCSWebServiceSupplementalDataProvider.SupplementalWritebackBundle swb ) {
			if ( swb == null ) {
				return;
			}
			_supplementalDataProviderInterface.setValues(swb.sdme, swb.scheduleId, swb.sdcc, swb.sdue);
		}

		/// <summary>
		/// Writes newValue to one cell through the supplemental provider. It returns 0 on every
		/// path, so success cannot be read from the result. When holdWriteback is true, swb
		/// receives the prepared bundle and no call is made. Otherwise setValues runs and swb stays
		/// null. dimIds and memIds must be parallel lists, and memIds must be at least as long as
		/// dimIds.
		/// </summary>
		public int realExecuteBatchWriteback( List<int> dimIds, List<int> memIds, List<string> invalidMemberCodeList, object newValue, out SupplementalWritebackBundle swb, bool holdWriteback = false ) {
			// Cleared first so every early return leaves the out parameter null.
			swb = null;
			if (_supplementalDataProviderInterface == null) {
				return 0;
			}
			SupplementalTableInterface sti = _supplementalDataProviderInterface.getSupplementalTableInterface();
			if (sti == null) {
				return 0;
			}
			SupplementalTableCube cube = sti.getSupplementalTableCube( );
			if (cube == null) {
				return 0;
			}
			// Two slots hold the detail and measure hierarchy codes, plus one slot for each valid
			// slicer hierarchy. With three slicers the array has five entries.
			int banditArraySize = 2;
			Hierarchy[] hierarchies = sti.getProviderValidSlicerHierarchies();
			if (hierarchies != null && hierarchies.Length > 0) {
				banditArraySize += hierarchies.Length;
			}
			string[] banditArray = new string[banditArraySize];
			ClientDetailHierarchy detailHier = cube.getDetailHierarchy();
			banditArray[0] = detailHier.dimensionTypeCode;
			ClientMeasureHierarchy measureHier = cube.getMeasureHierarchy();
			banditArray[1] = measureHier.dimensionTypeCode;
			if (banditArraySize > 2) {
				for (int i = 0; i < hierarchies.Length; i++) {
					banditArray[i + 2] = hierarchies[i].dimensionTypeCode;
				}
			}
			// Both maps use content equality on int arrays, so a copy of the same id sequence
			// finds the same entry. Both are local and get exactly one key per call.
			Dictionary<int[], List<SupplementalDataValue>> mapOrderedDimsToOrderedValues = new Dictionary<int[], List<SupplementalDataValue>>(new IntArrayEqualityComparer( ));
			Dictionary<int[], SupplementalDataHierarchy[]> orderedDimsToOrderedSuppHiers = new Dictionary<int[], SupplementalDataHierarchy[]>(new IntArrayEqualityComparer());
			string strValue = null;
			// Only strings and bools fill the text value. A bool true becomes "True". A double
			// fills only numValue. Any other type, such as an int, leaves the text null and the
			// number NaN.
			if ( newValue is string ) {
				strValue = (string)newValue;
			}
			else if ( newValue is bool ) {
				strValue = newValue.ToString();
			}
			double numValue = Double.NaN;
			if ( newValue is double ) {
				numValue = (double)newValue;
			}
			bool isFM = false;
			if ( _supplementalDataProviderInterface.getSupplementalTableInterface().isBuiltInFMProvider() ) {
				isFM = true;
			}
			List<int> notCoreFMDims = new List<int>( new int[] { 5, 18 } );    // All dims except for M and T(5 , 18)
			ClientMeasureHierarchy clientMeasHier = cube.getMeasureHierarchy();
			ArrayList dims = new ArrayList();
			ArrayList banditArrayList = new ArrayList();
			int index = 0;
			// Each kept dimension adds one hierarchy to dims and one member code to
			// banditArrayList at the same position, so the two lists stay aligned.
			for (int i = 0; i < dimIds.Count; i++) {
				SupplementalDataHierarchy supplHierTty = cube.getSupplementalDataHierarchy(dimIds[i]);
				if ( isFM ) {
					// For the built-in FM provider, dimensions are dropped by role. Other
					// providers drop by type code instead.
					if ( notCoreFMDims.Contains(supplHierTty.dimensionTypeRole)) {
						continue;
					}
				}
				else {
					// A dimension is kept only if its type code matches one of the codes in
					// banditArray.
					bool foundHier = false;
					for ( int j = 0; j < banditArray.Length; j++ ) {
						if ( supplHierTty.dimensionTypeCode.CompareTo( banditArray[j] ) == 0 ) {
							foundHier = true;
							break;
						}
					}
					if ( !foundHier ) {
						continue;
					}
				}
				dims.Add(supplHierTty);
				string memCode;
				// A zero member id takes the next unused code from invalidMemberCodeList, in
				// order. index advances only for kept dimensions, so the list needs one entry for
				// each zero id among them.
				if ( memIds[i] == 0 ) {
					memCode = invalidMemberCodeList[index];
					index++;
				}
				else {
					memCode = cube.getMemberCode( dimIds[i], memIds[i], true );
				}
				if ( isFM ) {
					/*
					 * When sending the name of the measure to the supplemental data provider, we need to prepend character to identify the name as coming from FM. 
					 */
					if ( dimIds[i].CompareTo( clientMeasHier.dimensionDTO.ID ) == 0 ) {
						SupplementalDataMeasureMember sdmm = clientMeasHier.getSupplementalDataMeasureMember( memCode );
						if (  sdmm != null ) {
							// Only measure members found in the measure hierarchy are prefixed.
							// Other codes are sent unchanged.
							memCode = encodeMemCode(memCode, sdmm.getIsFM());
						}
					}
				}
				banditArrayList.Add(memCode);
			}
			// The key is a copy of all dimIds, including dimensions that were skipped.
			int[] orderedDimIds = new int[dimIds.Count];
			dimIds.CopyTo(orderedDimIds);
			SupplementalDataHierarchy[] orderedSuppHiers = null;
			if ( !orderedDimsToOrderedSuppHiers.TryGetValue(orderedDimIds, out orderedSuppHiers) ) {
				orderedSuppHiers = (SupplementalDataHierarchy[])dims.ToArray(typeof(SupplementalDataHierarchy));
				orderedDimsToOrderedSuppHiers[orderedDimIds] = orderedSuppHiers;
			}

			List<SupplementalDataValue> orderedValues = null;
			if ( !mapOrderedDimsToOrderedValues.TryGetValue(orderedDimIds, out orderedValues) ) {
				orderedValues = new List<SupplementalDataValue>();
				mapOrderedDimsToOrderedValues[orderedDimIds] = orderedValues;
			}
			string[] memCodes = (string[])banditArrayList.ToArray( typeof(string) );
			SupplementalDataValue value = null;
			
			// One value carrying the member codes in the same order as the kept hierarchies.
			value = new SupplementalDataValue(numValue, strValue, memCodes);
			orderedValues.Add(value);

			if ( orderedDimsToOrderedSuppHiers.Keys.Count > 1 ) {
				Global.DebugMessage( "orderedDimsToOrderedSuppHiers.Keys.Count > 1 !!!!!", Global.DebugMessageLevel.Info );
			}
			// Runs once, because each map holds the single key added above.
			foreach ( int[] orderedDimIdArray in orderedDimsToOrderedSuppHiers.Keys ) {
				SupplementalDataHierarchy[] orderedSuppHierArray = orderedDimsToOrderedSuppHiers[orderedDimIdArray];
				List<SupplementalDataValue> sdvList = mapOrderedDimsToOrderedValues[orderedDimIdArray];
				SupplementalDataValue[] sdvArray = null;
				sdvArray = sdvList.ToArray();
				SupplementalDataCubeCrossings sdcc = new SupplementalDataCubeCrossings(orderedSuppHierArray, sdvArray);
				SupplementalDataUserEnvironment sdue = sti.getSupplementalDataUserEnvironment();
				SupplementalDataModelEnvironment sdme = sti.getSupplementalDataModelEnvironment();
				// The environments are read here, so a held bundle keeps the ones current at this
				// moment rather than those at send time.
				if ( holdWriteback ) {
					swb = new SupplementalWritebackBundle(sdme, cube.scheduleId, sdcc, sdue);
				}
				else {
					_supplementalDataProviderInterface.setValues(sdme, cube.scheduleId, sdcc, sdue);
				}
			}
			return 0;
		}

		/// <summary>
		/// Reads cube values from the supplemental provider for the requested axes and returns them
		/// in the ODCS response shape. It returns null if the provider, its table or its cube is
		/// missing.
		/// </summary>
		public executeCubeQueryResponse executeCubeQuery( executeCubeQueryRequest executeCubeQueryRequest ) {
			if ( _supplementalDataProviderInterface == null ) {
				return null;
			}
			SupplementalTableInterface sti = _supplementalDataProviderInterface.getSupplementalTableInterface();
			if ( sti == null ) {
				return null;
			}
			SupplementalTableCube cube = sti.getSupplementalTableCube( );
			if (cube == null) {
				return null;
			}
			PerfTimer pt = new PerfTimer("ODCSWebServiceSuppDataProvider.executeCubeQuery took {0} secs.");
			pt.start();
			// Built the same way as in realExecuteBatchWriteback, so both methods keep the same
			// set of dimensions.
			int banditArraySize = 2;
			Hierarchy[] hierarchies = sti.getProviderValidSlicerHierarchies();
			if (hierarchies != null && hierarchies.Length > 0) {
				banditArraySize += hierarchies.Length;
			}
			string[] banditArray = new string[banditArraySize];
			banditArray[0] = cube.getDetailHierarchy().dimensionTypeCode;
			banditArray[1] = cube.getMeasureHierarchy().dimensionTypeCode;
			if ( banditArraySize > 2 ) {
				for ( int i = 0; i < hierarchies.Length; i++ ) {
					banditArray[i+2] = hierarchies[i].dimensionTypeCode;
				}
			}
			bool isFM = false;
			if ( _supplementalDataProviderInterface.getSupplementalTableInterface().isBuiltInFMProvider() ) {
				isFM = true;
			}
			List<int> notCoreFMDims = new List<int>( new int[] { 5, 18 } );    // All dims except for M and T(5 , 18)

			SingleDimAxis[] dimArray = executeCubeQueryRequest.axisList;
			// The FM provider also gets the cube dimensions that the request left out, appended
			// after the requested axes.
			if ( isFM ) {
				SingleDimAxis[] missingDims = cube.getMissingDimensions(executeCubeQueryRequest.axisList);
				if ( missingDims != null && missingDims.Length > 0 ) {
					List<SingleDimAxis> dimAxisList = new List<SingleDimAxis>(executeCubeQueryRequest.axisList);
					dimAxisList.AddRange(missingDims);
					dimArray = dimAxisList.ToArray();
				}
			}
			ArrayList dimArrayList = new ArrayList();
			ArrayList axisList = new ArrayList();
			ClientMeasureHierarchy clientMeasHier = cube.getMeasureHierarchy();
			for ( int i = 0; i < dimArray.Length; i++ ) {
				SupplementalDataHierarchy supplHierTty = cube.getSupplementalDataHierarchy(dimArray[i].dimensionID);
				if ( isFM ) {
					if ( notCoreFMDims.Contains(supplHierTty.dimensionTypeRole)) {
						continue;
					}
				}
				else {
					bool foundHier = false;
					for ( int j = 0; j < banditArray.Length; j++ ) {
						if ( supplHierTty.dimensionTypeCode.CompareTo( banditArray[j] ) == 0 ) {
							foundHier = true;
							break;
						}
					}
					if ( !foundHier ) {
						continue;
					}
				}
				// Each member id becomes one code, keeping the axis's member order.
				int[] memIds = dimArray[i].getMemberIDs();
				string[] memCodes = new string[memIds.Length];
				for ( int j = 0; j < memIds.Length; j++ ) {
					int memId = memIds[j];
					// Unlike writeback, this call passes false as the third argument and has no
					// fallback code for id zero.
					memCodes[j] = cube.getMemberCode( dimArray[i].dimensionID, memId, false );
					if ( isFM ) {
						/*
						 * When sending the name of the measure to the supplemental data provider, we need to prepend character to identify the name as coming from FM. 
						 */
						if ( dimArray[i].dimensionID.CompareTo( clientMeasHier.dimensionDTO.ID ) == 0 ) {
							SupplementalDataMeasureMember sdmm = clientMeasHier.getSupplementalDataMeasureMember( memCodes[j] );
							if (  sdmm != null ) {
								memCodes[j] = encodeMemCode(memCodes[j], sdmm.getIsFM());
							}
						}
					}
					
					if (supplHierTty.dimensionTypeRole == 14) { // if this is a local adjustment hierarchy
						// The allowed-parent-editable marker is replaced with the code of the
						// source hierarchy's write default member.
						if (memCodes[j] == Constants.AdjustmentType_Allowed_Parent_Editable_Member) {
							memId = cube.getSourceHierarchy().getWriteDefaultMemberID();
							memCodes[j] = cube.getMemberCode(dimArray[i].dimensionID, memId, false);
						}
					}
				}
				dimArrayList.Add(new SupplementalDataCubeAxis(supplHierTty, memCodes ));
				// The kept dimension's own axis, so the provider's values line up with it.
				axisList.Add(dimArray[i]);
			}
			SupplementalDataCubeAxis[] sdcaArray = (SupplementalDataCubeAxis[])dimArrayList.ToArray( typeof(SupplementalDataCubeAxis) );
			SingleDimAxis[] rawAxisList = (SingleDimAxis[])axisList.ToArray( typeof(SingleDimAxis) );
			SupplementalDataModelEnvironment sdme = sti.getSupplementalDataModelEnvironment();
			SupplementalDataUserEnvironment sdue = sti.getSupplementalDataUserEnvironment();
			// The provider returns values for the kept axes only. rawAxisList records those axes
			// so expandCube can map them back onto the full request.
			SupplementalDataCubeValues sdcv = _supplementalDataProviderInterface.getValues( sdme, cube.scheduleId, sdcaArray, sdue );
			if ( isFM ) {
				// sdcv1 refers to the same object, so the truncated arrays below replace those
				// read later from sdcv.
				SupplementalDataCubeValues sdcv1 = sdcv;
				int[] cardinalities = new int[axisList.Count];
				int[] multipliers = new int[axisList.Count];
				// Keeps only as many cardinalities and multipliers as there are kept axes. For
				// example, 3 kept axes and 5 returned entries leave the first 3. The provider must
				// return at least that many.
				for (int i = 0; i < axisList.Count; i++) {
					cardinalities[i] = sdcv.cardinalities[i];
				}
				for (int i = 0; i < axisList.Count; i++) {
					multipliers[i] = sdcv.multipliers[i];
				}
				sdcv1.cardinalities = cardinalities;
				sdcv1.multipliers = multipliers;
			}
			/* copy the values from the SupplementalDataCubeValues object into the QueryResult object */
			QueryResult qr = new QueryResult( new int[0]);
			qr.cardinalities = sdcv.cardinalities;
			qr.cellTypes = string.Empty;
			qr.compressed = false;
			// Gets one "?" for each NaN value, so values [1, NaN, NaN] give "??". The string does
			// not record which cells they were.
			qr.errorCodes = "";
			for ( int i = 0; i < sdcv.values.Length; i++ ) {
				if ( Double.IsNaN( sdcv.values[i] ) ) {
					qr.errorCodes += "?";
				}
			}
			qr.executionTime = -1;
			qr.log = "";
			qr.multipliers = sdcv.multipliers;
			qr.values = sdcv.values;
			qr.compressedKnownCellTypesIndices = string.Empty;
			qr.compressedValuesIndices = string.Empty;
			qr.knownCellTypes = string.Empty;
			PerfTimer expandPerfTimer = new PerfTimer("ODCSWebSuppProv expand cube took {0} secs.");
			expandPerfTimer.start();
			// Expands the provider-shaped result from the kept axes to the axes of the original
			// request.
			QueryResult expandedQR = BaseQuery.expandCube(qr, rawAxisList, executeCubeQueryRequest.axisList);
			expandPerfTimer.end();
			expandPerfTimer.display(Global.DebugMessageLevel.Info, 100);
			
			OfflineInterface offline = _serverProvider.getOfflineInterface();
			if (offline != null) {
				// Called with the expanded result and the original axes, so it works on cells in
				// request order.
				offline.applyWritebackRecords(executeCubeQueryRequest.vcubeId, true, expandedQR, executeCubeQueryRequest.axisList);
			}

			pt.end();
			pt.display(Global.DebugMessageLevel.Info, 100);
			executeCubeQueryResponse eqr = new executeCubeQueryResponse() {
				queryResult = expandedQR
			};
			return eqr;
		}

		/// <summary>
		/// Prefixes a measure code with one of two Constants markers, depending on whether the
		/// member is flagged as FM.
		/// </summary>
		private string encodeMemCode(string memCode, bool isFMMember) {
			if (isFMMember) {
				memCode = Constants.suppEncodingFMMeasure + memCode;
			} else {
				memCode = Constants.suppEncodingNonFMMeasure + memCode;
			}
			return memCode;
		}

		public getMemberInfoResponse getMemberInfo( getMemberInfoRequest getMemberInfoRequest ) {
			return _serverProvider.getODCS().getMemberInfo(getMemberInfoRequest);
		}

		public virtual int[] getPropertyIds( string[] getPropertyIdsRequest ) {
			return _serverProvider.getODCS().getPropertyIds(getPropertyIdsRequest);
		}

		public PropertyDetails[] getPropertyDetails( string[ ] codes ) {
			return _serverProvider.getODCS().getPropertyDetails(codes);
		}

		public DimensionMemberIdResponse[ ] getDimensionMemberIds( DimensionMemberIdRequest[ ] requests ) {
			return _serverProvider.getODCS().getDimensionMemberIds(requests);
		}

		public HierarchyMemberPropertyResponse[] getHierarchyMemberProperties( getHierarchyMemberPropertiesRequest getHierarchyMemberPropertiesRequest ) {
			return _serverProvider.getODCS().getHierarchyMemberProperties(getHierarchyMemberPropertiesRequest);
		}

		public RateResponse[] getRates( RateRequest[ ] requests ) {
			return _serverProvider.getODCS().getRates(requests);
		}

		public RateResponse[] getCompressedRates( CompressedRateRequest[] requests ) {
			return _serverProvider.getODCS().getCompressedRates(requests);
		}
		
		public getCurrentDateTimeResponse getCurrentDateTime( object s ) {
			return _serverProvider.getODCS().getCurrentDateTime(s);
		}

		/// <summary>
		/// Packs the positional arguments into a request: in0 the app id, in1 the token, in2 the
		/// data list and in3 the options. The request goes to FMExcelService, not ODCS.
		/// </summary>
		public FMExcelService.WritebackResult[] executeWriteback(string in0, int in1, FMExcelService.CubeWritebackDTO[] in2, FMExcelService.WritebackOptions in3) {
			FMExcelService.executeWritebackRequest request = new FMExcelService.executeWritebackRequest();
			request.appId = in0;
			request.token = in1;
			request.dataList = in2;
			request.opts = in3;
			return _serverProvider.getFMExcelService().executeWriteback(request);
		}

		public HierarchyMemberPropertyValueResponse[] getHierarchyMemberPropertyValues( getHierarchyMemberPropertyValuesRequest getHierarchyMemberPropertyValuesRequest ) {
			return _serverProvider.getODCS().getHierarchyMemberPropertyValues(getHierarchyMemberPropertyValuesRequest);
		}

		public string[ ] getCellTypes( CellTypeRequest[ ] requests ) {
			return _serverProvider.getODCS().getCellTypes(requests);
		}
		
		public executeQueryResponse executeQuery( executeQueryRequest executeQueryRequest ) {
			return _serverProvider.getODCS().executeQuery(executeQueryRequest);
		}

		public int[] getLocaleIds( getLocaleIdsRequest getLocaleIdsRequest ) {
			return _serverProvider.getODCS().getLocaleIds(getLocaleIdsRequest);
		}
		
		public getFormulaDetailsResponse getFormulaDetails( getFormulaDetailsRequest getFormulaDetailsRequest ) {
			return _serverProvider.getODCS().getFormulaDetails(getFormulaDetailsRequest);
		}

		public int[] getWritebackOrder( getWritebackOrderRequest getWritebackOrderRequest ) {
			return _serverProvider.getODCS().getWritebackOrder(getWritebackOrderRequest);
		}
		
		public string[] getMemberIds( getMemberIdsRequest getMemberIdsRequest ) {
			return _serverProvider.getODCS().getMemberIds(getMemberIdsRequest);
		}

		public HierarchyMemberRelationsResponse[] getHierarchyMemberRelations( MemberRelationsRequest[ ] requests ) {
			return _serverProvider.getODCS().getHierarchyMemberRelations(requests);
		}

		public findMemberIdsResponse findMemberIds( findMemberIdsRequest findMemberIdsRequest ) {
			return _serverProvider.getODCS().findMemberIds(findMemberIdsRequest);
		}

		public string[] getUniqueHierarchyMemberPropertyValues( getUniqueHierarchyMemberPropertyValuesRequest getUniqueHierarchyMemberPropertyValuesRequest ) {
			return _serverProvider.getODCS().getUniqueHierarchyMemberPropertyValues(getUniqueHierarchyMemberPropertyValuesRequest);
		}
		
		public getCellMetadataResponse getCellMetadata( getCellMetadataRequest getCellMetadataRequest ) {
			return _serverProvider.getODCS().getCellMetadata(getCellMetadataRequest);
		}

		/// <summary>
		/// Builds the request from the rule list, vcube id, form set id, form id and rule mask in
		/// that order. The service reply is discarded.
		/// </summary>
		public void setCellProtectionRules(FMExcelService.CellProtectionRuleDTO[] in0, int in1, int in2, int in3, int in4) {
			FMExcelService.setCellProtectionRulesRequest request = new FMExcelService.setCellProtectionRulesRequest();
			request.cellRuleList = in0;
			request.vcubeId = in1;
			request.formSetId = in2;
			request.formId = in3;
			request.ruleMask = in4;

			_serverProvider.getFMExcelService().setCellProtectionRules(request);
		}

		public CellProtectionRuleDTO[ ] getCellProtectionRules( getCellProtectionRulesRequest getCellProtectionRulesRequest ) {
			return _serverProvider.getODCS().getCellProtectionRules(getCellProtectionRulesRequest);
		}

		public CellProtectionRuleDTO[] getAllCellProtectionRules( getAllCellProtectionRulesRequest getAllCellProtectionRulesRequest ) {
			return _serverProvider.getODCS().getAllCellProtectionRules(getAllCellProtectionRulesRequest);
		}

		public getValidSliceResponse getValidSlice( getValidSliceRequest getValidSliceRequest ) {
			return _serverProvider.getODCS().getValidSlice(getValidSliceRequest);
		}

		public string[] getRuleParticipationDimensionTypeIds( getRuleParticipationDimensionTypeIdsRequest getRuleParticipationDimensionTypeIdsRequest ) {
			return _serverProvider.getODCS().getRuleParticipationDimensionTypeIds(getRuleParticipationDimensionTypeIdsRequest);
		}

		public getMembersFilteredByVisibilityRulesResponse getMembersFilteredByVisibilityRules(getMembersFilteredByVisibilityRulesRequest getMembersFilteredByVisibilityRulesRequest) {
			return _serverProvider.getODCS().getMembersFilteredByVisibilityRules(getMembersFilteredByVisibilityRulesRequest);
		}

		/// <summary>
		/// Lets int arrays act as dictionary keys by their contents rather than by reference.
		/// </summary>
		private class IntArrayEqualityComparer : EqualityComparer<int[]> {
			public override bool Equals(int[] x, int[] y) {
				// A null on either side counts as unequal, even when both are null.
				if ( x == null || y == null ) {
					return false;
				}
				if ( x.Length != y.Length ) {
					return false;
				}
				for ( int i = 0; i < x.Length; i++ ) {
					if ( x[i] != y[i] ) {
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Folds the elements in order. For [2, 3], result goes 1, then 31*1+2 = 33, then
			/// 31*33+3 = 1026, so [3, 2] hashes differently. A null array is not handled here.
			/// </summary>
			public override int GetHashCode(int[] obj) {
				int prime = 31;
				int result = 1;
				for ( int i = 0; i < obj.Length; i++ ) {
					result = prime * result + obj[i];
				}
				return result;
			}
		}
	}
}
