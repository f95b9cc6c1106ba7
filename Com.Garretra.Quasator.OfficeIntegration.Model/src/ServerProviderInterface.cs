/*
 * Defines the services a thick client gives the ODPS internals: a cache, web service endpoints,
 * login and offline switching, product state, query options, locales, target provider, progress
 * bar and supplemental providers. Getters and setters come in pairs for product state, locales,
 * target provider, offline interface and target provider override info.
 */
using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData;
using GARRETRA.FM.Common;
using GARRETRA.FM.Common.FMAuthenticationService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Enumerate for Reporting Server related items.
    /// </summary>
    public enum Product {
        /// <summary>
        /// Product holds the single value 690, outside the 600 block that ProductState uses.
        /// </summary>
        FinancialManagement = 690
    }

    /// <summary>
    /// Enumeration used to track the actual state of the FM version
    /// </summary>
    public enum ProductState {
        /// <summary>
        /// ProductState values run from 600 to 617 without gaps; UnknownProductState at 600 is the
        /// lowest.
        /// </summary>
        UnknownProductState = 600,
        ReportCreation = 601,
        FormCreation = 602,
        FormEntry = 603,
        ReportConsumption = 604,
        ProtectionMapCreation = 605,
        BatchPublishing = 606,
        VisibilityMapCreation = 607,
        DEACTIVATED = 608,
        LICENSE_ERROR = 609,
        OBO = 610,
        UNAVAILABLE = 611,
        UNINITIALIZED = 612,
        productStateForecastingView = 613,
        productStatePlanning = 614,
        threeCalcArchitecture = 615,
        twoCalcArchitecture = 616,
        VIEWER_WEB_GARRETRA = 617
    }
    /// <summary>
    /// The Interface that's contained within the F interface
    /// that allows the internal classes of the ODPS to
    /// get access to the thick client providers and support files.
    /// </summary>
    public interface ServerProviderInterface {
        #region Cache accessors
        /// <summary>
        /// getODCSCache hands out the cache and clearODCSCache empties it.
        /// </summary>
        ODCSCache getODCSCache();
        void clearODCSCache();
        #endregion

        #region FM WebService Methods
        ODCSWebServiceInterface getMetaData();
        /// <summary>
        /// getQuery and getODCS each have overloads with and without a
        /// SupplementalDataProviderInterface, and all of them return ODCSWebServiceInterface.
        /// </summary>
        ODCSWebServiceInterface getQuery( SupplementalDataProviderInterface universalDataProviderInterface );
        ODCSWebServiceInterface getQuery();
        ODCSWebServiceInterface getVCubes();
        ODCSWebServiceInterface getODCS();
        ODCSWebServiceInterface getODCS( SupplementalDataProviderInterface universalDataProviderInterface );
        FMExcelServiceInterface getFMExcelService();
        FMAuthenticationService getFMAuthenticationService();
        #endregion

        /// <summary>
        /// login takes a CommonServerProvider, the same type getServerInfo returns; getUserId,
        /// logout and isLoggedIn cover the rest of the session.
        /// </summary>
        void login( CommonServerProvider csp );
        CommonServerProvider getServerInfo();
        string getUserId();
        void logout();

        bool isLoggedIn();
        /// <summary>
        /// goOffline needs an OfflineInterface and a flag to keep the earlier offline file name;
        /// goOnline takes nothing, and isOffline reports the mode.
        /// </summary>
        void goOffline( OfflineInterface offlineInterface, bool retainOriginalOfflineFilename );
        void goOnline();
        bool isOffline();

        ProductState getProductState();
        void setProductState( ProductState productState );

        /// <summary>
        /// Builds ExcelQueryOptions from the cell type, filter, visibility bit mask, form, form set
        /// and zero-value arguments, and also outputs a bool, logrequestset.
        /// </summary>
        ExcelQueryOptions getExcelQueryOptions( out bool logrequestset, bool returnCellTypes, QueryCellTypeOverride qcto, string filterMemberCombinationRules, int visbilityRulesBitMask, int formId, int formSetId, bool excludeZeroValues );

        /// <summary>
        /// queryLocaleids takes a user locale id and returns an array; getLocaleids and
        /// setLocaleids read and replace that array directly.
        /// </summary>
        int[ ] queryLocaleids( int userlcid );
        int[ ] getLocaleids( );
        void setLocaleids( int[ ] localeids );

        bool ODCSLogConfigFileExists();
        string getODCSLogConfigFileName();

        void setTPI( TargetProviderInterface tpi );
        TargetProviderInterface getTPI( );

        OfflineInterface getOfflineInterface();
        void setOfflineInterface( OfflineInterface offlineInterface );

        String getFMProviderUrl();

        ProgressBarWrapperIterface getProgressBarWrapper();

        /// <summary>
        /// Supplemental providers are registered by code with a URL and fetched again by that code
        /// as a SOAPServiceSupplementalDataService.
        /// </summary>
        void addSupplementalProvider(String suppProviderCode, String url);
        SOAPServiceSupplementalDataService getSupplementalProvider(String suppProviderCode);

        string getFMExcelServiceURL();

        void setTPOverrideInfo( TargetProviderOverrideInfo tpOverrideInfo );
        TargetProviderOverrideInfo getTPOverrideInfo( );
    }
}
