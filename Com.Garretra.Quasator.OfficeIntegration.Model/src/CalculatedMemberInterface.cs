namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Keeps the formulas of calculated members, which are not serialized with them.
    /// </summary>
    public interface CalculatedMemberInterface
    {
        string getFormulaTemplate(CalculatedMember cm, bool resolveParmsFlag);
        void setFormulaTemplate(CalculatedMember cm, string formulaTemplate, bool resolveParmsFlag);
        string[] getFormulaTemplates(CalculatedMember[] cms, bool resolveParmsFlag);
        void addCalculatedMembers(CalculatedMember[] cms);
        void removeCalculatedMembers(CalculatedMember[] cms);
    }
}
