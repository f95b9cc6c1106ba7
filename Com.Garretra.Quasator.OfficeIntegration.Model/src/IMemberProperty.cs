using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public interface IMemberProperty {
        /// <summary>
        /// Project Properties are associated with Raw Hierarchy on server.
        /// </summary>
        Hierarchy serverHierarchy { get; }
        /// <summary>
        /// Read-only property description.
        /// </summary>
        PropertyDetails propertyDetails { get; }
        String memberPropertyName { get; }
        /// <summary>
        /// Maps a server member to the member holding its property value.
        /// </summary>
        Member getMemberPropertyValue( Member serverMember );
    }
}
