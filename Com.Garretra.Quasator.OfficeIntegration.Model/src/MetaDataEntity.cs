/*
 * Wraps a metadata DTO and derives display labels from it. The DTO property loads lazily through
 * the virtual getDTO and is written through the virtual setDTO, so a subclass such as Member can
 * look up or cache DTOs in the shared dmHash table. Code, Name and Description read the private
 * _DTO field directly. The static getDisplayString builds the label for each DisplayMode, falling
 * back from description to name to code when a field is null or empty.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// An Io specific wrapper class around the ODCS MetaDataDTO object.
    /// </summary>
    public abstract class MetaDataEntity : ServerEntity
    {
        private Hashtable _dmHash;

        public enum DisplayMode { Code, Name, Description, CodeAndName, CodeAndDescription, IdAndDescription, OCTX };

        [XmlIgnore]
        public Hashtable dmHash
        {
            get { return _dmHash; }
            set { _dmHash = value; }
        }

        private long _asof;
        [XmlIgnore]
        public long asof
        {   // an as-of value of -1 indicates the current date
            get
            {
                // Reading asof on a Cube or a Query only logs a warning; the stored value is still
                // returned.
                if (this is Cube)
                {
                    Global.DebugMessage("WARNING: Cube trying to get to asof!", Global.DebugMessageLevel.Info);
                }

                if (this is Query)
                {
                    Global.DebugMessage("WARNING: Query trying to get to asof!", Global.DebugMessageLevel.Info);
                }
                return _asof;
            }
            set { _asof = value; }
        }
        
        [XmlIgnore]
        public Int32 Id { get { return getId(); } set { setId(value); } }
        /// <summary>
        /// These accessors use _DTO and not the DTO property, so they never trigger the lazy load;
        /// _DTO must already be set or access throws NullReferenceException.
        /// </summary>
        [XmlIgnore]
        public String Code { get { return _DTO.code; } set { _DTO.code = value; } }
        [XmlIgnore]
        public String Description { get { return _DTO.description; } set { _DTO.description = value; } }
        [XmlIgnore]
        public String Name { get { return _DTO.name; } set { _DTO.name = value; } }

        private BaseEntityDTO _DTO;

        [XmlIgnore()]
        public BaseEntityDTO DTO
        {
            get
            {
                // Loads only while _DTO is null; if getDTO returns null, the next read tries
                // again.
                if (_DTO == null)
                {
                    _DTO = getDTO();
                }
                return _DTO;
            }
            set
            {
                // Goes through setDTO, which Member overrides to store a derived DTO for virtual
                // members.
                setDTO(value);
            }
        }

        public MetaDataEntity() { }

        public MetaDataEntity(String name, ServerProviderInterface serverProvider) : base(serverProvider)
        {
        }

        protected virtual BaseEntityDTO getDTO()
        {
            return _DTO;
        }

        protected virtual void setDTO(BaseEntityDTO dto)
        {
            _DTO = dto;
        }

        // this is called by members
        public static String getDisplayString(BaseEntityDTO beDTO, DisplayMode displayMode, String suffix = null)
        {
            // A null DTO yields an empty string, whatever the mode.
            if (beDTO == null)
            {
                return "";
            }
            if (suffix == null)
            {
                suffix = "";
            }
            String displayString = "";
            if (displayMode == DisplayMode.Code)
            {
                displayString = beDTO.code + suffix;
            }
            else if (displayMode == DisplayMode.Name)
            {
                // A null or empty name is not given the suffix, so the fallback to the code
                // still happens.
                String newName = String.IsNullOrEmpty(beDTO.name) ? null : beDTO.name + suffix;
                if (newName == null || newName.Length <= 0 || 0 == newName.CompareTo(""))
                {
                    displayString = beDTO.code + suffix;
                }
                else
                {
                    displayString = newName;
                }
            }
            else if (displayMode == DisplayMode.Description)
            {
                // Example: description empty, name "Sales", code "S1", suffix "*" gives "Sales*";
                // with the name also empty the result is "S1*".
                String newDescription = String.IsNullOrEmpty(beDTO.description) ? null : beDTO.description + suffix;
                if (newDescription == null || newDescription.Length <= 0 || 0 == newDescription.CompareTo(""))
                {
                    String newName = String.IsNullOrEmpty(beDTO.name) ? null : beDTO.name + suffix;
                    if (newName == null || newName.Length <= 0 || 0 == newName.CompareTo(""))
                    {
                        displayString = beDTO.code + suffix;
                    }
                    else
                    {
                        displayString = newName;
                    }
                }
                else
                {
                    displayString = newDescription;
                }
            }
            else if (displayMode == DisplayMode.CodeAndName)
            {
                String newCode = beDTO.code + suffix;
                String newName = String.IsNullOrEmpty(beDTO.name) ? null : beDTO.name + suffix;
                // Example: code "A1" and name "A1" give just "A1"; name "Asia" gives "A1" followed
                // by "Asia" formatted through DisplayMode_Template.
                String nameString = getCodeAndNameSuffix(newCode, newName);
                displayString = newCode + nameString;
            }
            else if (displayMode == DisplayMode.CodeAndDescription)
            {
                String newCode = beDTO.code + suffix;
                String newDescription = String.IsNullOrEmpty(beDTO.description) ? null : beDTO.description + suffix;
                String nameString;
                // A non-empty description is formatted through the template; otherwise the name is
                // used, with the same duplicate checks as CodeAndName.
                if (newDescription == null || newDescription.Length <= 0 || 0 == newDescription.CompareTo(""))
                {
                    String newName = String.IsNullOrEmpty(beDTO.name) ? null : beDTO.name + suffix;
                    nameString = getCodeAndNameSuffix(newCode, newName);
                }
                else
                {
                    nameString = string.Format(Constants.DisplayMode_Template, newDescription);
                }
                displayString = newCode + nameString;
            }
            else
            {
                // back to CodeOnly if we got a weird combo of desired display type and member return status
                displayString = beDTO.code + suffix + displayString;
            }

            // IdAndDescription and OCTX land in the final else branch; displayString is still
            // empty there, so they show code plus suffix.
            return displayString;
        }

        // returns a name string based on the passed arguments. 
        // both code and name may be padded at this point with a suffix 
        // that was passed in as a member function input during execution
        // of getDisplayString
        private static String getCodeAndNameSuffix(String code, String name)
        {
            // Returns an empty string when the name adds nothing beyond the code, so the label is
            // not repeated.
            if (name == null || name.Length <= 0 || 0 == name.CompareTo(""))
            {
                return "";
            }
            if (0 == name.CompareTo(code))
            {
                return "";
            }
            // Covers a virtual child: its DTO code is the parent code plus VirtualChild_Suffix
            // while its name stays the parent's, so code "N1" + suffix and name "N1" show only the
            // code.
            if (code.EndsWith(Constants.VirtualChild_Suffix) && 0 == name.CompareTo(code.Substring(0, code.Length - Constants.VirtualChild_Suffix.Length)))
            {
                return "";
            }

            return string.Format(Constants.DisplayMode_Template, name);
        }

        /// <summary>
        /// Reads the DTO property, so it may trigger the lazy load before formatting.
        /// </summary>
        public String getDisplayString(DisplayMode displayMode, String suffix)
        {
            return MetaDataEntity.getDisplayString(DTO, displayMode, suffix);
        }

        #region Data Access
        /// <summary>
        /// The base reads the ID from _DTO directly; Member overrides this to use its own member-id
        /// object.
        /// </summary>
        protected virtual Int32 getId()
        {
            return _DTO.ID;
        }

        protected virtual void setId(Int32 id)
        {
            _DTO.ID = id;
        }
        #endregion
    }
}
