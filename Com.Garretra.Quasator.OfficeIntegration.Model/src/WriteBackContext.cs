/*
 * Declares the values a write-back context must supply, such as form, target and entity token.
 * Subclasses compute every value, and this class holds no state.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
	public abstract class WriteBackContext : WriteBackContextInterface {
		public WriteBackContext() { }

		public abstract int getFormId();

		public abstract int getTargetDimensionId();

		public abstract int getTargetMemberId();

		public abstract int getTargetCurrencyId();

		public abstract string getExcludedMembers();

		public abstract int getEntityTokenId();

		public abstract string getAppTypeStr();
	}
}
