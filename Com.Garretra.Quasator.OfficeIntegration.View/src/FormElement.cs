/*
 * Base class for form elements whose id and name come from XML attributes and which refresh
 * through elementRefresh. That method refuses to re-enter while a refresh is running and lets
 * checkPerformRefresh veto the refresh. It freezes screen updating when a screenInterface is set,
 * then runs preRefresh, onRefresh and the optional rei callbacks, and ends with postRefresh and a
 * thaw. An exception from those steps is traced rather than rethrown and reaches postRefresh as
 * false.
 */
using System;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;


namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public abstract class FormElement
    {
        /*================================= public methods ==================================*/
        #region ATTRIBUTE ACCESSORS
        [XmlAttribute(AttributeName = "id")]
        public String id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute(AttributeName = "name")]
        public String name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// An optional callback object that is not serialized, so it is null after deserialization
        /// until code sets it. Each refresh step skips it while it is null.
        /// </summary>
        [XmlIgnore]
        public RefreshEventInterface rei
        {
            get { return _rei; }
            set { _rei = value; }
        }

        /// <summary>
        /// Runtime state only, so it is not written to XML.
        /// </summary>
        [XmlIgnore]
        public Boolean isRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; }
        }
        #endregion

        #region CONSTRUCTOR

        public FormElement()
        {
        }
        #endregion

        /*=================================== Access Methods =================================*/
        public virtual Boolean checkPerformRefresh()
        {
            // Returning false makes elementRefresh return before freezing the screen or calling
            // any hook.
            return true;
        }

        public virtual void onRefresh()
        {
        }

        /// <summary>
        /// Use this to call a method to occur once, one time, before all the elements are refreshed.
        /// </summary>
        /// <returns></returns>
        public virtual Boolean preRefresh()
        {
            // call to the instance of the rei interface, if we have one.
            if (rei != null)
            {
                // Because this call sits inside the base preRefresh, overrides that skip the base
                // version also skip rei.preRefresh.
                rei.preRefresh();
            }
            return true;
        }

        [XmlIgnore]
        public ScreenInterface screenInterface
        {
            get { return _screenInterface; }
            set { _screenInterface = value; }
        }

        public void elementRefresh()
        {
            // A nested call made while onRefresh or an rei callback is running logs a warning and
            // returns without doing anything.
            if (_isRefreshing)
            {
                Global.DebugMessage("Call to refresh the FormElement when it is already refreshing!", Global.DebugMessageLevel.Warn);
                return;
            }

            if (!checkPerformRefresh())
            {
                return;
            }

            Boolean refreshSuccessful = false;

            // The token from freezeScreenUpdating is kept so that the same object is passed to
            // thaw. It stays null when there is no screenInterface or when freezing throws.
            Object screenFreeze = null;
            try
            {
                if (screenInterface != null)
                {
                    screenFreeze = screenInterface.freezeScreenUpdating();
                }
                preRefresh();
                // Set only after preRefresh returns, so the re-entry guard covers onRefresh and
                // rei.onRefresh but not preRefresh.
                _isRefreshing = true;

                onRefresh();
                if (rei != null)
                {
                    rei.onRefresh();
                }
                // Reached only when no step above threw, and postRefresh receives this value.
                refreshSuccessful = true;
            }
            catch (Exception exc)
            {
                // The exception is logged with the element's name and is not rethrown.
                Global.TraceException(exc, "Failure while trying to refresh " + name + ".", Global.DebugMessageLevel.Error);
            }
            finally
            {
                // Cleared before postRefresh runs, so a refresh started from postRefresh is not
                // blocked by the guard.
                _isRefreshing = false;
                postRefresh(refreshSuccessful);

                if (screenInterface != null)
                {
                    screenInterface.thaw(screenFreeze);
                }
            }
        }

        /// <summary>
        /// Overrides that should keep rei notified must call this base version.
        /// </summary>
        public virtual void postRefresh(Boolean refreshSuccessful)
        {
            if (rei != null)
            {
                rei.postRefresh();
            }
        }
        /*================================= private attributes ==================================*/
        #region ATTRIBUTES
        private String _id;
        private String _name;
        [XmlIgnore]
        private RefreshEventInterface _rei;
        /// <summary>
        /// Protected so that subclasses can test it inside their own hooks.
        /// </summary>
        [XmlIgnore]
        protected Boolean _isRefreshing;
        [XmlIgnore]
        private ScreenInterface _screenInterface;
        #endregion
    }
}
