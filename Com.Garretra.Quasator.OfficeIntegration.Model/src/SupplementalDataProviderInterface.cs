using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// The numeric values are the codes exchanged with the service; keep them stable.
    /// </summary>
    public enum SupplementalDataMeasureColumnOperation {
        None = 0,   // ColumOperation has no impact on cell values.
        Total = 1,     // Show the summed value of the detail members.  This is the default.
        Average = 2,     // Show the averaged value of the detail members.  
        TotalAndAverage = 3,	 // Show both sum and average columns.  When both are showen, each aggregated column will be titled with "Total " and "Average " prefixes, respectively. 


    }
    /// <summary>
    /// Values map to fixed type codes; adding types must not renumber the existing ones.
    /// </summary>
    public enum SupplementalDataMeasureValueType {
        // These are based on the W3 RDF data types
        Number = 0,
        String = 1,
        Date = 2,
        Timestamp = 3,
        Boolean = 4,
        Integer = 5
    }

    public enum SupplementalDataMeasureEditRule {
        Always = 0,  // Default case - the user may always edit the given measure value cells.  
        Never = 1,   // The user may never edit the given measure value cells - not even for new detail members.
        NewDetailMemberOnly = 2   // The user is allowed to edit the given measure value cell only for new detail members.
    }

    /// <summary>
    /// Merge is a third scope besides Formset and Global.
    /// </summary>
    public enum SupplementalDetailsScope {
        NotSet = 0,  // This should never happen once it is calculated
        Formset = 1, // Supplemental details are for a given FormSet DataCollection
        Global = 2, // Supplemental detail are not FormSet specific and available to all FormSetDataCollections
        Merge = 3
    }

    // This class provides an abstration to the FM Java-based Supplemental Data service.
    public interface SupplementalDataProviderInterface {

        #region cube and detail dimension services

        // This creates a new supplemental data cube and schedule if one does not already 
        //  exist and returns its unique ID.  Cubes are created with empty detail dimensions.
        //   It is assumed that the creation of supplemental data cube will also restrict 
        //  that the members of the detail dimension are valid members of the OLAP cube's 
        //  defining slicer dimensions.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  detailDimension - The detail detailDimension to supplement - the detail members to be added
        //   apply to this detailDimension.
        //  measureDimension - The measure detailDimension to supplement - each measure value to be supplemented
        //  measureMembers - The members for the measureDimension that will be added to the supplemental data cube
        //   and schedule.
        //  slicerDimensions - The detailDimension OLAP cube's slice dims
        //  environment - The user's environment.
        // Return:  The database ID of the newly created supplemental data cube
        int createSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment,
                                       SupplementalDataHierarchy detailDimension,
                                       SupplementalDataHierarchy measureDimension,
                                       SupplementalDataMeasureMember[] measureMembers,
                                       SupplementalDataHierarchy[] slicerDimensions,
                                       SupplementalDataUserEnvironment environment);


        // This updates an existing supplemental data cube.  Specifically it allows the OLAP cube's
        //  measure detailDimension members to be updated.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  scheduleId - The schedule ID of the schedule to update
        //  measureMembers - The members for the measureDimension that will be added to the supplemental data cube
        //   and schedule.
        //  deleteData - Indicate whether to delete data for members that have been removed since the schedule was originally created
        //  environment - The user's environment.
        void updateSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment,
                                        int scheduleId,
                                        SupplementalDataMeasureMember[] measureMembers,
                                        bool deleteData,
                                        SupplementalDataUserEnvironment environment);



        // This deletes an existing supplemental data schedule.  The associated supplemental data 
        //   OLAP cube is deleted ONLY if no other schedule or schedule instance uses it.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  scheduleId - The schedule ID of the schedule to delete
        //  deleteData - Indicate whether to delete all supplemental data for the supplemental schedule
        //  environment - The user's environment.
        void deleteSupplementalSchedule(SupplementalDataModelEnvironment modelEnvironment,
                                        int scheduleId,
                                        bool deleteData,
                                        SupplementalDataUserEnvironment environment);

        // This function takes multiple supplemental schedule IDs and deletes a schedule if it
        // it is not being used by any active instances.
        void synchSupplementalSchedules(SupplementalDataModelEnvironment modelEnvironment,
                                        int[] scheduleIds,
                                        bool deleteData,
                                        SupplementalDataUserEnvironment environment);


        /// <summary>
        /// The locale token selects the language of the returned status text.
        /// </summary>
        string[] getStatus( string localeToken );

        /// <summary>
        /// The user environment is the only input, so the list can differ by user.
        /// </summary>
        string[] getKnownCurrencies( SupplementalDataUserEnvironment environment );

        // This function checks to see if a set of desired dimensions can be defined
        // simultaneously and in the same order across supplemental cubes. 
        //  Args:
        //      modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //      proposedDimensions - This is the ordered list of dimensions that the user would like to use for the arguments
        //          scheduleId, detailDimension and slicerDimensions when future service calls are made.  The object
        //          should uniquely identify a given detail detailDimension by its type and parent/child structure - not by any
        //          derived cube names.
        //      environment - The user's environment.
        // Return:
        //      The method returns an ordered list of integer indexes into the supplied proposedDimensions 
        //      array to identify which dimensions can be used by future super requests. 
        // Exceptions:
        //      None
        int[] getValidDimensions(SupplementalDataModelEnvironment modelEnvironment,
                                 SupplementalDataHierarchy[] proposedDimensions,
                                 SupplementalDataUserEnvironment environment);


        // This function generates a list of detail dimension names and descriptions suitable for 
        //  showing the end user how they can populate each detail dimension and which members have
        //  already been assigned.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  detailDimension - The detail detailDimension to supplement - the detail members to be added
        //   apply to this detailDimension.
        //  slicers - Array of Supplemental data tuples that contain (dimension, slicer member) pairs for each of
        //  slicer dimensions for the
        //   supplemental model's OLAP cube
        //   at the time when the scheduleId was created.  A service may try to populate this parameter 
        //   with the current values of the slicers.  
        //  environment - The user's environment.
        // Return:  The unique list of existing detail dimension members who's names should be shown to the end user
        // Exceptions:
        //  None
        SupplementalDataDetailMember[] getDetailDimensionMembers(SupplementalDataModelEnvironment modelEnvironment,
                                                                 SupplementalDataHierarchy detailDimension,
                                                                 String detailOwnerMemberCode,
                                                                 SupplementalDataTuple[] slicers,
                                                                 SupplementalDataUserEnvironment environment);


        // This function returns a list of the currently defined measure dimension members and
        //  there attributes needed when supplemental cubes are first created as well as
        //  secondarily, when a schedule is updated later and new measure dimension members need to be added.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  measureDimension - The measure detailDimension for which to return supplemental measure dimension members - (detailDimension
        //      type and its assocated current members)
        //  detailDimension - The model's corresponding detail detailDimension that is associated with the model's
        //      measure dimension.  This is used as a mechanism to group the various measure dimension members
        //      available to the client.
        //  environment - The user's environment.
        // Return:
        //  Unique list of measure dimension members for the given model that are user-supplementable 
        // Exceptions:
        //      None 

        SupplementalDataMeasureMember[] getMeasureDimensionMembers(SupplementalDataModelEnvironment modelEnvironment,
                                                                   SupplementalDataHierarchy measureDimension,
                                                                   SupplementalDataHierarchy detailDimension,
                                                                   SupplementalDataUserEnvironment environment);


        // This function returns a string array of member type names for the corresponding
        //  array of dimensions.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  dimensions - The dimensions for which to get the member type names - This must always be supplied, 
        //      even for those methods that do not use it.
        //  environment - The user's environment.
        // Return:
        //  Dimension type name for the given dimensions
        // Exceptions:
        //  None 
        String[] getMemberTypeNames(SupplementalDataModelEnvironment modelEnvironment,
                                    SupplementalDataHierarchy[] dimensions,
                                    SupplementalDataUserEnvironment environment);


        // This function returns an XML document that contains detail dimension 
        // member naming type information.  These are a list of XML
        // ameters returned that depicts which naming
        //      service fields the UI should request from the user.  The method can use
        //      the optional promptValuesXML parameter to control what subset
        //      of prompts it should returns.  This allows the implementation to
        //      return prompts based on what is already known from the input into this
        //      function when this service is called salong with the promptValuesXML parameter.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  detailDimension - The detail dimension for which to get naming messages
        //  detailOwnerMemberCode - The dimension member on the detail dimension that is responsible for this 
        //      set of supplemental data
        //  slicers - Name, value pairs for existing slicers in the current clinet UI
        //  promptValuesXML - XML document that contains the values needed to determine what, if 
        //      any followup messages are needed.  This value can be NULL when the method is called.  
        //  environment - The user's environment.
        // Return:
        //  This function returns an XML document string that contains element/attribute pairs that 
        //  each indicate the name space prefix agreed to by the client, the type of name parameter, the 
        //  series name, and the parameter representing that with the properties = {NS_Prefix, name, owner, value}.
        // Exceptions:
        //  Method throws exceptions if the slicers element is not a valid XML document
        string[] getDetailDimensionMemberPrompt(SupplementalDataModelEnvironment modelEnvironment,
                                                SupplementalDataHierarchy detailDimension,
                                                String detailOwnerMemberCode,
                                                SupplementalDataTuple[] slicers,
                                                String promptValuesXML,
                                                SupplementalDataUserEnvironment environment);

        // This function allows the caller to cancel detail dimension member
        // prompt requests as defined by the getDetailDimensionMemberPrompt method.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  detailDimension - The detail detailDimension for which to get naming messages
        //  detailOwnerMemberCode - The ancestor of the detail member being requested that is responsible for this 
        //    set of supplemental data.  Some services use this to validate that member names are unique.
        //  slicers - Name, value pairs for existing slicers in the current client UI.  For those
        //    methods that do not use it pass in null.
        //  previousPromptGroupXML - An XML document that describes the target prompt group.
        //  environment - The user's environment.
        void cancelDetailDimensionMemberPromptRequest(SupplementalDataModelEnvironment modelEnvironment,
                                                      SupplementalDataHierarchy detailDimension,
                                                      String detailOwnerMemberCode,
                                                      SupplementalDataTuple[] slicers,
                                                      String previousPromptGroupXML,
                                                      SupplementalDataUserEnvironment environment);


        // This function allows the client to remove a detail dimension member 
        // from a supplemental cube specified by the schedule ID.
        //
        // It is possible that this service call may result in the removal of more than one member.  This
        // will be the case when the removal of one member results in the removal of its children.
        //
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  detailDimension - The detail dimension for which to remove a member
        //  detailOwnerMemberCode - The ancestor of the detail member being removed that is responsible for this 
        //    set of supplemental data.  Some services use this to validate that member names are unique.
        //  slicers - Name, value pairs for existing slicers in the current client UI.  For those
        //    methods that do not use it pass in null.
        //  detailNewMember - The member to remove from the detail dimension
        //  environment - The user's environment.
        void removeDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment,
                                         SupplementalDataHierarchy detailDimension,
                                         String detailOwnerMemberCode,
                                         SupplementalDataTuple[] slicers,
                                         SupplementalDataDetailMember detailNewMember,
                                         SupplementalDataUserEnvironment environment);


        // This function allows the client to update a detail detailDimension 
        // name/description of a member specified by the schedule ID.
        //
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  detailDimension - The detail detailDimension for which to remove a member
        //  detailMemberCode - The detail dimension member code of the target member to be updated.
        //  detailMemberName - The new name of the member, if a name is to be specified.
        //  detailMemberDescription - The new name of the member, if a description is to be specified.
        //  environment - The user's environment.
        void updateDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment,
                                         SupplementalDataHierarchy detailDimension,
                                         String detailMemberCode,
                                         String detailMemberName,
                                         String detailMemberDescription,
                                         SupplementalDataUserEnvironment environment);

        // This function allows the client to copy a detail detailDimension member including renaming the member and its children, descriptions,
        // and measure values associated with the detail members.  The service allows you to define a different target parent to copy the
        // detail member to, if so desired.  
        //
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  detailDimension - The detail detailDimension for which to remove a member
        //  detailMemberToCopy - Source member details to copy
        //  slicers - Name, value pairs for existing slicers in the current client UI.    
        //  targetParentMemberUID - Target parent member unique id where the source member should be copied to
        //  environment - The user's environment.
        void copyDetailDimensionMember(SupplementalDataModelEnvironment modelEnvironment,
                                       SupplementalDataHierarchy detailDimension,
                                       SupplementalDataDetailMember detailMemberToCopy,
                                       SupplementalDataTuple[] slicers,
                                       String targetParentMemberCode,
                                       SupplementalDataUserEnvironment environment);
        #endregion

        #region supplemental data query and update services.

        // This function queries for supplemental data that exists in the WebDataModel
        //  tables for the specified schedule. It returns an array of measure value cells with
        //  the S-cube values that intersect for a range of requested S-Cube coordinates.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  scheduleId - The ID of the supplemental cube
        //  axes - The coordinates of the Axes for which to return supplemental data
        //  environment - The user's environment.
        // Return:
        //  Five dimensional array of values intersecting the S-Cube
        //  <measure>(<zero or more detail members> | scale | <slicer> | <slicer> | <slicer>)
        // Exceptions:
        //  None
        SupplementalDataCubeValues getValues(SupplementalDataModelEnvironment modelEnvironment,
                                             int scheduleId,
                                             SupplementalDataCubeAxis[] axes,
                                             SupplementalDataUserEnvironment environment);

        // This method takes in an array of crossings of documented dimension
        //  and member values and tries to insert otherwise update
        //  the LocalFM DB with that data.
        // Args:
        //  modelEnvironment - The environment in which the method will use when accessing stored model collection data
        //  scheduleId - The ID of the supplemental cube
        //  values - The actual data cell crossing data.
        //  environment - The user's environment.
        // Return:
        //  Count of records inserted or updated.
        // Exceptions:
        //  None
        int setValues(SupplementalDataModelEnvironment modelEnvironment,
                      int scheduleId,
                      SupplementalDataCubeCrossings values,
                      SupplementalDataUserEnvironment environment);

        #endregion

        #region Supplemental Data Table Abstraction Interface

        // This method gets the supplemental data table object that receives and persists supplemental
        // data requests from various table related methods.
        SupplementalTableInterface getSupplementalTableInterface();

        // This method sets the supplemental data table object that receives and persists supplemental
        // data requests from various table related methods.  This approach is used to 
        // allow a constant interface that is COM-based to persist supplemental data
        // connection information without needing an extra parameter in all of the methods.
        // This approach is not generally that desirable though, as it requires some object
        // life management.  But the approach is self-selecting for a desktop application
        // as only one request is being made at a time.
        // Args:
        //  supplementalTableInterface - The object to receive and persist supplemental
        //   data requests from various table related methods.
        void setSupplementalTableInterface(SupplementalTableInterface supplementalTableInterface);

        #endregion
    }
}
