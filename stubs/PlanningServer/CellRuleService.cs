// Stands in for the planning server's cell rules (part of the planning-server stand-in, see Program.cs):
// protection, visibility and hold rules of a cube at model, form set and form level. The FM Excel service
// adds, updates, deletes and replaces them (addCellRules, updateCellRules, deleteCellRules,
// setCellProtectionRules); the ODCS service lists them and gives each cell the bits of the rules covering it.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class CellRuleService
    {
        private const int FormLevels = 0x4 | 0x40 | 0x200, FormSetLevels = 0x2 | 0x10 | 0x100;
        private const int ProtectionLevels = 0x7, Holdable = 0x80, HeldForm = 0x200, HeldFormSet = 0x100;
        private const int VisibilityLevels = 0x8 | 0x10 | 0x20 | 0x40;

        /// <summary>The FM Excel service's rule calls (null answers the calls that return nothing).</summary>
        public static XElement Answer(PlanningModel model, XElement b, string op)
        {
            Cube cube = model.FindCube(OdcsService.Int(b, "vcubeId"));
            switch (op)
            {
                case "addCellRulesRequest":
                    {
                        List<int> ids = Soap.Children(b, "cellRuleList").Select(r => Add(model, cube, Read(model, cube, r))).ToList();
                        return new XElement(FmExcelService.Svc + "addCellRulesResponse", new XElement("compressedCellRuleIds", Codec.Compress(ids, 0)));
                    }
                case "updateCellRulesRequest":
                    foreach (XElement r in Soap.Children(b, "cellRuleList"))
                    {
                        ProtectionRule rule = Read(model, cube, r);
                        int at = cube.Rules.FindIndex(x => x.Id == rule.Id);
                        if (at < 0)
                            throw new FaultException("soap:Client", "No cell rule " + rule.Id + " in cube " + cube.Code + ".");
                        cube.Rules[at] = rule;
                    }
                    return null;
                case "deleteCellRulesRequest":
                    {
                        int[] ids = Codec.Uncompress(Soap.Text(b, "compressedRuleIdStr"));
                        cube.Rules.RemoveAll(r => ids.Contains(r.Id));
                        return null;
                    }
                case "setCellProtectionRulesRequest":
                    {
                        // The rules of the mask's levels for this form set and form are replaced by the list.
                        int mask = OdcsService.Int(b, "ruleMask");
                        int formSetId = OdcsService.Int(b, "formSetId", -1), formId = OdcsService.Int(b, "formId", -1);
                        cube.Rules.RemoveAll(r => (r.Level & mask) != 0 && AppliesTo(r, formSetId, formId));
                        foreach (XElement r in Soap.Children(b, "cellRuleList"))
                        {
                            // These come without level: their protectType says write (1) or read (2)
                            // protection, at the narrowest of form, form set and model the call names.
                            ProtectionRule rule = Read(model, cube, r);
                            if (OdcsService.Int(r, "protectType") == 2)
                                rule.Level = formSetId != -1 ? 0x10 : 0x8;
                            else
                                rule.Level = formId != -1 ? 0x4 : formSetId != -1 ? 0x2 : 0x1;
                            rule.TargetObjectId = formId != -1 ? formId : formSetId;
                            Add(model, cube, rule);
                        }
                        return null;
                    }
                default:
                    throw new FaultException("soap:Client", "No cell rule operation " + op + ".");
            }
        }

        private static int Add(PlanningModel model, Cube cube, ProtectionRule rule)
        {
            rule.Id = model.Cubes.SelectMany(c => c.Rules).Select(r => r.Id).DefaultIfEmpty(0).Max() + 1;
            cube.Rules.Add(rule);
            return rule.Id;
        }

        /// <summary>A rule as the add-in sends it: scope and type, target, and the members of each dimension type.</summary>
        private static ProtectionRule Read(PlanningModel model, Cube cube, XElement dto)
        {
            int level = OdcsService.Int(dto, "level");
            ProtectionRule rule = new ProtectionRule
            {
                Id = OdcsService.Int(dto, "id"),
                Level = level == 0 ? OdcsService.Int(dto, "protectType") : level,
                RuleType = OdcsService.Int(dto, "ruleType"),
                TargetObjectId = OdcsService.Int(dto, "targetObjectId", -1)
            };
            rule.Reason = (rule.Level & (HeldForm | HeldFormSet)) != 0 ? "The cell is held." : "The cell is protected by a cell rule.";
            foreach (XElement selector in Soap.Children(dto, "dimTypeMemberSelectors"))
                foreach (XElement id in Soap.Children(selector, "memberIds"))
                {
                    Member m = model.TryMember(OdcsService.Int(id, "id"));
                    if (m != null && cube.Dimensions.Contains(m.Hierarchy.Dimension))
                        rule.Members.Add(m);
                }
            return rule;
        }

        /// <summary>Form level rules hold for their form, form set level rules for their form set, model rules always.</summary>
        public static bool AppliesTo(ProtectionRule rule, int formSetId, int formId)
        {
            if ((rule.Level & FormLevels) != 0)
                return rule.TargetObjectId == formId;
            if ((rule.Level & FormSetLevels) != 0)
                return rule.TargetObjectId == formSetId;
            return true;
        }

        /// <summary>
        /// The rule bits of a crossing: the levels of the blocking rules that cover it and that the mask
        /// asks for, less those an allowing rule of the same level covers; holdable when no protection
        /// covers it.
        /// </summary>
        public static int Bits(Cube cube, List<Member> crossing, int mask, int formSetId, int formId)
        {
            int block = 0, allow = 0;
            foreach (ProtectionRule rule in cube.Rules)
                if ((rule.Level & mask) != 0 && AppliesTo(rule, formSetId, formId) && rule.Covers(crossing))
                {
                    if (rule.RuleType == 0)
                        block |= rule.Level;
                    else
                        allow |= rule.Level;
                }
            int bits = block & ~allow & mask;
            if ((bits & ProtectionLevels) == 0 && (mask & Holdable) != 0)
                bits |= Holdable;
            return bits;
        }

        /// <summary>The cell counts of a cell metadata answer, from the cells' bits.</summary>
        public static object[] Counts(List<int> bits)
        {
            return new object[]
            {
                new XElement(OdcsService.S + "heldFormCellCount", bits.Count(x => (x & HeldForm) != 0)),
                new XElement(OdcsService.S + "heldFormSetCellCount", bits.Count(x => (x & HeldFormSet) != 0)),
                new XElement(OdcsService.S + "hiddenCellCount", bits.Count(x => (x & VisibilityLevels) != 0)),
                new XElement(OdcsService.S + "protectedCellCount", bits.Count(x => (x & ProtectionLevels) != 0)),
                new XElement(OdcsService.S + "protectedFormLevelCount", bits.Count(x => (x & 0x4) != 0))
            };
        }
    }
}
