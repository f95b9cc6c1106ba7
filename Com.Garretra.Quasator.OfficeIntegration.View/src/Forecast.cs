/*
 * Holds the forecast settings attached to one named table, with an id and separate slots for a
 * form-template forecast and a user-form forecast.
 */
using System;
using System.Diagnostics.Contracts;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class Forecast
    {
        private string _forecastTableName;
        private int _forecastId;
        private BookForecast _formTemplateForecast;
        private BookForecast _userFormForecast;
        private System.Resources.ResourceManager _rmT;
        public string forecastTableName 
        {
            get { return _forecastTableName; }
            set {_forecastTableName = value;}
        }
        public int forecastId
        {
            get { return _forecastId; }
            set { _forecastId = value; }
        }
        public BookForecast formTemplateForecast
        {
            get { return _formTemplateForecast; }
            set { _formTemplateForecast = value; }
        }
        public BookForecast userFormForecast
        {
            get { return _userFormForecast; }
            set { _userFormForecast = value; }
        }
        /// <summary>
        /// Loads the translation resources from this class's assembly. Both forecast slots stay
        /// null.
        /// </summary>
        public Forecast()
        {
            _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", this.GetType().Assembly);
        }
        /// <summary>
        /// The flag decides the slot: when bUserFormTemplate is true, bookForecast goes to the
        /// user-form slot, otherwise to the template slot, and the other slot stays null. No
        /// resource manager is created here.
        /// </summary>
        public  Forecast(string tableName, int fId, BookForecast bookForecast, Boolean bUserFormTemplate)
        {
            _forecastTableName = tableName;
            if (bUserFormTemplate)
            {
                _userFormForecast = bookForecast;
            }
            else
            {
                formTemplateForecast = bookForecast;
            }
            _forecastId = fId;
        }
    }
}
