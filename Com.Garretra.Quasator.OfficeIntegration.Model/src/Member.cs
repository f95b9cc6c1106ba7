using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class Member : MetaDataEntity
    {
        private DimensionDTO _dimensionDTO;

        [XmlIgnore]
        public DimensionDTO dimensionDTO
        {
            get { return _dimensionDTO; }
            set { _dimensionDTO = value; }
        }

        #region Virtual Children
        private String _vcString;

        /// <summary>
        /// Returns whether or not this member is a Virtual Child.
        /// </summary>
        /// <returns>True if this member is a VC; false otherwise.</returns>
        public bool isVirtual()
        {
            return isVirtual(this.Id);
        }

        /// <summary>
        /// Returns whether or not the specified member is a Virtual Child.
        /// </summary>
        /// <returns>True if the specified member is a VC; false otherwise.</returns>
        public static bool isVirtual(int m)
        {
            // A negative id marks a virtual child; 0 and positive ids are ordinary members.
            return (m < 0);
        }

        /// <summary>
        /// Returns the unsigned version of this member's Id.
        /// </summary>
        /// <returns>-1 * this.Id if the member is virtual; this.Id otherwise.</returns>
        public int getVCParentID()
        {
            // For example, the virtual child -42 has the parent id 42.
            return Math.Abs(this.Id);
        }

        /// <summary>
        /// Returns the unsigned version of the specified member's Id.
        /// </summary>
        /// <returns>-1 * m member id if the member is virtual; m otherwise.</returns>
        public static int getVCParentID(int m)
        {
            return Math.Abs(m);
        }

        /// <summary>
        /// Returns the Id of the virtual child member associated with the specified member id. 
        /// The returned id has the virtual flag set. The specified member may or may not be 
        /// a virtual member.
        /// </summary>
        /// <param name="m">Member to ascertain virtual child member id for.</param>
        /// <returns>The member id for the virtual child of the specified member. If m is 
        /// already a virtual child member, m is returned.</returns>
        public static int getVCMemberID(int m)
        {
            if (isVirtual(m))
            {
                return m;
            }
            // For example, 42 becomes -42. An input of 0 gives 0, which isVirtual reports as not
            // virtual.
            return -1 * m;
        }

        [XmlIgnore()]
        private Int32 _memberID
        {
            get { return _memberIDObject.getID(); }
            // Setting the id always resets the member to a server type with no owning query,
            // dropping any client or property state.
            set { _memberIDObject = new MemberID(MemberType.Server, value, ""); }
        }

        [XmlIgnore]
        public String vcString
        {
            get
            {
                // A null or empty label is reloaded from resources on each read.
                if (_vcString == null || _vcString.CompareTo("") == 0 || _vcString.Length <= 0)
                {
                    ResourceManager rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
                    _vcString = rmT.GetString("FMSVirtualChildString");
                }
                return _vcString;
            }
            set
            {
                _vcString = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns the member id for this member.
        /// Member Ids can be positive or negative. If Id is negative, the member is a 
        /// Virtual Child of the corresponding positive valued member. Use Members.isVirtual
        /// to determine whether a given Id is associated with a virtual member.
        /// </summary>
        /// <returns>The Id for this member.</returns>
        protected override int getId()
        {
            return this._memberID;
        }

        protected override void setId(int id)
        {
            this._memberID = id;
        }

        #region Member ID features
        private enum MemberType { Server, ClientCalculatedMember, MemberPropertyValue, MemberReplacedWithClientCalculatedMember };

        private class MemberID
        {
            private MemberType _type;
            private int _id;
            private String _owningQueryName;

            public MemberID(MemberID memberID)
            {
                _type = memberID.getType();
                _id = memberID.getID();
            }

            public MemberID(MemberType type, int id, String owningQueryName)
            {
                this._type = type;
                this._id = id;
                this._owningQueryName = owningQueryName;
            }

            public Object getKey()
            {
                switch (_type)
                {
                    case MemberType.Server:
                        return _id;
                    case MemberType.ClientCalculatedMember:
                        return Enum.GetName(typeof(MemberType), _type) + ":" + _id + ":" +
                            _owningQueryName;
                    case MemberType.MemberPropertyValue:
                        return Enum.GetName(typeof(MemberType), _type) + ":" + _id + ":" +
                            _owningQueryName;
                    case MemberType.MemberReplacedWithClientCalculatedMember:
                        return Enum.GetName(typeof(MemberType), _type) + ":" + _id + ":" +
                            _owningQueryName;
                }
                return -1;
            }

            public int getID()
            {
                return _id;
            }

            public MemberType getType()
            {
                return _type;
            }
        }

        private MemberID _memberIDObject;

        public bool isServer()
        {
            return (_memberIDObject.getType() == MemberType.Server);
        }

        public void makeMemberPropertyValue(String owningQueryName)
        {
            // The current id is kept; only the type and owning query change, which also changes
            // the cache key from getKey().
            this._memberIDObject = new MemberID(MemberType.MemberPropertyValue,
                this.Id, owningQueryName);
        }

        public bool isMemberPropertyValue()
        {
            return (_memberIDObject.getType() == MemberType.MemberPropertyValue);
        }

        public bool isClientCalculatedMember()
        {
            // Replaced members also count as client calculated members.
            return ((_memberIDObject.getType() == MemberType.ClientCalculatedMember) ||
                (_memberIDObject.getType() == MemberType.MemberReplacedWithClientCalculatedMember));
        }

        public bool isMemberReplacedWithClientCalculatedMember()
        {
            return (_memberIDObject.getType() == MemberType.MemberReplacedWithClientCalculatedMember);
        }

        public void makeClientCalculatedMember(string owningQueryName, bool replace = false)
        {
            if (replace)
            {
                //see web services layer for reasoning
                this._memberIDObject = new MemberID(MemberType.MemberReplacedWithClientCalculatedMember, this.Id,
                    owningQueryName);
                return;
            }

            //do this FIRST, relatively speaking, to avoid the possibility of the not.replace member ID
            //being hashed and then the .replace member ID attempting to access, say to overwrite a
            //hash key/value pair
            this._memberIDObject = new MemberID(MemberType.ClientCalculatedMember, this.Id,
                owningQueryName);
        }

        #endregion

        [XmlIgnore()]
        public bool hasCode
        {
            get
            {
                if (this.DTO != null && this.DTO is MemberDTO)
                {
                    return ((MemberDTO)this.DTO).hasCode;
                }
                // When the DTO is not a MemberDTO, any DTO at all counts as having a code.
                return (this.DTO == null ? false : true);
            }
        }

        public Member() { }

        public Member(String name, ServerProviderInterface serverProvider) : base(name, serverProvider) { }

        /// <summary>
        /// Hydrates this member from the specified argument.
        /// </summary>
        /// <param name="m">The member to recieve the hydration attributes from.</param>
        public Member(Member m) : base("", m.serverProvider)
        {
            Id = m.Id;
            asof = m.asof;
            dimensionDTO = m.dimensionDTO;
            dmHash = m.dmHash;
            if (m.isVirtual())
            {
                base.setDTO(m.DTO);
            }
            else
            {
                DTO = m.DTO;
            }

            // This copy constructor keeps the type and id but leaves the owning query name null.
            _memberIDObject = new MemberID(m._memberIDObject);
        }

        public override bool Equals(Object obj)
        {
            if (obj == this) return true;
            if (obj == null) return false;
            if (!(obj is Member)) return false;
            Member that = (Member)obj;

            // Equality and the hash use only the numeric id, so a client member and a server
            // member with the same id are equal.
            if (_memberID == that._memberID)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return _memberID;
        }

        protected override BaseEntityDTO getDTO()
        {
            BaseEntityDTO dto = base.getDTO();
            if (dto != null)
            {
                return dto;
            }

            MemberDTO memberDTO;
            if (this.dmHash != null)
            {
                Object key = getKey();
                // The key includes the dimension id, plus asof for server members, so the same id
                // in another dimension or at another asof uses a different cache entry.
                if (dmHash.ContainsKey(key))
                {
                    dto = (BaseEntityDTO)dmHash[key];
                }
            }
            if (null == dto)
            {
                serverProvider.getMetaData();
                MessageBox.Show("GETTING INDIVIDUAL MEMBER INFO -- VERY INEFFICIENT");
                memberDTO = null;
                if (null == memberDTO)
                {
                    return null;
                }
                Global.DebugMessage("Got member " + memberDTO.name + " for dimension " + dimensionDTO.name,
                        Global.DebugMessageLevel.Info);
                this.DTO = memberDTO;
                return this.DTO;
            }
            return dto;
        }

        protected override void setDTO(BaseEntityDTO dto)
        {
            MemberDTO memberDTO = (MemberDTO)dto;
            // A virtual member stores a derived DTO: code plus the suffix, the same name and
            // description, and the negated id.
            if (this.isVirtual())
            {
                //If VC is null then the DTO isn't in cache, so build it and put into cache
                // The DTO we are putting in the cache is the non-virtual member with settings
                // relevant to virtual member
                MemberDTO tmpDTO = new MemberDTO();
                if (memberDTO.hasCode)
                {
                    tmpDTO.code = memberDTO.code + Constants.VirtualChild_Suffix;
                }
                if (memberDTO.hasDescription)
                {
                    tmpDTO.description = memberDTO.description;
                }
                if (memberDTO.hasName)
                {
                    tmpDTO.name = memberDTO.name;
                }
                tmpDTO.ID = -1 * memberDTO.ID;
                Object key = getKey();
                // The first DTO cached under a key is kept; later DTOs change only this instance.
                if (dmHash != null && !dmHash.Contains(key))
                {
                    dmHash.Add(key, tmpDTO);
                }
                base.setDTO(tmpDTO);
            }
            else
            {
                Object key = getKey();
                if (dmHash != null && !dmHash.Contains(key))
                {
                    dmHash.Add(key, memberDTO);
                }
                base.setDTO(memberDTO);
            }
        }

        private Object getKey()
        {
            if (this.isServer())
            {
                // Server key: dimension id, member id and asof, each separated by the separator
                // constant.
                return dimensionDTO.ID + Constants.Key_Separator + this.Id + Constants.Key_Separator + this.asof;
            }
            // Non-server key: dimension id and the typed key, which includes the type name and
            // owning query.
            return dimensionDTO.ID + Constants.Key_Separator + this._memberIDObject.getKey();
        }

        public String getDisplayString(DisplayMode displayMode, bool suppressVirtualChild)
        {
            String VC = "";

            // The virtual label is added only for Description or Name mode, and only when that
            // text is non-empty.
            if (!suppressVirtualChild)
            {
                if (displayMode == DisplayMode.Description &&
                    this.Description != null &&
                    this.Description.Length > 0 &&
                    this.Description.CompareTo("") != 0)
                {
                    if (this.isVirtual())
                    {
                        VC = vcString;
                    }
                }
                if (displayMode == DisplayMode.Name &&
                    this.Name != null &&
                    this.Name.Length > 0 &&
                    this.Name.CompareTo("") != 0)
                {
                    if (this.isVirtual())
                    {
                        VC = vcString;
                    }
                }
            }

            // Advanced labeling shows the id, then the templated description if there is one, then
            // the virtual label.
            if (Global.AdvancedMemberLabelingMode && displayMode == DisplayMode.IdAndDescription)
            {
                String VCString;
                if (this.Description != null &&
                    this.Description.Length > 0 &&
                    this.Description.CompareTo("") != 0)
                {
                    VCString = String.Format(Constants.DisplayMode_Template, this.Description);
                }
                else
                {
                    VCString = "";
                }
                return Id.ToString() + VCString + VC;
            }

            return getDisplayString(displayMode, VC);
        }
    }
}
