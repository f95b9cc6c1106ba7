/*
 * Carries write-back settings for a form and hands them to the WriteBackContext base type through
 * overridden getters, each of which returns the matching property. The integer ids and the entity
 * token start at -1 until they are set. The excluded members are kept as one string built from an
 * int array.
 */
using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;


namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class BookWriteBackContext : Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackContext
    {
        private int _formId = -1;
        public int formId
        {
            get { return _formId; }
            set { _formId = value; }
        }

        private int _targetDimId = -1;
        public int targetDimId
        {
            get { return _targetDimId; }
            set { _targetDimId = value; }
        }

        private int _targetMemId = -1;
        public int targetMemId
        {
            get { return _targetMemId; }
            set { _targetMemId = value; }
        }

        private int _targetCurrencyId = -1;
        public int targetCurrencyId
        {
            get { return _targetCurrencyId; }
            set { _targetCurrencyId = value; }
        }

        private string _excludedMembers;
        public string excludedMembers
        {
            get { return _excludedMembers; }
            set { _excludedMembers = value; }
        }
        private int _entityToken = (-1);
        public int entityToken
        {
            get { return _entityToken; }
            set { _entityToken = value; }
        }

        private string _appTypeStr;
        public string appTypeStr
        {
            get { return _appTypeStr; }
            set { _appTypeStr = value; }
        }

        /// <summary>
        /// Keeps the -1 defaults and leaves excludedMembers and appTypeStr null.
        /// </summary>
        public BookWriteBackContext()
        {
        }

        /// <summary>
        /// The excluded member ids are compressed into a single string by
        /// CommonUtils.compressIntArrayToString at construction. getExcludedMembers returns that
        /// string; the int array itself is not stored.
        /// </summary>
        public BookWriteBackContext(int entityToken, string appTypeStr, int formId, int targDimId, int targMemId, int targCurrencyId, int[] excludedMembers)
        {
            _entityToken = entityToken;
            _appTypeStr = appTypeStr;
            _formId = formId;
            _targetDimId = targDimId;
            _targetMemId = targMemId;
            _targetCurrencyId = targCurrencyId;
            _excludedMembers = CommonUtils.compressIntArrayToString(excludedMembers, 0, true);
        }

        public override int getFormId()
        {
            return this.formId;
        }

        public override int getTargetDimensionId()
        {
            return this.targetDimId;
        }

        public override int getTargetMemberId()
        {
            return this.targetMemId;
        }

        public override int getTargetCurrencyId()
        {
            return this.targetCurrencyId;
        }

        /// <summary>
        /// Returns the compressed string exactly as it was built or assigned through the property.
        /// </summary>
        public override String getExcludedMembers()
        {
            return this.excludedMembers;
        }

        public override int getEntityTokenId()
        {
            return this.entityToken;
        }
        public override String getAppTypeStr()
        {
            return appTypeStr;
        }

    }
}
