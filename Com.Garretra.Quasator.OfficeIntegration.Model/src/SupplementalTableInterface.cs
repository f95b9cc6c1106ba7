using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /**
* This interface defines the pattern that should be used when
* instantiating a SupplementalDataProviderInterface class
* so that it can be made aware of the table information.
*/
    public interface SupplementalTableInterface {
        /// <summary>
        /// This class provides the model environment that should 
        /// be used when accessing the CollectionDataModel tables.
        /// </summary>
        /// <returns>Model environment object</returns>
        SupplementalDataModelEnvironment getSupplementalDataModelEnvironment();

        /// <summary>
        /// This class provides access to the environment object that 
        /// specifies the user's execution environment.
        /// </summary>
        /// <returns>User environment object</returns>
        SupplementalDataUserEnvironment getSupplementalDataUserEnvironment();

        /// <summary>
        /// This classs returns the supplemental table data cube object associated
        /// with the EXCEL COM table object.
        /// @return SupplementalTableCube object
        /// </summary>
        SupplementalTableCube getSupplementalTableCube();

        /// <summary>
        /// This class can be used by the service implementor as a mechanism to obtain the list of
        /// hierarchy objects that MAY be able to act as slice identifiers in a supplemental
        /// query or update request for the corresponding server side provider.  
        /// 
        /// The calling code in most cases will simply use these values to pass back to the server
        /// side provider in a slightly different structure (recasting without the ordinals).
        /// Thus, the caller will NOT consult this list necessarily.
        /// 
        /// The service implementor can if it wishes, consult these values to determine which slicer 
        /// to present the end users for detail dimension and supplemental cube maintenance.
        /// 
        /// These values are used when accessing this classes methods, getSqlQueryRecords and
        /// setSqlQueryRecords - see the interface SupplementalDataCacheSqlWriterInterface.
        /// 
        /// This class can be used as a reference point to verify that the slice members
        /// defined by the client match server side hierarchy values when the service method 
        /// is forming the SQL query or SQL update based on the slice values available in the parameters,
        /// so it is recommended that the implemented service attempt to use it for error
        /// handling purposes.  
        /// 
        /// The detail dimension member maintenance service does not requirement that any parameters
        /// be used to qualify member names when members names are not globally unique.
        /// @return array of hierarchy objects
        /// </summary>
        Hierarchy[] getProviderValidSlicerHierarchies();

        /// <summary>
        /// This method returns the list of valid slicer tuples, just like the method getProviderValidSlicerHierarchies,
        /// but additionally returns the user's read context member associated with the slicer hierarchy.  This is
        /// useful for determining context for use with supplemental data.
        /// </summary>
        /// <returns></returns>
        SupplementalDataTuple[] getProviderValidSlicerReadTuples();

        /// <summary>
        /// The read defaults in effect during the instantiation of this table interface object.
        /// </summary>
        /// <returns>An array of Read default overrides of dimension to default member pairs - MAYBE empty</returns>
        ReadDefaultOverride[] getReadDefaultOverrides();

        /// <summary>
        /// Retrieves the gray structures for Forecast and CopyData if this is a report FormTemplate.
        /// </summary>
        /// <returns></returns>
        List<FMMeasureMemberInfo> getFMMeasureMemberInfoBundles();

        /// <summary>
        /// Return true if supp queries need to get MeasureMembersInfo (HCM)
        /// </summary>
        /// <returns>True if HCM</returns>
        bool isHCM();

        /// <summary>
        /// Returns true if this is Built-in FM Solution Provider.
        /// </summary>
        /// <returns>true if this provider is OOTB FM Solution provider</returns>
        bool isBuiltInFMProvider();
    }
}
