// Stands in for the planning server's form store (part of the planning-server stand-in, see Program.cs):
// form templates saved from the add-in (the workbook with its Book), the midtier locks on templates (form
// sets) and forms, and information maps created over a cube into the content store. Kept for the run, per
// environment. FMExcelService operations, document/literal, bare (see FmExcelService.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal class FormTemplate
    {
        public int Id;
        public string Path;
        public string Description;
        public byte[] Data;
    }

    internal class FormStore
    {
        private const int FormLocked = 1, FormSetLocked = 2;
        private static readonly Dictionary<PlanningEnvironment, FormStore> s_Stores = new Dictionary<PlanningEnvironment, FormStore>();

        public readonly List<FormTemplate> Templates = new List<FormTemplate>();
        /// <summary>Midtier locks by "set:id" or "form:id": the user holding it and its token.</summary>
        private readonly Dictionary<string, Tuple<string, int>> m_Locks = new Dictionary<string, Tuple<string, int>>();
        private int m_LastToken;

        public static FormStore Of(PlanningEnvironment environment)
        {
            FormStore store;
            if (!s_Stores.TryGetValue(environment, out store))
                s_Stores[environment] = store = new FormStore();
            return store;
        }

        /// <summary>The answer to an FMExcelService form or map operation, or null for another operation.</summary>
        public static XElement Answer(SoapCall c, string op)
        {
            User user = c.RequireUser();
            FormStore store = Of(c.Environment);
            XElement b = c.Body;
            XNamespace svc = FmExcelService.Svc;
            switch (op)
            {
                case "isFormSetLockedRequest":
                    return Reply(op, new XElement("lockBitFlag", store.LockedByOther("set:" + OdcsService.Int(b, "formSetId"), user) ? FormSetLocked : 0));
                case "isFormLockedRequest":
                    return Reply(op, new XElement("lockBitFlag", store.LockedByOther("form:" + OdcsService.Int(b, "formId"), user) ? FormLocked : 0));
                case "acquireFormSetMidtierLockRequest":
                    return Reply(op, new XElement("response", store.Lock("set:" + OdcsService.Int(b, "formTemplateId"), user)));
                case "acquireFormMidtierLockRequest":
                    return Reply(op, new XElement("response", store.Lock("form:" + OdcsService.Int(b, "formId"), user)));
                case "releaseFormSetMidtierLockRequest":
                    store.Release("set:" + OdcsService.Int(b, "formTemplateId"), OdcsService.Int(b, "token"));
                    return Reply(op);
                case "releaseFormMidtierLockRequest":
                    store.Release("form:" + OdcsService.Int(b, "formId"), OdcsService.Int(b, "token"));
                    return Reply(op);
                case "getFormTemplateByIdRequest":
                    {
                        FormTemplate t = store.Template(OdcsService.Int(b, "formTemplateId"));
                        Tuple<string, int> held;
                        store.m_Locks.TryGetValue("set:" + t.Id, out held);
                        return Reply(op, new XElement("formTemplateDTO",
                            new XElement("description", t.Description), new XElement("name", t.Path), new XElement("path", t.Path),
                            held == null ? null : new XElement("midtierLockUser", held.Item1)));
                    }
                case "updateFormTemplateRequest":
                    return Reply(op, new XElement("formTemplateId", store.Save(b, user)));
                case "createIMAPRequest":
                    return Reply(op, new XElement("path", CreateMap(c, b)));
                default:
                    return null;
            }
        }

        private static XElement Reply(string op, params object[] content)
        {
            return new XElement(FmExcelService.Svc + op.Replace("Request", "Response"), content);
        }

        internal FormTemplate Template(int id)
        {
            FormTemplate t = Templates.FirstOrDefault(x => x.Id == id);
            if (t == null)
                throw new FaultException("soap:Client", "No form template " + id + ".");
            return t;
        }

        private bool LockedByOther(string key, User user)
        {
            Tuple<string, int> held;
            return m_Locks.TryGetValue(key, out held) && held.Item1 != user.Id;
        }

        private int Lock(string key, User user)
        {
            if (LockedByOther(key, user))
                throw new FaultException("soap:Client", key + " is locked by " + m_Locks[key].Item1 + ".");
            m_Locks[key] = Tuple.Create(user.Id, ++m_LastToken);
            return m_LastToken;
        }

        private bool HeldBy(string key, User user, int token)
        {
            Tuple<string, int> held;
            return m_Locks.TryGetValue(key, out held) && held.Item1 == user.Id && held.Item2 == token;
        }

        private void Release(string key, int token)
        {
            Tuple<string, int> held;
            if (m_Locks.TryGetValue(key, out held) && held.Item2 == token)
                m_Locks.Remove(key);
        }

        /// <summary>
        /// Saves a template: an existing one only under the caller's lock token (its form set's, or for
        /// the design of its form, the form's); id -1 saves a new one, or replaces the template of the same path.
        /// </summary>
        private int Save(XElement b, User user)
        {
            int id = OdcsService.Int(b, "formTemplateId", -1);
            XElement dto = Soap.Children(b, "formTemplate").FirstOrDefault();
            string path = dto == null ? null : Soap.Text(dto, "path");
            FormTemplate t = id >= 0 ? Template(id) : Templates.FirstOrDefault(x => string.Equals(x.Path, path, StringComparison.OrdinalIgnoreCase));
            if (t != null)
            {
                if (!HeldBy("set:" + t.Id, user, OdcsService.Int(b, "token", -1)) && !HeldBy("form:" + t.Id, user, OdcsService.Int(b, "token", -1)))
                {
                    if (id >= 0 || LockedByOther("set:" + t.Id, user))
                        throw new FaultException("soap:Client", "Form template " + t.Id + " is not locked by " + user.Id + ".");
                }
            }
            else
            {
                if (string.IsNullOrEmpty(path))
                    throw new FaultException("soap:Client", "A new form template needs a path.");
                t = new FormTemplate { Id = Templates.Count == 0 ? 1 : Templates.Max(x => x.Id) + 1 };
                Templates.Add(t);
            }
            if (!string.IsNullOrEmpty(path))
                t.Path = path;
            t.Description = dto == null ? null : Soap.Text(dto, "description");
            t.Data = Convert.FromBase64String(Soap.Text(b, "data") ?? "");
            return t.Id;
        }

        /// <summary>
        /// An information map over a cube: the cube's dimensions the map shows, each with its hierarchies,
        /// kept as a document of type InformationMap in a content folder.
        /// </summary>
        private static string CreateMap(SoapCall c, XElement b)
        {
            Cube cube = c.Model.FindCube(OdcsService.Int(b, "vcubeId"));
            string name = Soap.Text(b, "name");
            if (string.IsNullOrEmpty(name))
                throw new FaultException("soap:Client", "An information map needs a name.");
            List<Dimension> shown = new List<Dimension>();
            foreach (XElement code in Soap.Children(b, "dimensionTypeCodes"))
            {
                Dimension d = cube.Dimensions.FirstOrDefault(x => string.Equals(x.Code, code.Value, StringComparison.OrdinalIgnoreCase));
                if (d == null)
                    throw new FaultException("soap:Client", "Cube " + cube.Code + " has no dimension " + code.Value + ".");
                if (!shown.Contains(d))
                    shown.Add(d);
            }
            if (shown.Count == 0)
                throw new FaultException("soap:Client", "An information map needs at least one dimension.");
            ContentItem folder = ContentStore.Folder(c.Environment.Content, Soap.Text(b, "parentFolderID"));
            XElement map = new XElement("informationMap", new XAttribute("name", name), new XAttribute("cube", cube.Code),
                shown.Select(d => new XElement("dimension", new XAttribute("code", d.Code), new XAttribute("name", d.Name),
                    d.Hierarchies.Select(h => new XElement("hierarchy", new XAttribute("code", h.Code), new XAttribute("members", h.Members.Count()))))));
            ContentItem document = folder.Child(name, i => i.Type == "InformationMap") ?? folder.Add(name, "InformationMap", null);
            document.Description = Soap.Text(b, "description") ?? string.Empty;
            document.Data = System.Text.Encoding.UTF8.GetBytes(map.ToString());
            return document.Path;
        }
    }
}
