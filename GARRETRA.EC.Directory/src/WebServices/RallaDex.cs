/*
 * Looks up service URIs by name in the middle tier's service registry, reached through a SOAP
 * client at a fixed path under the given base URI. The constructor points the client there and,
 * only when an authentication manager is given, attaches a policy carrying that manager's security
 * assertion. GetURI fetches the whole service list on its first successful call, keeps it in a
 * case-sensitive dictionary, and answers every later call from that cache. A name missing from the
 * cache raises WebServicesException with ServiceNotFound.
 */
using System;
using System.Collections.Generic;

using Microsoft.Web.Services3.Design;

using GARRETRA.EC.Directory.Metadata;

namespace GARRETRA.EC.Directory.WebServices
{
    /// <summary>
    /// The middle tier's service registry: finds a service's URI by name. With an
    /// AuthenticationManager the registry is asked with the caller's issued token.
    /// </summary>
    public class RallaDex
    {
        /// <summary>
        /// Inside a class named RallaDex the bare name means this class, so global:: is needed to
        /// reach the RallaDex namespace's client type.
        /// </summary>
        private readonly global::RallaDex.ServiceRegistry m_Registry;
        /// <summary>
        /// Null until GetURI has built the whole list; once set it is never refreshed.
        /// </summary>
        private Dictionary<string, Uri> m_Services;

        /// <summary>wipUri: the middle tier's SOAP services; the registry is its services/ServiceRegistry.</summary>
        public RallaDex(Uri wipUri, AuthenticationManager authMgr)
        {
            if (wipUri == null)
            {
                throw new ArgumentNullException("wipUri");
            }
            AuthMgr = authMgr;
            m_Registry = new global::RallaDex.ServiceRegistry();
            m_Registry.Url = wipUri.ToString().TrimEnd('/') + "/services/ServiceRegistry";
            m_Registry.RequireMtom = false;
            if (authMgr != null)
            {
                Policy policy = new Policy();
                policy.Assertions.Add(authMgr.GetSecurityAssertion());
                m_Registry.SetPolicy(policy);
            }
        }

        public AuthenticationManager AuthMgr { get; private set; }

        /// <summary>The URI registered under the name (exact match); the registry is read once.</summary>
        public Uri GetURI(string name)
        {
            if (m_Services == null)
            {
                // Ordinal comparison makes lookups exact and case-sensitive: "Foo" and "foo" are
                // different names.
                Dictionary<string, Uri> services = new Dictionary<string, Uri>(StringComparer.Ordinal);
                global::RallaDex.GetServicesResponseService[] list = m_Registry.getServices();
                // A null answer leaves the cache empty, so every later name is reported as not
                // registered.
                if (list != null)
                {
                    foreach (global::RallaDex.GetServicesResponseService service in list)
                    {
                        // When a name appears twice, the first URL is kept and later ones are
                        // ignored.
                        if (!services.ContainsKey(service.Name))
                        {
                            services.Add(service.Name, new Uri(service.Url));
                        }
                    }
                }
                // Assigned only after the whole list is built, so if getServices or new Uri
                // throws, the cache stays null and the next call asks the registry again.
                m_Services = services;
            }
            Uri uri;
            if (!m_Services.TryGetValue(name, out uri))
            {
                throw new WebServicesException(WebServicesException.eErrorCode.ServiceNotFound, "Service not registered: " + name);
            }
            return uri;
        }
    }

    public class WebServicesException : Exception
    {
        public enum eErrorCode
        {
            ServiceRegistry,
            ServiceNotFound
        }

        public WebServicesException(eErrorCode errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public eErrorCode ErrorCode { get; private set; }
    }
}
