namespace Com.Garretra.Quasator.OfficeIntegration.Model {
	/// <summary>
	/// Base Class for Write back consumer Information
	/// </summary>
	public abstract class WriteBackConsumerInformation {
		/// <summary>
		/// Neither constructor sets this, so it stays null until the wbpi property is assigned.
		/// </summary>
		private WriteBackProviderInterface _wbpi;
		private string _cubeCode;
		private Crossing _writeCrossing;
		private Crossing _keyedInCrossing;

		/// <summary>
		/// WBPI.
		/// </summary>
        public WriteBackProviderInterface wbpi {
			get { return _wbpi; }
			set { _wbpi = value; }
		}
		/// <summary>
		/// Cube Code.
		/// </summary>
        public string cubeCode
        {
			get { return _cubeCode; }
			set { _cubeCode = value; }
		}
		/// <summary>
		/// WRITECROSSING.
		/// </summary>
        public Crossing writeCrossing {
			get { return _writeCrossing; }
			set { _writeCrossing = value; }
		}
		/// <summary>
		/// KEYEDIN.
		/// </summary>
        public Crossing keyedInCrossing {
			get { return _keyedInCrossing; }
			set { _keyedInCrossing = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
        public WriteBackConsumerInformation() {
			// A default-built instance has every member null until its properties are set.
			_writeCrossing = null;
			_keyedInCrossing = null;
			_cubeCode = null;
		}
		/// <summary>
		/// Constructor with parameters
		/// </summary>
        public WriteBackConsumerInformation(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode) {
			_writeCrossing = writeCrossing;
			_keyedInCrossing = keyedInCrossing;
			_cubeCode = cubeCode;
		}
	}

	/// <summary>
	/// Child Class for Write back consumer information Log
	/// </summary>
	/// <see cref="Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackConsumerInformation" ></see>

	public class WriteBackConsumerInformationLog : WriteBackConsumerInformation {
		private string _message;

		/// <summary>
		/// Message.
		/// </summary>
		public string message {
			get { return _message; }
			set { _message = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
        public WriteBackConsumerInformationLog() { }
	}

	/// <summary>
	/// Child Class for Write back consumer information  ODCSFact
	/// </summary>
	/// <see cref="Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackConsumerInformation" ></see>
    public class WriteBackConsumerInformationODCSFact : WriteBackConsumerInformation {
		private double _writeValue;
		private double _oldValue;
		private bool _parentCellImpacted;
		private bool _applyVisibilityRules;
		private string _tableId;
		private bool _dependsOnSuppWriteback;

		/// <summary>
		/// Write Value
		/// </summary>
        public double writeValue {
			get { return _writeValue; }
			set { _writeValue = value; }
		}
		/// <summary>
		/// Old Value
		/// </summary>
        public double oldValue {
			get { return _oldValue; }
			set { _oldValue = value; }
		}
		/// <summary>
		/// Parent Cell Impacted
		/// </summary>
        public bool parentCellImpacted {
			get { return _parentCellImpacted; }
			set { _parentCellImpacted = value; }
		}
		/// <summary>
		/// Apply Visibility Rules
		/// </summary>
		public bool applyVisibilityRules {
			get { return _applyVisibilityRules; }
			set { _applyVisibilityRules = value; }
		}
		/// <summary>
		/// Table Id
		/// </summary>
		public string tableId {
			get { return _tableId; }
			set { _tableId = value; }
		}
		/// <summary>
		/// Depends On Supporting Write back
		/// </summary>
		public bool dependsOnSuppWriteback {
			get { return _dependsOnSuppWriteback; }
			set { _dependsOnSuppWriteback = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
        public WriteBackConsumerInformationODCSFact(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode, string tableId, bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue) : base(writeCrossing, keyedInCrossing, cubeCode) {
			// The newValue argument becomes writeValue, and visibilityRulesEnabled becomes
			// applyVisibilityRules.
			_tableId = tableId;
			_oldValue = oldValue;
			_writeValue = newValue;
			_parentCellImpacted = parentCellImpacted;
			_applyVisibilityRules = visibilityRulesEnabled;
			_dependsOnSuppWriteback = dependsOnSuppWriteback;
		}
	}

	/// <summary>
	/// Child Class for Write back consumer information  ODCSFact for CDA
	/// </summary>
	/// <see cref="Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackConsumerInformationODCSFact" ></see>
    public class WriteBackConsumerInformationODCSFactCDA : WriteBackConsumerInformationODCSFact {
		/// <summary>
		/// Constructor
		/// </summary>
        public WriteBackConsumerInformationODCSFactCDA(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode, string tableId, bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue) : base(writeCrossing, keyedInCrossing, cubeCode, tableId, parentCellImpacted, visibilityRulesEnabled, dependsOnSuppWriteback, oldValue, newValue) { }
	}

	/// <summary>
	/// Child Class for Write back consumer information  ODCSFact Alloc
	/// </summary>
	/// <see cref="Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackConsumerInformationODCSFact" ></see>
    public class WriteBackConsumerInformationODCSFactAlloc : WriteBackConsumerInformationODCSFact {
		private double _allocPool;
		private Member _allocMember;

		/// <summary>
		/// Allocation Pool
		/// </summary>
        public double allocPool {
			get { return _allocPool; }
			set { _allocPool = value; }
		}
		/// <summary>
		/// Alloc Member
		/// </summary>
        public Member allocMember {
			get { return _allocMember; }
			set { _allocMember = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public WriteBackConsumerInformationODCSFactAlloc(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode, string tableId, bool parentCellImpacted, bool visibilityRulesEnabled, bool dependsOnSuppWriteback, double oldValue, double newValue, double allocPool, Member sourceMember) : base(writeCrossing, keyedInCrossing, cubeCode, tableId, parentCellImpacted, visibilityRulesEnabled, dependsOnSuppWriteback, oldValue, newValue) {
			// The sourceMember argument is stored as allocMember.
			_allocPool = allocPool;
			_allocMember = sourceMember;
		}
	}
}
