/*
 * Carries an eErrorCode and an optional eDetailCode alongside the usual message and inner
 * exception. Constructors without a detail code leave DetailCode at the enum's default value.
 * Constructors given only an exception reuse its Message as their own.
 */
using System;

namespace GARRETRA.EC.Directory.Model
{
    public class SDSException : Exception
    {
        #region Private Fields
        eErrorCode m_ErrorCode;
        eDetailCode m_DetailCode;
        #endregion

        #region Constructors

        public SDSException(eErrorCode errorCode, string message)
            : base(message)
        {
            m_ErrorCode = errorCode;
        }

        public SDSException(eErrorCode errorCode, eDetailCode detailCode, string message)
            : base(message)
        {
            m_ErrorCode = errorCode;
            m_DetailCode = detailCode;
        }

        public SDSException(eErrorCode errorCode, string message, Exception exception)
            : base (message, exception)
        {
            m_ErrorCode = errorCode;
        }

        public SDSException(eErrorCode errorCode, eDetailCode detailCode, string message, Exception exception)
            : base(message, exception)
        {
            m_ErrorCode = errorCode;
            m_DetailCode = detailCode;
        }

        /// <summary>
        /// exception must not be null, since its Message is read for the base constructor call.
        /// </summary>
        public SDSException(eErrorCode errorCode, Exception exception)
            : base(exception.Message, exception)
        {
            m_ErrorCode = errorCode;
        }

        public SDSException(eErrorCode errorCode, eDetailCode detailCode, Exception exception)
            : base(exception.Message, exception)
        {
            m_ErrorCode = errorCode;
            m_DetailCode = detailCode;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set only by a constructor; neither code has a setter.
        /// </summary>
        public eErrorCode ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
        }

        public eDetailCode DetailCode
        {
            get
            {
                return m_DetailCode;
            }
        }
        #endregion
    }

}
