/*
 * Sends address, contact, bill, move and presort validation to a SatoriUSComponent when the
 * configured country is US, and returns a critical Result for any other country. Connection
 * settings sit in static fields that every constructor reloads from SatoriConfigElement, so all
 * instances share them and each new instance resets them. Each validation method builds a fresh
 * SatoriUSComponent, forwards the call, then copies that helper's counters into this instance's
 * fields for the read-only properties. Failures built here store their message in _Error before
 * wrapping it in a Result.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.Resources
{
    public  class SatoriComponent : ICASSInterface
    {
        
        /// <summary>
        /// Static, so all instances share these values; a value set through a static setter lasts
        /// only until the next constructor call reloads the configuration.
        /// </summary>
        private static string _Country = NullDefault.StringDefault;
        private static string _MoveServer = NullDefault.StringDefault;
        private static string _ListName = NullDefault.StringDefault;
        private static string _TemplateName = NullDefault.StringDefault;
        private static string _CustomerId = NullDefault.StringDefault;
        private static string _CustomerPassword = NullDefault.StringDefault;
          

        /// <summary>
        /// Written by the Get*Exception helpers and never cleared, so after a successful call Error
        /// still holds the message from an earlier failure.
        /// </summary>
        protected string _Error;
        /// <summary>
        /// These counters are copied from the SatoriUSComponent after a call and keep their old
        /// values when the country is not US.
        /// </summary>
        protected int _ContactsValidated;
        protected int _AddressesValidated;
        protected int _SeasonalsValidated;
        /// <summary>
        /// Stays false until LoadConfiguration runs, because the constructor does not set it.
        /// </summary>
        protected bool _supportsMoveUpdates;

        /// <summary>
        /// Reloads the shared static settings, so creating any instance overwrites values assigned
        /// through the static properties.
        /// </summary>
        public SatoriComponent()
        {
            GetConfigurationSettings();
        }


        #region Properties

        public static string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        public static string MoveServer
        {
            get { return _MoveServer; }
            set { _MoveServer = value; }
        }
      
        public static string ListName
        {
            get { return _ListName; }
            set { _ListName = value; }
        }

        public static string TemplateName
        {
            get { return _TemplateName; }
            set { _TemplateName = value; }
        }
        
        public static string CustomerId
        {
            get { return _CustomerId; }
            set { _CustomerId = value; }
        }
        
        public static string CustomerPassword
        {
            get { return _CustomerPassword; }
            set { _CustomerPassword = value; }
        }

        public string Error
        {
            get { return _Error; }
        }

    
        public  int ContactsValidated
        {
            get { return _ContactsValidated; }
        }

        public  int AddressesValidated
        {
            get { return _AddressesValidated; }
        }

        public  int SeasonalsValidated
        {
            get { return _SeasonalsValidated; }
        }
        
        public bool SupportsMoveUpdates
        {
            get { return _supportsMoveUpdates; }
        }
        
        #endregion
        
        #region Validation

        /// <summary>
        /// The cast to IUSAddress throws InvalidCastException if addr does not implement that
        /// interface, rather than returning a failed Result.
        /// </summary>
        public  Result ValidateAddress(IAddress addr)
        {
            Result result = Result.Success;
            // The comparison upper-cases and trims the country, so " us " matches; "USA" does not
            // and falls through to GetCountryException.
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                result = usc.ValidateUSAddress((IUSAddress)addr);
            }
            else
            {
                result = GetCountryException(_Country);
            }
            return result;
        }

        public  Result ValidateContact(IContact contact, string type)
        {
            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                // The type comparison ignores case. "Contact", "contact" and any unknown type all
                // reach ValidateUSContact, and only "seasonal" in any casing takes the seasonal
                // path.
                if (type.ToLower() == "seasonal")
                {
                    result = usc.ValidateUSContactSeasonal(contact);
                }
                else if (type.ToLower() == "contact")
                {
                    result = usc.ValidateUSContact(contact);
                }
                else
                {
                    result = usc.ValidateUSContact(contact);
                }
            }
            else
            {
                result = GetCountryException(_Country);
            }
            return result;
        }

        public  Result ValidateContactCollection(IContactCollection contactCollection, string type)
        {
            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                result = usc.ValidateUSContactCollection(contactCollection, type);
                // Unlike ValidateContact, this check is case-sensitive: "seasonal" in lower case
                // updates _ContactsValidated instead of _SeasonalsValidated.
                if (type == "Seasonal")
                {
                    _SeasonalsValidated = usc.SeasonalsValidated;
                }
                else
                {
                    _ContactsValidated = usc.ContactsValidated;
                }
            }
            else
            {
                result = GetCountryException(_Country);				
            }
            return result;
        }

        /// <summary>
        /// Same routing as the IContactCollection overload, but the contacts arrive as a DataSet
        /// and the same case-sensitive "Seasonal" check picks which counter is updated.
        /// </summary>
        public  Result ValidateContactCollection(DataSet lookupData,string type)
        {

            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                result = usc.ValidateUSContactCollection(lookupData, type);
                if (type == "Seasonal")
                {
                    _SeasonalsValidated = usc.SeasonalsValidated;
                }
                else
                {
                    _ContactsValidated = usc.ContactsValidated;
                }

            }
            else
            {
                result = GetCountryException(_Country);
			
            }
            return result;
        }

        public  Result ValidateAddressCollection(DataSet lookupData)
        {
            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                // Calls the single-argument DataSet overload of ValidateUSContactCollection; the
                // helper's ContactsValidated count is then stored as the address count.
                result = usc.ValidateUSContactCollection(lookupData);
                _AddressesValidated = usc.ContactsValidated;
            }
            else
            {
                result = GetCountryException(_Country);
            }
            return result;
        }

        public  Result ValidateBillCollection(DataSet uncertifiedBillData)
        {
            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                // The number of validated bills is read from the helper's ContactsValidated and
                // reported through ContactsValidated.
                result = usc.ValidateUSBillCollection(uncertifiedBillData);
                _ContactsValidated = usc.ContactsValidated;
            }
            else
            {
                result = GetCountryException(_Country);	
            }
            return result;
        }

        public  Result ValidateComponent(IComponent component, bool validateCarrierRoute, params string[] args)
        {
            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                result = usc.ValidateUSComponent(component, validateCarrierRoute, args);
            }
            else
            {
                result = GetCountryException(_Country);
            }
            return result;
        }

        /// <summary>
        /// Move processing updates both counters, because the helper handles regular and seasonal
        /// move data in a single call.
        /// </summary>
        public  Result ProcessMoves( DataSet moveData, DataSet moveSeasonal)
        {			
            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                result = usc.ProcessMoves(moveData, moveSeasonal);
                _SeasonalsValidated = usc.SeasonalsValidated;
                _ContactsValidated = usc.ContactsValidated;
            }
            else
            {
                result = GetCountryException(_Country);
            }
            return result;
        }

        /// <summary>
        /// presortData is passed by ref, so the helper may replace the caller's DataSet reference
        /// as well as change its contents.
        /// </summary>
        public  Result MailPresort(ref DataSet presortData)
        {
            Result result = Result.Success;
            if (_Country.ToUpper().Trim() == "US")
            {
                SatoriUSComponent usc = new SatoriUSComponent();
                result = usc.MailPresort(ref presortData);
                _ContactsValidated = usc.ContactsValidated;
            }
            else
            {
                result = GetCountryException(_Country);
            }
            return result;
        }

		/// <summary>
		/// Skips the country check and always returns Success; it is the only place that sets
		/// _supportsMoveUpdates.
		/// </summary>
		public  Result  LoadConfiguration()
		{
            SatoriUSComponent usc = new SatoriUSComponent();
            _supportsMoveUpdates  = usc.SupportsMoveUpdates;
            return Result.Success;
		}

        #endregion
        
        #region Exceptions

        /// <summary>
        /// Copies each setting from a new SatoriConfigElement into the static fields, replacing
        /// whatever values they held before.
        /// </summary>
        private void GetConfigurationSettings()
        {
            Welririx.Core.ConfigurationNew.Derived.Cass.SatoriConfigElement SatoriConfig = new Core.ConfigurationNew.Derived.Cass.SatoriConfigElement();
            _Country = SatoriConfig.Country;
            _MoveServer = SatoriConfig.MoveServer;
            _ListName = SatoriConfig.ListName;
            _TemplateName = SatoriConfig.TemplateName;
            _CustomerId = SatoriConfig.CustomerId;
            _CustomerPassword = SatoriConfig.CustomerPassword;
        }
			        
        /// <summary>
        /// For example, country "CA" yields the message "Satori provider does not support address
        /// validation for CA", stored in _Error and returned with Critical severity.
        /// </summary>
        private Result GetCountryException(string country)
        {
            _Error = "Satori provider does not support address validation for " + country;
            return new Result(0, ResultSeverity.Critical, _Error);
        }

        protected Result GetAddressException()
        {
            _Error = "Specify a valid address.";
            return new Result(0, ResultSeverity.Critical, _Error);
        }
        
        /// <summary>
        /// The caller's text comes first and the standard hint follows on a new line, e.g. "Bad
        /// ZIP" becomes "Bad ZIP\nSpecify a valid address.".
        /// </summary>
        protected Result GetAddressException(string error)
        {
            _Error = error + "\nSpecify a valid address.";
            return new Result(0, ResultSeverity.Critical, _Error);
        }
			
        /// <summary>
        /// Keeps only the exception message in the Result; the exception type and stack trace are
        /// dropped.
        /// </summary>
        protected Result GetGeneralException(Exception ex)
        {
            _Error = ex.Message;
            return new Result(0, ResultSeverity.Critical, _Error);
        }

        /// <summary>
        /// Builds its Result the same way as GetGeneralException: the exception message goes into
        /// _Error and the Result is Critical.
        /// </summary>
        protected Result GetUSException(Exception ex)
        {
            _Error = ex.Message;
            return new Result(0, ResultSeverity.Critical, _Error);
        }
        #endregion
    }
}
