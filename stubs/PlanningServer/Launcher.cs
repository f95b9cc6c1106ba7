// Stands in for the web application that opens a form for entry in Excel (part of the planning-server
// stand-in, see Program.cs): it hands a user of an environment a launcher workbook for a form of the form
// store, in the Excel stand-in's file format, and serves the form's file to the add-in.
//   GET /<environment>/launcher?user=<id>&password=<password>&form=<name>[&map=protection|visibility]
//       logs the user on and answers the launcher: a visible sheet FMSLauncher and the very hidden sheet
//       FMSLaunchInfo, whose A1, A2 and A3 hold the launch's user, form and location XML
//   GET /<environment>/forms/<id>/<file name>    the form's file, for the ticket of a logged-on user
// The launch's user has a budget opened for entry with a bottom-up workflow over the organization
// dimension (at its top member), may write to every cube at its analysis members, and with map= makes the
// form's protection or visibility map. The form's target scope (getTargetHierarchyScopedMembers of the FM
// Excel service) is the target member and the members below it, writable at the leaves.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class Launcher
    {
        public const string LauncherSheet = "FMSLauncher", LaunchInfoSheet = "FMSLaunchInfo";

        public static byte[] Answer(PlanningModel model, string baseUrl, string environment, string[] path, NameValueCollection query, string ticket)
        {
            PlanningEnvironment env = model.FindEnvironment(environment);
            if (env == null)
                throw new FaultException("soap:Client", "No environment " + environment + ".");
            if (path[1] == "forms")
            {
                if (model.TicketUser(env, ticket) == null)
                    throw new FaultException("soap:Client", "No valid ticket: log on first.");
                return FormStore.Of(env).Template(int.Parse(path[2])).Data;
            }
            string user = query["user"], issued = model.Logon(env, user, query["password"]);
            if (issued == null)
                throw new FaultException("soap:Client", "The user id or password is not valid for " + env.Name + ".");
            FormTemplate form = FormStore.Of(env).Templates.FirstOrDefault(t => string.Equals(t.Path, query["form"], StringComparison.OrdinalIgnoreCase));
            if (form == null)
                throw new FaultException("soap:Client", "No form " + query["form"] + " in " + env.Name + ".");
            string services = Program.ServicesUrl(baseUrl, env);
            XElement location = new XElement("launch",
                new XElement("files", new XElement("file",
                    new XElement("name", Path.GetFileNameWithoutExtension(form.Path) + ".xlsx"),
                    new XElement("path", "/" + Uri.EscapeDataString(env.Name) + "/forms/" + form.Id),
                    new XElement("readOnly", false),
                    new XElement("useContentService", false))),
                new XElement("authenticationInfo",
                    new XElement("soapServiceRegistryURL", services + "/services/ServiceRegistry"),
                    new XElement("restServiceRegistryURL", services + "/rest")),
                new XElement("userInformation", new XElement("userId", user), new XElement("grantingTicket", issued)));
            XElement launcher = new XElement("workbook", new XAttribute("active", LauncherSheet),
                Sheet(LauncherSheet, "xlSheetVisible", "Opening " + form.Path + " for " + user + "..."),
                Sheet(LaunchInfoSheet, "xlSheetVeryHidden", UserXml(model, form, query["map"]),
                    new XElement("form", new XElement("formsetId", form.Id), new XElement("formId", form.Id)), location));
            return new UTF8Encoding(false).GetBytes(launcher.ToString());
        }

        /// <summary>A sheet of the Excel stand-in's file with the given texts down column A.</summary>
        private static XElement Sheet(string name, string visible, params object[] texts)
        {
            return new XElement("sheet", new XAttribute("name", name), new XAttribute("visible", visible),
                texts.Select((t, i) => new XElement("cell", new XAttribute("row", i + 1), new XAttribute("column", 1),
                    new XAttribute("type", typeof(string).FullName), new XAttribute("value", t.ToString()))));
        }

        /// <summary>The organization dimension: the budget's target.</summary>
        private static Dimension Target(PlanningModel model)
        {
            return model.Dimensions.First(d => d.Type == "ORGANIZATION");
        }

        /// <summary>The launch's user, in the XML of the add-in's User (version 12).</summary>
        private static XElement UserXml(PlanningModel model, FormTemplate form, string map)
        {
            Dimension target = Target(model);
            return new XElement("User", new XAttribute("product", "FM"), new XAttribute("version", 12), new XAttribute("mode", "entry"),
                new XElement("Budget", new XAttribute("mode", "entry"), new XAttribute("workflowMethod", "bottomUp"),
                    new XAttribute("targetDimensionId", target.Id), new XAttribute("targetHierarchyId", target.Hierarchies[0].Id),
                    new XAttribute("targetMemberId", target.DefaultMember.Id), new XAttribute("formSetId", form.Id), new XAttribute("formId", form.Id)),
                map == null ? null : new XElement(map == "visibility" ? "VisibilityMap" : "ProtectionMap", new XAttribute("mode", "create")),
                new XElement("VCubes", model.Cubes.Select(c => new XElement("VCube", new XAttribute("id", c.Id), new XAttribute("locked", false),
                    new XElement("WriteableAnalysisMembers", c.Dimensions.Where(d => d.Role == 3).SelectMany(d => d.Hierarchies[0].Members)
                        .Select(m => new XElement("Member", new XAttribute("id", m.Id))))))));
        }

        /// <summary>The members of the target hierarchy in the form's scope: the target member and those below it.</summary>
        public static XElement ScopedMembers(PlanningModel model, XElement body)
        {
            Member top = model.TryMember(OdcsService.Int(body, "targetMemberId")) ?? Target(model).DefaultMember;
            Member[] scope = top.SelfAndDescendants().ToArray();
            return new XElement(FmExcelService.Svc + "getTargetHierarchyScopedMembersResponse", new XElement("response",
                scope.Select(m => new XElement("memberIDs", m.Id)), scope.Select(m => new XElement("writable", m.IsLeaf))));
        }
    }
}
