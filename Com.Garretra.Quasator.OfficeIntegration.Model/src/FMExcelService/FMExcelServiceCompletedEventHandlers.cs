namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.CodeDom.Compiler;

    [GeneratedCode( "System.Web.Services", "4.8.4084.0" )]
    public delegate void acquireFormMidtierLockCompletedEventHandler( object sender, acquireFormMidtierLockCompletedEventArgs e );

    [GeneratedCode( "System.Web.Services", "4.8.4084.0" )]
    public delegate void acquireFormSetMidtierLockCompletedEventHandler( object sender, acquireFormSetMidtierLockCompletedEventArgs e );

    [GeneratedCode( "System.Web.Services", "4.8.4084.0" )]
    public delegate void addCellRulesCompletedEventHandler( object sender, addCellRulesCompletedEventArgs e );

    [GeneratedCode( "System.Web.Services", "4.8.4084.0" )]
    public delegate void allocateAcrossTimeBulkCompletedEventHandler( object sender, allocateAcrossTimeBulkCompletedEventArgs e );

    [GeneratedCode( "System.Web.Services", "4.8.4084.0" )]
    public delegate void allocateAcrossTimeCompletedEventHandler( object sender, allocateAcrossTimeCompletedEventArgs e );

    [GeneratedCode( "System.Web.Services", "4.8.4084.0" )]
    public delegate void allocateAndOffsetCompletedEventHandler( object sender, allocateAndOffsetCompletedEventArgs e );

    [GeneratedCode( "System.Web.Services", "4.8.4084.0" )]
    public delegate void allocateDownProportionallyCompletedEventHandler( object sender, allocateDownProportionallyCompletedEventArgs e );
}
