/*
 * Adapts the supplemental data provider interface to a SOAP service client. The constructor
 * registers the host URL under the provider code with the server provider, and each later call
 * looks the client up again by that code. Each service method fills one request object from its
 * arguments, sends it, and returns the matching part of the response or nothing. Apart from the
 * supplemental table interface, which is only stored and handed back, the provider keeps no state
 * between calls. Because the client is fetched per call, registration in the constructor has to
 * happen before any method runs.
 */
using System;
using Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// The built-in supplemental data provider: every call goes to the planning server's
    /// supplemental data service at the provider's URL, registered with the server provider under
    /// the provider code. Errors of the service come back as exceptions.
    /// </summary>
    public class SOAPServiceDataProvider : SupplementalDataProviderInterface
    {
        /// <summary>
        /// Holds the registered service clients; this provider never keeps its own client reference
        /// and asks here on every call instead.
        /// </summary>
        private ServerProviderInterface _serverProvider;
        /// <summary>
        /// The key under which the host URL was registered and under which the client is fetched
        /// again for each call.
        /// </summary>
        private string _providerCode;
        /// <summary>
        /// Set only through setSupplementalTableInterface and never read by the service calls; it
        /// stays null until set.
        /// </summary>
        private SupplementalTableInterface _supplementalTableInterface;

        /// <summary>
        /// The host URL is not kept in a field; after construction it lives only in the server
        /// provider's registration under providerCode.
        /// </summary>
        public SOAPServiceDataProvider(ServerProviderInterface serverProvider, string providerCode, string hostUrl)
        {
            _serverProvider = serverProvider;
            _providerCode = providerCode;
            // Must come before any service call, since the service property resolves the client by
            // this code.
            _serverProvider.addSupplementalProvider(providerCode, hostUrl);
        }

        /// <summary>
        /// Fetched anew on each use, so whatever client the server provider holds for the code at
        /// that moment is the one called; if the lookup returned null, the next member access would
        /// throw a NullReferenceException.
        /// </summary>
        private SOAPServiceSupplementalDataService service
        {
            get { return _serverProvider.getSupplementalProvider(_providerCode); }
        }

        /// <summary>
        /// Sends every argument unchanged in one request; the schedule id taken from the response
        /// is what the update, delete, getValues and setValues calls expect later.
        /// </summary>
        public int createSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment,
                                              SupplementalDataHierarchy detailDimension,
                                              SupplementalDataHierarchy measureDimension,
                                              SupplementalDataMeasureMember[] measureMembers,
                                              SupplementalDataHierarchy[] slicerDimensions,
                                              SupplementalDataUserEnvironment environment)
        {
            createSupplementalScheduleRequest request = new createSupplementalScheduleRequest();
            request.modelEnv = modelEnvironment;
            request.detailDimension = detailDimension;
            request.measureDimension = measureDimension;
            request.measureMembers = measureMembers;
            request.slicerDimensions = slicerDimensions;
            request.userEnv = environment;
            return service.createSupplementalSchedule(request).scheduleId;
        }

        /// <summary>
        /// Replaces the schedule's measure members with the given list; deleteData is passed
        /// through as given and the service decides what it removes.
        /// </summary>
        public void updateSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment, int scheduleId,
                                               SupplementalDataMeasureMember[] measureMembers, bool deleteData,
                                               SupplementalDataUserEnvironment environment)
        {
            updateSupplementalScheduleRequest request = new updateSupplementalScheduleRequest();
            request.modelEnv = modelEnvironment;
            request.scheduleId = scheduleId;
            request.measureMembers = measureMembers;
            request.deleteData = deleteData;
            request.userEnv = environment;
            service.updateSupplementalSchedule(request);
        }

        /// <summary>
        /// Identifies the schedule only by its id within the model environment; nothing is cached
        /// here, so no local cleanup follows the call.
        /// </summary>
        public void deleteSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment, int scheduleId, bool deleteData,
                                               SupplementalDataUserEnvironment environment)
        {
            deleteSupplementalScheduleRequest request = new deleteSupplementalScheduleRequest();
            request.modelEnv = modelEnvironment;
            request.scheduleId = scheduleId;
            request.deleteData = deleteData;
            request.userEnv = environment;
            service.deleteSupplementalSchedule(request);
        }

        /// <summary>
        /// Sends all schedule ids in one request rather than one call per schedule; a null or empty
        /// array goes to the service as is.
        /// </summary>
        public void synchSupplementalSchedules(SupplementalDataModelEnvironment modelEnvironment, int[] scheduleIds, bool deleteData,
                                               SupplementalDataUserEnvironment environment)
        {
            synchSupplementalSchedulesRequest request = new synchSupplementalSchedulesRequest();
            request.modelEnv = modelEnvironment;
            request.scheduleIds = scheduleIds;
            request.deleteData = deleteData;
            request.userEnv = environment;
            service.synchSupplementalSchedules(request);
        }

        /// <summary>
        /// The only call without a model or user environment; the locale token is its sole input,
        /// and the string array is returned as the service sends it.
        /// </summary>
        public string[] getStatus(string localeToken)
        {
            getStatusRequest request = new getStatusRequest();
            request.localeToken = localeToken;
            return service.getStatus(request);
        }

        /// <summary>
        /// Needs only the user environment, no model environment.
        /// </summary>
        public string[] getKnownCurrencies(SupplementalDataUserEnvironment environment)
        {
            getKnownCurrenciesRequest request = new getKnownCurrenciesRequest();
            request.userEnv = environment;
            return service.getKnownCurrencies(request);
        }

        /// <summary>
        /// The ints are returned as the service sends them, with no check here against
        /// proposedDimensions.
        /// </summary>
        public int[] getValidDimensions(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy[] proposedDimensions,
                                        SupplementalDataUserEnvironment environment)
        {
            getValidDimensionsRequest request = new getValidDimensionsRequest();
            request.modelEnv = modelEnvironment;
            request.proposedDimensions = proposedDimensions;
            request.userEnv = environment;
            return service.getValidDimensions(request);
        }

        public SupplementalDataDetailMember[] getDetailDimensionMembers(SupplementalDataModelEnvironment modelEnvironment,
                                                                        SupplementalDataHierarchy detailDimension,
                                                                        String detailOwnerMemberCode,
                                                                        SupplementalDataTuple[] slicers,
                                                                        SupplementalDataUserEnvironment environment)
        {
            getDetailDimensionMembersRequest request = new getDetailDimensionMembersRequest();
            request.modelEnv = modelEnvironment;
            request.detailDimension = detailDimension;
            // The owner member code is sent in the request field for the parent member code; the
            // prompt, cancel and remove calls map it the same way.
            request.detailParentMemberCode = detailOwnerMemberCode;
            request.slicers = slicers;
            request.userEnv = environment;
            // The service's array is returned directly, so a null or empty answer reaches the
            // caller unchanged.
            return service.getDetailDimensionMembers(request);
        }

        public SupplementalDataMeasureMember[] getMeasureDimensionMembers(SupplementalDataModelEnvironment modelEnvironment,
                                                                          SupplementalDataHierarchy measureDimension,
                                                                          SupplementalDataHierarchy detailDimension,
                                                                          SupplementalDataUserEnvironment environment)
        {
            getMeasureDimensionMembersRequest request = new getMeasureDimensionMembersRequest();
            request.modelEnv = modelEnvironment;
            request.measureDimension = measureDimension;
            request.detailDimension = detailDimension;
            request.userEnv = environment;
            return service.getMeasureDimensionMembers(request);
        }

        public String[] getMemberTypeNames(SupplementalDataModelEnvironment modelEnvironment, SupplementalDataHierarchy[] dimensions,
                                           SupplementalDataUserEnvironment environment)
        {
            getMemberTypeNamesRequest request = new getMemberTypeNamesRequest();
            request.modelEnv = modelEnvironment;
            request.dimensions = dimensions;
            request.userEnv = environment;
            return service.getMemberTypeNames(request);
        }

        /// <summary>
        /// Takes the same context as getDetailDimensionMembers plus promptValuesXML, which is
        /// passed through without parsing.
        /// </summary>
        public string[] getDetailDimensionMemberPrompt(SupplementalDataModelEnvironment modelEnvironment,
                                                       SupplementalDataHierarchy detailDimension,
                                                       String detailOwnerMemberCode,
                                                       SupplementalDataTuple[] slicers,
                                                       String promptValuesXML,
                                                       SupplementalDataUserEnvironment environment)
        {
            getDetailDimensionMemberPromptRequest request = new getDetailDimensionMemberPromptRequest();
            request.modelEnv = modelEnvironment;
            request.detailDimension = detailDimension;
            request.detailParentMemberCode = detailOwnerMemberCode;
            request.slicers = slicers;
            request.promptValuesXML = promptValuesXML;
            request.userEnv = environment;
            // Only the prompts field of the response is handed back.
            return service.getDetailDimensionMemberPrompt(request).prompts;
        }

        /// <summary>
        /// Takes the same context as getDetailDimensionMemberPrompt, with the previous prompt group
        /// XML in place of the prompt values, and returns nothing.
        /// </summary>
        public void cancelDetailDimensionMemberPromptRequest(SupplementalDataModelEnvironment modelEnvironment,
                                                             SupplementalDataHierarchy detailDimension,
                                                             String detailOwnerMemberCode,
                                                             SupplementalDataTuple[] slicers,
                                                             String previousPromptGroupXML,
                                                             SupplementalDataUserEnvironment environment)
        {
            cancelDetailDimensionMemberPromptRequest request = new cancelDetailDimensionMemberPromptRequest();
            request.modelEnv = modelEnvironment;
            request.detailDimension = detailDimension;
            request.detailParentMemberCode = detailOwnerMemberCode;
            request.slicers = slicers;
            request.previousPromptGroupXML = previousPromptGroupXML;
            request.userEnv = environment;
            service.cancelDetailDimensionMemberPrompt(request);
        }

        /// <summary>
        /// The parameter named detailNewMember is sent as the member to remove, in the request's
        /// detailMember field.
        /// </summary>
        public void removeDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment,
                                                SupplementalDataHierarchy detailDimension,
                                                String detailOwnerMemberCode,
                                                SupplementalDataTuple[] slicers,
                                                SupplementalDataDetailMember detailNewMember,
                                                SupplementalDataUserEnvironment environment)
        {
            removeDetailDimensionMemberRequest request = new removeDetailDimensionMemberRequest();
            request.modelEnv = modelEnvironment;
            request.detailDimension = detailDimension;
            request.detailParentMemberCode = detailOwnerMemberCode;
            request.slicers = slicers;
            request.detailMember = detailNewMember;
            request.userEnv = environment;
            service.removeDetailDimensionMember(request);
        }

        /// <summary>
        /// Identifies the member by code alone, with no owner code or slicers, unlike the other
        /// detail member calls; name and description are sent as given.
        /// </summary>
        public void updateDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment,
                                                SupplementalDataHierarchy detailDimension,
                                                String detailMemberCode,
                                                String detailMemberName,
                                                String detailMemberDescription,
                                                SupplementalDataUserEnvironment environment)
        {
            updateDetailDimensionMemberRequest request = new updateDetailDimensionMemberRequest();
            request.modelEnv = modelEnvironment;
            request.detailDimension = detailDimension;
            request.detailMemberCode = detailMemberCode;
            request.detailMemberName = detailMemberName;
            request.detailMemberDescription = detailMemberDescription;
            request.userEnv = environment;
            service.updateDetailDimensionMember(request);
        }

        /// <summary>
        /// The member to copy is sent as a whole object, not by code, and the target parent is
        /// named by code.
        /// </summary>
        public void copyDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment,
                                              SupplementalDataHierarchy detailDimension,
                                              SupplementalDataDetailMember detailMemberToCopy,
                                              SupplementalDataTuple[] slicers,
                                              String targetParentMemberCode,
                                              SupplementalDataUserEnvironment environment)
        {
            copyDetailDimensionMemberRequest request = new copyDetailDimensionMemberRequest();
            request.modelEnv = modelEnvironment;
            request.detailDimension = detailDimension;
            request.detailMember = detailMemberToCopy;
            request.slicers = slicers;
            request.targetParentMemberCode = targetParentMemberCode;
            request.userEnv = environment;
            service.copyDetailDimensionMember(request);
        }

        /// <summary>
        /// Reads the cube values of one schedule for the given axes; only the values field of the
        /// response is returned.
        /// </summary>
        public SupplementalDataCubeValues getValues(SupplementalDataModelEnvironment modelEnvironment, int scheduleId,
                                                    SupplementalDataCubeAxis[] axes, SupplementalDataUserEnvironment environment)
        {
            getValuesRequest request = new getValuesRequest();
            request.modelEnv = modelEnvironment;
            request.scheduleId = scheduleId;
            request.axes = axes;
            request.userEnv = environment;
            return service.getValues(request).values;
        }

        /// <summary>
        /// The service answers nothing and throws when the write fails, so the count returned is
        /// the number of values sent.
        /// </summary>
        public int setValues(SupplementalDataModelEnvironment modelEnvironment, int scheduleId,
                             SupplementalDataCubeCrossings values, SupplementalDataUserEnvironment environment)
        {
            setValuesRequest request = new setValuesRequest();
            request.modelEnv = modelEnvironment;
            request.scheduleId = scheduleId;
            request.crossings = values;
            request.userEnv = environment;
            service.setValues(request);
            // Counts values.values, so a null crossings object or one without values gives 0;
            // crossings holding 5 values return 5 once the service call comes back without an
            // exception.
            return (values == null || values.values == null) ? 0 : values.values.Length;
        }

        /// <summary>
        /// Returns whatever was last passed to setSupplementalTableInterface, or null if it was
        /// never called.
        /// </summary>
        public SupplementalTableInterface getSupplementalTableInterface()
        {
            return _supplementalTableInterface;
        }

        /// <summary>
        /// Only stores the reference; a later call replaces it, and no service call uses it.
        /// </summary>
        public void setSupplementalTableInterface(SupplementalTableInterface supplementalTableInterface)
        {
            _supplementalTableInterface = supplementalTableInterface;
        }
    }
}
