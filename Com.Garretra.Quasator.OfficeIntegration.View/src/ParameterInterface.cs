namespace Com.Garretra.Quasator.OfficeIntegration.Server.Tools.DataUtils
{
    /// <summary>
    /// Dimension type roles of the parameter dimensions (plain and time-delta parameters). The
    /// model's role list (Model.Constants.DimTypeRole_*) has no parameter role, so these take the
    /// numbers after its last server role and can never match a role the model knows.
    /// </summary>
    public interface ParameterInterface
    {
        public enum dimensionTypeRole
        {
            PARAMETER = 20,
            TIMEDELTAPARAMETER = 21
        }
    }
}
