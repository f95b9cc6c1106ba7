/*
 * Adds a count of periods to a hierarchy's allocation member, as an alternative to naming a single
 * member. The constructor seeds the count from the table's automatic allocation. The panel reads
 * it to pick its radio button, and updateTableMembersSpecified writes it back to the table.
 */
using System;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs {
	public class AllocHierarchyTimeMember : AllocHierarchyMember {
		private bool _timePeriodSpecified;
		private int _numTimePeriods;

		public bool timePeriodSpecified {
			get { return _timePeriodSpecified; }
			set { _timePeriodSpecified = value; }
		}

		public int numTimePeriods {
			get { return _numTimePeriods; }
			set { _numTimePeriods = value; }
		}

		public override bool reset(Cube cube) {
			if (!base.reset(cube)) return false;

			// Once the user has set a period count, reset returns false even though the base reset
			// succeeded, and the count is kept.
			if (timePeriodSpecified) return false;
			_numTimePeriods = 0;
			_timePeriodSpecified = false;

			return true;
		}

		public AllocHierarchyTimeMember(Table table, Hierarchy hierarchy, Member member, bool isTargetHierarchy)
			: base(table, hierarchy, member, isTargetHierarchy) {

			_timePeriodSpecified = false;
			_numTimePeriods = 0;
			// int.MaxValue in the table means no period count. Any other value, for example 3,
			// turns period mode on with a count of 3.
			if (table.automaticAllocation.numTimePeriods != int.MaxValue) {
				_timePeriodSpecified = true;
				_numTimePeriods = table.automaticAllocation.numTimePeriods;
			}
		}

		public override void checkMemberSpecifiedForPanel(AllocMemberPanel amp) {
			if (timePeriodSpecified) {
				amp.resolveTimeMemberSpecified(numTimePeriods);
				return;
			}
			amp.resolveMemberSpecified();
		}

		public override string getMemberString(Cube cube) {
			if (timePeriodSpecified) {
				return String.Format(_rmT.GetString("PeriodsInPast"), numTimePeriods);
			}
			return base.getMemberString(cube);
		}

		public override void updateTableMembersSpecified(Table table) {
			if (timePeriodSpecified) {
				// Only the period count goes to the table in this mode. The base member is not
				// written.
				table.automaticAllocation.numTimePeriods = numTimePeriods;
				return;
			}
			base.updateTableMembersSpecified(table);
		}

	}
}
