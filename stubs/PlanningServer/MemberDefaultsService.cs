// Part of the planning-server stand-in (see Program.cs): the FM Excel service's member defaults of a
// cube: the leaf members of its time dimension, and per dimension the member written when a table
// does not name one (the first leaf under the dimension's default member).
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class MemberDefaultsService
    {
        public static XElement TimeLeafMembers(PlanningModel model, XElement body)
        {
            Cube cube = model.FindCube(OdcsService.Int(body, "vcubeId"));
            Dimension time = cube.Dimensions.FirstOrDefault(d => d.Type == "TIME");
            return new XElement(FmExcelService.Svc + "getTimeLeafMembersResponse", (time == null ? Enumerable.Empty<Member>() : time.Hierarchies.SelectMany(h => h.Members))
                .Where(m => m.IsLeaf).Select(m => new XElement(FmExcelService.Svc + "memberIdList", m.Id)));
        }

        public static XElement WriteMemberArray(PlanningModel model, XElement body)
        {
            Cube cube = model.FindCube(OdcsService.Int(body, "resultId"));
            return new XElement(FmExcelService.Svc + "getWriteMemberArrayResponse", OdcsService.Ints(body, "dimensionIdList").Select(id =>
            {
                Dimension d = cube.Dimensions.FirstOrDefault(x => x.Id == id) ?? model.Dimensions.First(x => x.Id == id);
                return new XElement("memberIdList", d.DefaultMember.SelfAndDescendants().First(m => m.IsLeaf).Id);
            }));
        }
    }
}
