namespace Welririx.Resources
{
	using System;
	using System.Collections;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Framework;
	using Welririx.Error;
	using Welririx.Property;
	using Satori.MailRoomToolKit.US;
	using Satori.MailRoomToolKit.US.Interfaces;

	/// <summary>
	/// Adds the US calls on top of SatoriComponent; _Error, the two validation counters, the
	/// Get*Exception helpers and static settings such as MoveServer, ListName and TemplateName are
	/// not declared here and come from that base class.
	/// </summary>
	internal class SatoriUSComponent : SatoriComponent
	{
		#region Constructors

		public SatoriUSComponent () { _supportsMoveUpdates = true; }

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Checks one address held as separate parts. Number, name and suffix are joined into a
		/// single line for the ZIPAssembly, and the corrected line is split back into those parts.
		/// On a code of 491 or more it returns Success with addr rewritten. Otherwise it returns
		/// GetAddressException() and leaves the address fields as they were. Any exception,
		/// including one raised while rebuilding the parts, becomes a general exception result.
		/// </summary>
		public Result ValidateUSAddress ( IUSAddress addr ) {
			Result result = Result.Success;
			// These two properties are changed on every call, whatever the outcome of the check.
			addr.AutoLoad = false;
			addr.AddressKey = 1;
			ZIPAssembly zipAssembly = null;

			try {
				zipAssembly = new ZIPAssembly ();
				zipAssembly.PrepareTask ();
				string streetNo = addr.StreetNumber;
				string streetName = addr.StreetName;
				// Suffix, PreDirection and PostDirection are all read through .Code, so a null one
				// throws here and the call ends in the general catch.
				string suffix = addr.Suffix.Code;
				// string.Concat treats a null part as empty, and Trim drops the spaces left around
				// missing parts: number empty, name MAIN and suffix empty give " MAIN ", which
				// becomes MAIN.
				string streetAddress = string.Concat ( streetNo , " " , streetName , " " , suffix ).Trim ();
				zipAssembly.ClearAddress ();
				zipAssembly.AddressLine1 = streetAddress;
				zipAssembly.City = addr.City;
				zipAssembly.State = addr.State;
				zipAssembly.ZipCode = addr.ZIP;
				zipAssembly.PreDirectional = addr.PreDirection.Code;
				zipAssembly.PostDirectional = addr.PostDirection.Code;
				zipAssembly.UnitDesignator = addr.StreetSubDesignation;
				zipAssembly.CheckAddress ();
				streetAddress = zipAssembly.AddressLine1;
				// The corrected line is split on single spaces and back into the parts it was
				// joined from: the first word is the number, the last one the suffix where a suffix
				// was sent, and the words between are the name.
				string[] addParts = streetAddress.Trim ().Split ( ' ' );
				int suffixIndex = string.IsNullOrWhiteSpace ( suffix ) ? addParts.Length : addParts.Length - 1;
				string city = zipAssembly.City;
				string state = zipAssembly.State;
				string zipCode = zipAssembly.ZipCode;
				// Only the directional and unit results pass through GetStringValue; the line,
				// city, state and ZIP are used as the assembly returns them.
				string preDir = CASSHelper.GetStringValue ( zipAssembly.PreDirectional );
				string postDir = CASSHelper.GetStringValue ( zipAssembly.PostDirectional );
				string unitDesignator = CASSHelper.GetStringValue ( zipAssembly.UnitDesignator );
				int returnCode = zipAssembly.ErrorCode;

				// Only codes of 491 or more count as a corrected address.
				if ( returnCode >= 491 ) {
					addr.StreetNumber = addParts[0];
					// Join takes suffixIndex - 1 words starting at index 1. A one-word line with
					// no suffix sent gives a count of 0 and an empty name. A one-word line when a
					// suffix was sent gives a count of -1, so Join throws
					// ArgumentOutOfRangeException and the catch turns it into a general exception
					// result.
					addr.StreetName = string.Join ( " " , addParts , 1 , suffixIndex - 1 );
					addr.Suffix.Code = suffixIndex < addParts.Length ? addParts[suffixIndex] : string.Empty;
					addr.City = city;
					addr.State = state;
					addr.ZIP = zipCode;
					addr.PreDirection.Code = preDir;
					addr.PostDirection.Code = postDir;
					addr.StreetSubDesignation = unitDesignator;
					// _Error lives on the component and outlasts the call, so clearing it on
					// success keeps a message from an earlier call from being read as this one's.
					_Error = string.Empty;
				} else {
					// Unlike ValidateUSContact, no message is built here; the failure result comes
					// from the parameterless GetAddressException.
					result = GetAddressException ();
				}
			} catch ( Exception ex ) {
				result = GetGeneralException ( ex );
			} finally {
				// EndTask runs in finally, after every read of the assembly's properties, so the
				// task is released even when the check throws.
				if ( zipAssembly != null )
					zipAssembly.EndTask ();
			}

			return result;
		}

		// individual contact address validation
		// validate standard address for 1 contact
		public Result ValidateUSContact ( IContact contact )
		{
			// Checks a contact's primary address with a ZIPAssembly. On success it copies back the
			// corrected lines, city, state and postal code along with carrier route, line of
			// travel and delivery point check digit. It then sets CASSVersion to 1 and resets
			// status and description to NullDefault.StringDefault. On failure the address stays as
			// sent, and the contact is marked with version 0, status F and the error text, and the
			// message goes to GetAddressException.
			Result result = Result.Success;
			ZIPAssembly zipAssembly = null;

			try
			{
				zipAssembly = new ZIPAssembly();
				zipAssembly.PrepareTask ();
				zipAssembly.ClearAddress();
				zipAssembly.AddressLine1 = contact.AddressLine1;
				zipAssembly.AddressLine2 = contact.AddressLine2;
				zipAssembly.City = contact.City;
				zipAssembly.State = contact.State;
				zipAssembly.ZipCode = contact.PostalCode;
				zipAssembly.CheckAddress ();
				string addr1 = zipAssembly.AddressLine1;
				string addr2 = zipAssembly.AddressLine2;
				string city = zipAssembly.City;
				string state = zipAssembly.State;
				string zipCode = zipAssembly.ZipCode;
				string carRoute = zipAssembly.CarrierRoute;
				string lineOfTravel = zipAssembly.LOTNumber;
				string deliveryPoint = zipAssembly.DeliveryPointCheckDigit;
				int returnCode = zipAssembly.ErrorCode;

				if ( returnCode >= 491 )
				{
					contact.AddressLine1 = addr1;
					contact.AddressLine2 = addr2;
					contact.City = city;
					contact.State = state;
					contact.PostalCode = zipCode;
					contact.CarrierRoute = carRoute;
					contact.LineOfTravel = lineOfTravel;
					contact.DeliveryPoint = deliveryPoint;

					// we have to conform to legacy standards
					contact.CASSVersion = 1;
					contact.CassValidationStatus = NullDefault.StringDefault;
					contact.CassValidationDescription = NullDefault.StringDefault;
					_Error = string.Empty;
				}
				else
				{
					// The message is prefix text with the numeric code appended, then a colon and
					// the toolkit's ErrorCodeString; the whole text stays in _Error while only the
					// description field is shortened below.
					_Error = String.Format ( "{0}: {1}" , "Statori Error Code: " + zipAssembly.ErrorCode , zipAssembly.ErrorCodeString );

					// we have to conform to legacy standards
					contact.CASSVersion = 0;
					contact.CassValidationStatus = "F";

					// A 60-character message keeps its first 50 characters in
					// CassValidationDescription; one of 50 or fewer is stored unchanged.
					if ( _Error.Length > 50 )
						contact.CassValidationDescription = _Error.Substring ( 0 , 50 );
					else
						contact.CassValidationDescription = _Error;

					result = GetAddressException ( _Error );
				}
			}
			catch (Exception e)
			{
				result = GetGeneralException ( e );
			}
			finally
			{
				if ( zipAssembly != null )
					zipAssembly.EndTask ();
			}

			return result;
		}

		// validate seasonal address for 1 contact
		public Result ValidateUSContactSeasonal ( IContact contact )
		{
			// Same flow as ValidateUSContact against the Seasonal* properties. Here the failure
			// message puts Seasonal before ErrorCodeString, and the same 50-character cut applies
			// to SeasonalCassValidationDescription.
			Result result = Result.Success;
			ZIPAssembly zipAssembly = null;

			try
			{
				zipAssembly = new ZIPAssembly();
				zipAssembly.PrepareTask ();
				zipAssembly.ClearAddress();
				zipAssembly.AddressLine1 = contact.SeasonalAddressLine1;
				zipAssembly.AddressLine2 = contact.SeasonalAddressLine2;
				zipAssembly.City = contact.SeasonalCity;
				zipAssembly.State = contact.SeasonalState;
				zipAssembly.ZipCode = contact.SeasonalPostalCode;
				zipAssembly.CheckAddress ();
				string addr1 = zipAssembly.AddressLine1;
				string addr2 = zipAssembly.AddressLine2;
				string city = zipAssembly.City;
				string state = zipAssembly.State;
				string zipCode = zipAssembly.ZipCode;
				string carRoute = zipAssembly.CarrierRoute;
				string lineOfTravel = zipAssembly.LOTNumber;
				string deliveryPoint = zipAssembly.DeliveryPointCheckDigit;
				int returnCode = zipAssembly.ErrorCode;

				if ( returnCode >= 491 )
				{
					contact.SeasonalAddressLine1 = addr1;
					contact.SeasonalAddressLine2 = addr2;
					contact.SeasonalCity = city;
					contact.SeasonalState = state;
					contact.SeasonalPostalCode = zipCode;
					contact.SeasonalCarrierRoute = carRoute;
					contact.SeasonalLineOfTravel = lineOfTravel;
					contact.SeasonalDeliveryPoint = deliveryPoint;

					// we have to conform to legacy standards
					contact.SeasonalCASSVersion = 1;
					contact.SeasonalCassValidationStatus = NullDefault.StringDefault;
					contact.SeasonalCassValidationDescription = NullDefault.StringDefault;
					_Error = string.Empty;
				}
				else
				{
					_Error = String.Format ( "{0}: {1}" , "Statori Error Code: " + zipAssembly.ErrorCode , "Seasonal " + zipAssembly.ErrorCodeString );

					// we have to conform to legacy standards
					contact.SeasonalCASSVersion = 0;
					contact.SeasonalCassValidationStatus = "F";

					if ( _Error.Length > 50 )
						contact.SeasonalCassValidationDescription = _Error.Substring ( 0 , 50 );
					else
						contact.SeasonalCassValidationDescription = _Error;

					result = GetAddressException ( _Error );
				}
			}
			catch (Exception e)
			{
				result = GetGeneralException ( e );
			}
			finally
			{
				if ( zipAssembly != null )
					zipAssembly.EndTask ();
			}

			return result;
		}

		// collection/dataset address validation
		public Result ValidateUSContactCollection ( IContactCollection contactCollection , string type )
		{
			// Picks the batch by an exact, case-sensitive match: Contact runs the standard batch
			// and Seasonal the seasonal one. Any other value, null included, falls back to the
			// standard batch, so Contact and an unknown type behave the same.
			if ( type == "Contact" )
				return ValidateUSContactCollection ( contactCollection );
			else if ( type == "Seasonal" )
				return ValidateUSContactSeasonalCollection ( contactCollection );

			return ValidateUSContactCollection ( contactCollection );
		}

		// collection/dataset address validation
		public Result ValidateUSContactCollection ( DataSet lookupData , string type )
		{
			// DataSet counterpart of the dispatcher above, with the same matching and the same
			// fallback to the standard batch.
			if ( type == "Contact" )
				return ValidateUSContactCollection ( lookupData );
			else if ( type == "Seasonal" )
				return ValidateUSContactSeasonalCollection ( lookupData );

			return ValidateUSContactCollection ( lookupData );
		}

		// validate standard address for a collection of contacts
		public Result ValidateUSContactCollection ( IContactCollection contactCollection )
		{
			// Certifies the whole collection with one CASSAssembly. Each pass builds a block from
			// the next slice of contacts, sends it through Update and writes the returned records
			// back to the contacts at the same positions. An empty collection sends nothing and
			// returns Success after the assembly is configured and ended.
			Result result = Result.Success;
			_ContactsValidated = 0;
			// This one value is both the block size given to SetupCASSAssembly and the loop step
			// below, so the configured block size and the slices sent stay equal.
			int recordBlockCount = 100;
			CASSAssembly batchCertifier = null;

			try
			{
				USAddressFieldList inputFieldList = this.GetInputFieldList ();
				USAddressFieldList outputFieldList = this.GetOutputFieldList ();
				batchCertifier = new CASSAssembly();
				SetupCASSAssembly ( batchCertifier , inputFieldList , outputFieldList , recordBlockCount , contactCollection.Count );
				int contactIndex = 0;

				USAddressRecordBlock addressBlock = new USAddressRecordBlock();
				while ( contactIndex < contactCollection.Count )
				{
					// With 250 contacts the passes start at 0, 100 and 200; BuildAddressBlock
					// clamps the end of the last pass from 300 to 250, so that block holds 50
					// records.
					BuildAddressBlock ( contactIndex , contactIndex + recordBlockCount , contactCollection , inputFieldList , ref addressBlock );
					// The returned block replaces the one sent and is reused on the next pass,
					// where BuildAddressBlock clears it before refilling.
					addressBlock = batchCertifier.Update ( addressBlock );
					// The CASS field lists carry no key, so record i is matched to contact
					// contactIndex + i; this depends on Update returning the records in the number
					// and order they were sent.
					UpdateContactAddresses ( addressBlock , contactCollection , contactIndex );
					contactIndex += recordBlockCount;
				}
			}
			catch ( USException ex )
			{
				// USException is caught before the general handler so GetUSException can build its
				// result; contacts updated by earlier blocks keep their changes when a later block
				// fails.
				result = GetUSException ( ex );
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( batchCertifier != null )
					batchCertifier.EndTask ();
			}

			return result;
		}

		// validate standard address for a collection of contacts
		public Result ValidateUSContactCollection ( DataSet lookupData )
		{
			// Same block loop over the rows of Tables[0]: it reads ADDR1, ADDR2, CITY, STATE and
			// ZIP and writes results back into the row at the same position. A DataSet with no
			// tables makes the Tables[0] indexer throw, which ends in the general catch.
			Result result = Result.Success;
			_ContactsValidated = 0;
			int recordBlockCount = 100;
			CASSAssembly batchCertifier = null;

			try
			{
				USAddressFieldList inputFieldList = this.GetInputFieldList ();
				USAddressFieldList outputFieldList = this.GetOutputFieldList ();
				batchCertifier = new CASSAssembly();
				SetupCASSAssembly ( batchCertifier , inputFieldList , outputFieldList , recordBlockCount , lookupData.Tables[0].Rows.Count );
				int contactIndex = 0;

				USAddressRecordBlock addressBlock = new USAddressRecordBlock();
				while ( contactIndex < lookupData.Tables[0].Rows.Count )
				{
					BuildAddressBlock ( contactIndex , contactIndex + recordBlockCount , lookupData , inputFieldList , "cass" , ref addressBlock );
					addressBlock = batchCertifier.Update ( addressBlock );
					UpdateContactAddresses ( addressBlock , lookupData , contactIndex , "cass" );
					contactIndex += recordBlockCount;
				}
			}
			catch ( USException ex )
			{
				result = GetUSException ( ex );
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( batchCertifier != null )
					batchCertifier.EndTask ();
			}

			return result;
		}

		// validate seasonal address for a collection/dataset of contacts
		public Result ValidateUSContactSeasonalCollection ( IContactCollection contactCollection )
		{
			// Seasonal counterpart of the collection batch: it resets _SeasonalsValidated instead
			// of _ContactsValidated and sends each contact's Seasonal* address.
			Result result = Result.Success;
			_SeasonalsValidated = 0;
			int recordBlockCount = 100;
			CASSAssembly batchCertifier = null;

			try
			{
				USAddressFieldList inputFieldList = this.GetInputFieldList ();
				USAddressFieldList outputFieldList = this.GetOutputFieldList ();
				batchCertifier = new CASSAssembly();
				SetupCASSAssembly ( batchCertifier , inputFieldList , outputFieldList , recordBlockCount , contactCollection.Count );
				int contactIndex = 0;

				USAddressRecordBlock addressBlock = new USAddressRecordBlock();
				while ( contactIndex < contactCollection.Count )
				{
					BuildSeasonalAddressBlock ( contactIndex , contactIndex + recordBlockCount , contactCollection , inputFieldList , ref addressBlock );
					addressBlock = batchCertifier.Update ( addressBlock );
					UpdateSeasonalContactAddresses ( addressBlock , contactCollection , contactIndex );
					contactIndex += recordBlockCount;
				}
			}
			catch ( USException ex )
			{
				result = GetUSException ( ex );
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( batchCertifier != null )
					batchCertifier.EndTask ();
			}

			return result;
		}

		// validate seasonal address for a collection of contacts
		public Result ValidateUSContactSeasonalCollection ( DataSet lookupData )
		{
			// Seasonal DataSet batch: it reads and writes the SEAS columns of Tables[0] with the
			// same 100-row blocks and position mapping.
			Result result = Result.Success;
			_SeasonalsValidated = 0;
			int recordBlockCount = 100;
			CASSAssembly batchCertifier = null;

			try
			{
				USAddressFieldList inputFieldList = this.GetInputFieldList ();
				USAddressFieldList outputFieldList = this.GetOutputFieldList ();
				batchCertifier = new CASSAssembly();
				SetupCASSAssembly ( batchCertifier , inputFieldList , outputFieldList , recordBlockCount , lookupData.Tables[0].Rows.Count );
				int contactIndex = 0;

				USAddressRecordBlock addressBlock = new USAddressRecordBlock();
				while ( contactIndex < lookupData.Tables[0].Rows.Count )
				{
					BuildSeasonalAddressBlock ( contactIndex , contactIndex + recordBlockCount , lookupData , inputFieldList , "cass" , ref addressBlock );
					addressBlock = batchCertifier.Update ( addressBlock );
					UpdateSeasonalContactAddresses ( addressBlock , lookupData , contactIndex , "cass" );
					contactIndex += recordBlockCount;
				}
			}
			catch ( USException ex )
			{
				result = GetUSException ( ex );
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( batchCertifier != null )
					batchCertifier.EndTask ();
			}

			return result;
		}

		// validate standard address for a collection of bills
		public Result ValidateUSBillCollection ( DataSet uncertifiedBillData )
		{
			// Certifies bill rows like the contact DataSet batch but writes through
			// UpdateBillAddresses. That writer only touches rows that pass, and it stamps their
			// CASSVER with the row's BILLKEY; failing rows keep their earlier values.
			Result result = Result.Success;
			_ContactsValidated = 0;
			int recordBlockCount = 100;
			CASSAssembly batchCertifier = null;

			try
			{
				USAddressFieldList inputFieldList = this.GetInputFieldList ();
				USAddressFieldList outputFieldList = this.GetOutputFieldList ();
				batchCertifier = new CASSAssembly();
				SetupCASSAssembly ( batchCertifier , inputFieldList , outputFieldList , recordBlockCount , uncertifiedBillData.Tables[ 0 ].Rows.Count );
				int contactIndex = 0;

				USAddressRecordBlock addressBlock = new USAddressRecordBlock();
				while ( contactIndex < uncertifiedBillData.Tables[ 0 ].Rows.Count )
				{
					BuildAddressBlock ( contactIndex , contactIndex + recordBlockCount , uncertifiedBillData , inputFieldList , "cass" , ref addressBlock );
					addressBlock = batchCertifier.Update ( addressBlock );
					UpdateBillAddresses ( addressBlock , uncertifiedBillData , contactIndex , "cass" );
					contactIndex += recordBlockCount;
				}
			}
			catch ( USException ex )
			{
				result = GetUSException ( ex );
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( batchCertifier != null )
					batchCertifier.EndTask ();
			}

			return result;
		}

		// generic address validation
		public Result ValidateUSComponent ( IComponent component , bool validateCarrierRoute , params string [] args )
		{
			Result result = Result.Success;
			ZIPAssembly zipAssembly = null;

			try
			{
				zipAssembly = new ZIPAssembly();
				zipAssembly.PrepareTask ();
				zipAssembly.ClearAddress();
				// The cast requires each named property to hold a string or null; any other type
				// throws InvalidCastException and the call returns a general exception result.
				zipAssembly.AddressLine1 = (string) component.GetProperty ( args[0] );
				zipAssembly.AddressLine2 = (string) component.GetProperty ( args[1] );
				zipAssembly.City = (string) component.GetProperty ( args[2] );
				zipAssembly.State = (string) component.GetProperty ( args[3] );
				zipAssembly.ZipCode = (string) component.GetProperty ( args[4] );
				zipAssembly.CheckAddress ();
				string addr1 = zipAssembly.AddressLine1;
				string addr2 = zipAssembly.AddressLine2;
				string city = zipAssembly.City;
				string state = zipAssembly.State;
				string zipCode = zipAssembly.ZipCode;
				string carRoute = zipAssembly.CarrierRoute;
				string lineOfTravel = zipAssembly.LOTNumber;
				string deliveryPoint = zipAssembly.DeliveryPointCheckDigit;
				// Nothing below assigns carrierErrorCode, so the property named by args[8] always
				// receives NullDefault.IntDefault.
				int carrierErrorCode = NullDefault.IntDefault;

				int returnCode = zipAssembly.ErrorCode;

				if ( returnCode >= 491 )
				{
					component.SetProperty ( args[0] , addr1 );
					component.SetProperty ( args[1] , addr2 );
					component.SetProperty ( args[2] , city );
					component.SetProperty ( args[3] , state );
					component.SetProperty ( args[4] , zipCode );
					if ( validateCarrierRoute )
					{
						// With fewer than nine names the indexing throws here, after the five
						// address properties have already been set; the general catch still
						// reports failure.
						if ( args[5] != null && args[5] != String.Empty )
							component.SetProperty ( args[5] , carRoute );
						if ( args[6] != null && args[6] != String.Empty )
							component.SetProperty ( args[6] , lineOfTravel );
						if ( args[7] != null && args[7] != String.Empty )
							component.SetProperty ( args[7] , deliveryPoint );
						if ( args[8] != null && args[8] != String.Empty )
							component.SetProperty ( args[8] , carrierErrorCode );
					}
					_Error = string.Empty;
				}
				else
				{
					result = GetAddressException ();
				}
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( zipAssembly != null )
					zipAssembly.EndTask ();
			}

			return result;
		}

		/// <summary>
		/// Runs main and seasonal contact rows through one MOVEAssembly. All main blocks are sent
		/// first, then all seasonal blocks; DoProcess then runs once and the same number of blocks
		/// is retrieved. Each record is tagged C or S plus its CNTCTKEY, so UpdateMoveAddresses
		/// finds its row in moveData or moveSeasonal by key rather than by position.
		/// </summary>
		public Result ProcessMoves ( DataSet moveData , DataSet moveSeasonal )
		{
			Result result = Result.Success;
			_ContactsValidated = 0;
			MOVEAssembly batchMove = null;

			try
			{
				batchMove = new MOVEAssembly();
				USAddressFieldList inputFieldList = new USAddressFieldList();
				USAddressFieldList outputFieldList = new USAddressFieldList();
				// The server address goes in before PrepareTask and the remaining options after
				// it, with ValidateProperties last once both field lists are attached;
				// SetupCASSAssembly and SetupPresortAssembly keep the same order.
				batchMove.SetProperty ( USProperties.Move.IPAddress , SatoriComponent.MoveServer );
				batchMove.PrepareTask ();
				// BuildMoveFieldLists appends to the two empty lists just created; the same input
				// list then shapes every record built for both tables.
				BuildMoveFieldLists ( ref inputFieldList , ref outputFieldList );
				// RecordBlockCount matches the 100 used for contactBlockCount and
				// seasonalBlockCount below, while RecordCount is a fixed 200 rather than the
				// number of rows in the two tables.
				batchMove.SetProperty ( USProperties.Move.RecordBlockCount , 100 );
				batchMove.SetProperty ( USProperties.CASS.RecordCount , 200 );
				batchMove.SetProperty ( USProperties.Move.CertificationRelease90Days , false );
				batchMove.SetProperty ( USProperties.Move.ConfirmationButton , true );
				batchMove.SetProperty ( USProperties.CASS.ListName , SatoriComponent.ListName );
				batchMove.SetProperty ( USProperties.Move.InputFlds , inputFieldList );
				batchMove.SetProperty ( USProperties.Move.OutputFlds , outputFieldList );
				batchMove.SetProperty ( USProperties.Move.CustomerId , SatoriComponent.CustomerId );
				batchMove.SetProperty ( USProperties.Move.Password , SatoriComponent.CustomerPassword );
				batchMove.ValidateProperties ();
				// dataSetMoveIndex counts blocks sent, not rows: 250 main rows give blocks
				// starting at 0, 100 and 200, so it ends at 3.
				int i = 0;
				int dataSetMoveIndex = 0;
				int contactBlockCount = 100;
				USAddressRecordBlock addressBlock = new USAddressRecordBlock();

				while ( i < moveData.Tables[0].Rows.Count )
				{
					BuildAddressBlock ( i , i + contactBlockCount , moveData , inputFieldList , "move" , ref addressBlock );
					batchMove.Send ( addressBlock );
					i += contactBlockCount;
					dataSetMoveIndex++;
				}

				// Seasonal rows use their own block object but the same task; an empty
				// moveSeasonal table adds no blocks, though the table itself must exist for
				// Tables[0] to succeed.
				int j = 0;
				int dataSetMoveSeasonalIndex = 0;
				int seasonalBlockCount = 100;
				USAddressRecordBlock seasonalAddressBlock = new USAddressRecordBlock();

				while ( j < moveSeasonal.Tables[0].Rows.Count )
				{
					BuildSeasonalAddressBlock ( j , j + seasonalBlockCount , moveSeasonal , inputFieldList , "move" , ref seasonalAddressBlock );
					batchMove.Send ( seasonalAddressBlock );
					j += seasonalBlockCount;
					dataSetMoveSeasonalIndex++;
				}

				batchMove.DoProcess ();
				// totalBlocks equals the number of Send calls, so 3 main blocks plus 2 seasonal
				// blocks give 5 Retrieve calls below.
				int totalBlocks = dataSetMoveIndex + dataSetMoveSeasonalIndex;

				for ( int x = 0 ; x < totalBlocks ; x ++ )
				{
					addressBlock = batchMove.Retrieve ();
					// Each block's Result is merged into the running one with the Result type's +
					// operator; UpdateMoveAddresses returns Success unless a record's row could
					// not be found.
					result = result + UpdateMoveAddresses ( addressBlock , moveData , moveSeasonal , totalBlocks );
				}
			}
			catch ( USException usEx )
			{
				result = GetUSException ( usEx );
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( batchMove != null )
					batchMove.EndTask ();
			}

			return result;
		}

		/// <summary>
		/// Presorts the rows of presortData.Tables[0] and replaces that table with a new one named
		/// PresortedData, filled in the order the blocks are retrieved. Input rows need BillKey,
		/// AddressLine1, AddressLine2, City, State and PostalCode for sending. They also need
		/// AccountKey, AccountContactKey, BillTo and BillToLine2, which are copied across by bill
		/// key. presortData is passed by ref and changed in place, so the caller's DataSet ends up
		/// holding the sorted table and not the original.
		/// </summary>
		public Result MailPresort ( ref DataSet presortData )
		{
			Result result = Result.Success;
			PRESORTAssembly objPresortAssy = null;
			int blockCount = 100;
			// The number of input rows is passed as the presort total record count and bounds the
			// send loop.
			int recordCount = presortData.Tables[0].Rows.Count;
			// StoreRetrievedBlock increments this counter for each retrieved record, so after a
			// full run it holds the number of rows in PresortedData.
			_ContactsValidated = 0;

			try
			{
				objPresortAssy = new PRESORTAssembly();
				USAddressFieldList inputFieldList = new USAddressFieldList();
				USAddressFieldList outputFields = new USAddressFieldList();
				this.BuildPresortFieldList ( ref inputFieldList , ref outputFields );
				SetupPresortAssembly ( objPresortAssy , inputFieldList , outputFields , blockCount , recordCount , SatoriComponent.TemplateName );
				int j = 0;
				int presortIndex = 0;
				USAddressRecordBlock addressBlock = new USAddressRecordBlock();

				// BuildPresortAddressBlock clamps the last slice: 230 rows go out as blocks of
				// 100, 100 and 30, and presortIndex ends at 3.
				while ( j < recordCount )
				{
					BuildPresortAddressBlock ( j , j + blockCount , presortData , inputFieldList , ref addressBlock );
					objPresortAssy.Send ( addressBlock );
					j += blockCount;
					presortIndex++;
				}

				//start calculating
				objPresortAssy.DoSort ();
				// add the retrieved data to the data table and create the preview output
				presortData.Tables[0].TableName = "UnsortedData";
				// The rename lets the original be found and later removed by name. Clone copies
				// columns and constraints but no rows, so the new table starts empty with the same
				// schema. If a later step throws, the caller's table keeps the name UnsortedData.
				DataTable presortedData = presortData.Tables["UnsortedData"].Clone();
				presortedData.TableName = "PresortedData";
				// Retrieve is called once for each block sent, so every sorted block goes into
				// presortedData.
				for ( int x = 0 ; x < presortIndex ; x ++ )
				{
					addressBlock = objPresortAssy.Retrieve();
					StoreRetrievedBlock ( addressBlock , ref presortedData );
				}
				// This copies account fields from the unsorted table onto the sorted rows, so it
				// must run before that table is removed below.
				UpdatePresortedDataTable ( presortData.Tables[0] , ref presortedData );
				// After Remove and Add the sorted table is the last table in the DataSet; it
				// becomes Tables[0] only when the DataSet held no other table.
				presortData.Tables.Remove ( "UnsortedData" );
				presortData.Tables.Add ( presortedData );
			}
			catch ( USException usEx )
			{
				result = GetUSException ( usEx );
			}
			catch ( Exception ex )
			{
				result = GetGeneralException ( ex );
			}
			finally
			{
				if ( objPresortAssy != null )
					objPresortAssy.EndTask ();
			}

			return result;
		}

		/// <summary>
		/// Collects the bill keys of a block into arrayResult. Record i goes at position indexStart
		/// + i when indexStart is not -1 and the list already holds at least that many items;
		/// otherwise it is appended. With indexStart 100, record 0 is inserted at 100 into a list
		/// of 150 but appended to a list of 50. A user field that does not parse as an integer
		/// makes Convert.ToInt32 throw.
		/// </summary>
		private void StoreRetrievedBlock ( USAddressRecordBlock blockOfData , int indexStart , ref ArrayList arrayResult )
		{
			for ( int i = 0 ; i < blockOfData.Count ; i ++ )
			{
				int billKey = Convert.ToInt32 ( blockOfData [ i ].Fields [ USFields.Presort.UserField ].ToString () );
				if ( indexStart != -1 && arrayResult.Count >= indexStart + i )
					arrayResult.Insert ( indexStart + i , billKey );
				else
					arrayResult.Add ( billKey );

				_ContactsValidated ++;
			}
		}

		/// <summary>
		/// Turns each sorted record into a new row. The bill key comes from the user field that
		/// BuildPresortAddressBlock filled, and Name and PrimaryAddress map back to AddressLine1
		/// and AddressLine2, the columns they were sent from. Columns not set here stay at their
		/// defaults until UpdatePresortedDataTable fills the account fields.
		/// </summary>
		private void StoreRetrievedBlock ( USAddressRecordBlock addressBlock , ref DataTable presortData )
		{
			foreach ( USAddressRecord addressRecord in addressBlock )
			{
				DataRow rowNew = presortData.NewRow ();
				rowNew[ "BillKey"] = Convert.ToInt32 ( addressRecord.Fields [ USFields.Presort.UserField ].ToString () );
				rowNew[ "AddressLine1"] = addressRecord.Fields [ USFields.Presort.Name ];
				rowNew[ "AddressLine2"] = addressRecord.Fields [ USFields.Presort.PrimaryAddress ];
				rowNew[ "City"] = addressRecord.Fields [ USFields.Presort.City ];
				rowNew[ "State"] = addressRecord.Fields [ USFields.Presort.State ];
				rowNew[ "PostalCode"] = addressRecord.Fields [ USFields.Presort.Zip ];
				presortData.Rows.Add ( rowNew );
				_ContactsValidated ++;
			}
		}

		/// <summary>
		/// For each sorted row, Rows.Find looks up the unsorted row by bill key and copies four
		/// account fields. The unsorted table needs a primary key on BillKey, or Rows.Find throws
		/// MissingPrimaryKeyException. A key that is not found returns null, and the next line
		/// throws. Either way MailPresort reports a general exception.
		/// </summary>
		private void UpdatePresortedDataTable ( DataTable unsortedData , ref DataTable presortedData )
		{
			// these fields are those in items that could not be presorted, billkey is the
			// same as key in the presorted table. we inject the fields take out of calling SP
			// calling SP no longer returns these values.
			int billKey = NullDefault.IntDefault;
			DataRow row;

			foreach ( DataRow presortedRow in presortedData.Rows )
			{
				billKey = Convert.ToInt32 ( presortedRow[ "BillKey"].ToString ()  );
				row = unsortedData.Rows.Find ( billKey );
				presortedRow[ "AccountKey"] = row[ "AccountKey"];
				presortedRow[ "AccountContactKey"] = row[ "AccountContactKey"];
				presortedRow[ "BillTo"] = row[ "BillTo"];
				presortedRow[ "BillToLine2"] = row[ "BillToLine2"];
			}
		}

		/// <summary>
		/// Writes CASS results back to contacts by position: record i belongs to
		/// contactCollection[indexStart + i]. Only records whose code is 491 or more are written,
		/// and failing ones leave the contact unchanged. CASSVersion receives the contact's
		/// ContactKey here, where ValidateUSContact sets 1.
		/// </summary>
		private void UpdateContactAddresses ( USAddressRecordBlock addressBlock , IContactCollection contactCollection , int indexStart )
		{
			for ( int i = 0 ; i < addressBlock.Count ; i ++ )
			{
				// Convert.ToInt32 turns a null code string into 0, which counts as a failure; a
				// non-numeric code throws FormatException and ends the batch in the general catch.
				if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.CASS.CassErrorCode ] ) >= 491 )
				{
					IContact contact = (IContact) contactCollection[indexStart + i];
					contact.AddressLine1 = (string) addressBlock[i].Fields [ USFields.CASS.Name ];
					contact.AddressLine2 = (string) addressBlock[i].Fields [ USFields.CASS.PrimaryAddress ];
					contact.City = (string) addressBlock[i].Fields [ USFields.CASS.City ];
					contact.State = (string) addressBlock[i].Fields [ USFields.CASS.State ];
					contact.PostalCode = (string) addressBlock[i].Fields [ USFields.CASS.Zip ];
					contact.CarrierRoute = (string) addressBlock[i].Fields [ USFields.CASS.CarrierRoute ];
					contact.DeliveryPoint = (string) addressBlock[i].Fields [ USFields.CASS.DPC ];
					contact.LineOfTravel = (string) addressBlock[i].Fields [ USFields.CASS.LOT ];
					contact.CASSVersion = contact.ContactKey;
					_ContactsValidated ++;
				}
			}
		}

		/// <summary>
		/// DataSet writer selected by type. In cass mode, row indexStart + i gets the corrected
		/// address with CASSVER 1 and cleared status, or on a failing code CASSVER 0, status F and
		/// the returned error text. In move mode, a passing record's row is located by parsing its
		/// user field as a row index, and a failing one by indexStart + i. Any other type changes
		/// nothing.
		/// </summary>
		private void UpdateContactAddresses ( USAddressRecordBlock addressBlock , DataSet lookupData , int indexStart , string type )
		{
			if ( type == "cass")
			{
				for ( int i = 0 ; i < addressBlock.Count ; i ++ )
				{
					if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.CASS.CassErrorCode ] ) >= 491 )
					{
						DataRow currRow = lookupData.Tables[0].Rows[indexStart + i];
						currRow[ "ADDR1"] = addressBlock[i].Fields [ USFields.CASS.Name ];
						currRow[ "ADDR2"] = addressBlock[i].Fields [ USFields.CASS.PrimaryAddress ];
						currRow[ "CITY"] = addressBlock[i].Fields [ USFields.CASS.City ];
						currRow[ "STATE"] = addressBlock[i].Fields [ USFields.CASS.State ];
						currRow[ "ZIP"] = addressBlock[i].Fields [ USFields.CASS.Zip ];
						currRow[ "CARRT"] = addressBlock[i].Fields [ USFields.CASS.CarrierRoute ];
						currRow[ "DPC"] = addressBlock[i].Fields [ USFields.CASS.DPC ];
						currRow[ "LOT"] = addressBlock[i].Fields [ USFields.CASS.LOT ];
						currRow[ "CASSVER"] = 1;
						currRow[ "CASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
						currRow[ "CASSVALIDATIONDESC"] = NullDefault.StringDefault;
						_ContactsValidated ++;
					} 
					else
					{
						DataRow row = lookupData.Tables[0].Rows[indexStart + i];
						row[ "CASSVER"] = 0;
						row[ "CASSVALIDATIONSTATUS"] = "F";
						row[ "CASSVALIDATIONDESC"] = addressBlock[i].Fields [ USFields.CASS.ErrorText ];
					}
				}
			}
			else if ( type == "move" )
			{
				for ( int i = 0 ; i < addressBlock.Count ; i ++ )
				{
					if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.Move.CassErrorCode ] ) >= 491 )
					{
						DataRow currRow = lookupData.Tables[0].Rows[Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.Move.UserField ] )];
						currRow[ "ADDR1"] = addressBlock[i].Fields [ USFields.Move.Name ];
						currRow[ "ADDR2"] = addressBlock[i].Fields [ USFields.Move.PrimaryAddress ];
						currRow[ "CITY"] = addressBlock[i].Fields [ USFields.Move.City ];
						currRow[ "STATE"] = addressBlock[i].Fields [ USFields.Move.State ];
						currRow[ "ZIP"] = addressBlock[i].Fields [ USFields.Move.Zip ];
						currRow[ "CARRT"] = addressBlock[i].Fields [ USFields.Move.CarrierRoute ];
						currRow[ "DPC"] = addressBlock[i].Fields [ USFields.Move.DPC ];
						currRow[ "LOT"] = addressBlock[i].Fields [ USFields.Move.LOT ];
						currRow[ "CASSVER"] = 1;
						currRow[ "CASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
						currRow[ "CASSVALIDATIONDESC"] = NullDefault.StringDefault;
						_ContactsValidated ++;
					} 
					else
					{
						DataRow row = lookupData.Tables[0].Rows[indexStart + i];
						row[ "CASSVER"] = 0;
						row[ "CASSVALIDATIONSTATUS"] = "F";
						row[ "CASSVALIDATIONDESC"] = addressBlock[i].Fields [ USFields.CASS.ErrorText ];
					}
				}
			}
		}

		/// <summary>
		/// Bill writer: rows that pass get the returned address, routing and DPC fields, and
		/// CASSVER is set to the row's own BILLKEY. The filtered BuildPresortAddressBlock later
		/// tests that value. Failing rows are not touched. The move branch locates the row by
		/// parsing the user field as a row index.
		/// </summary>
		private void UpdateBillAddresses ( USAddressRecordBlock addressBlock , DataSet lookupData , int indexStart , string type )
		{
			if ( type == "cass")
			{
				for ( int i = 0 ; i < addressBlock.Count ; i ++ )
				{
					if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.CASS.CassErrorCode ] ) >= 491 )
					{
						DataRow currRow = lookupData.Tables[0].Rows[indexStart + i];
						currRow[ "ADDR1"] = addressBlock[i].Fields [ USFields.CASS.Name ];
						currRow[ "ADDR2"] = addressBlock[i].Fields [ USFields.CASS.PrimaryAddress ];
						currRow[ "CITY"] = addressBlock[i].Fields [ USFields.CASS.City ];
						currRow[ "STATE"] = addressBlock[i].Fields [ USFields.CASS.State ];
						currRow[ "ZIP"] = addressBlock[i].Fields [ USFields.CASS.Zip ];
						currRow[ "CARRT"] = addressBlock[i].Fields [ USFields.CASS.CarrierRoute ];
						currRow[ "DPC"] = addressBlock[i].Fields [ USFields.CASS.DPC ];
						currRow[ "LOT"] = addressBlock[i].Fields [ USFields.CASS.LOT ];
						currRow[ "CASSVER"] = currRow["BILLKEY"];
						_ContactsValidated ++;
					}
				}
			}
			else if ( type == "move")
			{
				for ( int i = 0 ; i < addressBlock.Count ; i ++ )
				{
					if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.Move.CassErrorCode ] ) >= 491 )
					{
						DataRow currRow = lookupData.Tables[0].Rows[Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.Move.UserField ] )];
						currRow[ "ADDR1"] = addressBlock[i].Fields [ USFields.Move.Name ];
						currRow[ "ADDR2"] = addressBlock[i].Fields [ USFields.Move.PrimaryAddress ];
						currRow[ "CITY"] = addressBlock[i].Fields [ USFields.Move.City ];
						currRow[ "STATE"] = addressBlock[i].Fields [ USFields.Move.State ];
						currRow[ "ZIP"] = addressBlock[i].Fields [ USFields.Move.Zip ];
						currRow[ "CARRT"] = addressBlock[i].Fields [ USFields.Move.CarrierRoute ];
						currRow[ "DPC"] = addressBlock[i].Fields [ USFields.Move.DPC ];
						currRow[ "LOT"] = addressBlock[i].Fields [ USFields.Move.LOT ];
						currRow[ "CASSVER"] = currRow["BILLKEY"];
						_ContactsValidated ++;
					}
				}
			}
		}

		/// <summary>
		/// Same position mapping as UpdateContactAddresses, writing the Seasonal* properties,
		/// setting SeasonalCASSVersion to ContactKey and counting in _SeasonalsValidated.
		/// </summary>
		private void UpdateSeasonalContactAddresses ( USAddressRecordBlock addressBlock , IContactCollection contactCollection , int indexStart )
		{
			for ( int i = 0 ; i < addressBlock.Count ; i ++ )
			{
				if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.CASS.CassErrorCode ] ) >= 491 )
				{
					IContact contact = (IContact) contactCollection[indexStart + i];
					contact.SeasonalAddressLine1 = (string) addressBlock[i].Fields [ USFields.CASS.Name ];
					contact.SeasonalAddressLine2 = (string) addressBlock[i].Fields [ USFields.CASS.PrimaryAddress ];
					contact.SeasonalCity = (string) addressBlock[i].Fields [ USFields.CASS.City ];
					contact.SeasonalState = (string) addressBlock[i].Fields [ USFields.CASS.State ];
					contact.SeasonalPostalCode = (string) addressBlock[i].Fields [ USFields.CASS.Zip ];
					contact.SeasonalCarrierRoute = (string) addressBlock[i].Fields [ USFields.CASS.CarrierRoute ];
					contact.SeasonalDeliveryPoint = (string) addressBlock[i].Fields [ USFields.CASS.DPC ];
					contact.SeasonalLineOfTravel = (string) addressBlock[i].Fields [ USFields.CASS.LOT ];
					contact.SeasonalCASSVersion = contact.ContactKey;
					_SeasonalsValidated ++;
				}
			}
		}

		/// <summary>
		/// Seasonal DataSet writer. cass mode mirrors the contact writer on the SEAS columns,
		/// including failure marks with SEASCASSVER 0 and status F. move mode finds rows by
		/// position indexStart + i and leaves failing rows untouched.
		/// </summary>
		private void UpdateSeasonalContactAddresses(USAddressRecordBlock addressBlock, DataSet lookupData, int indexStart, string type)
		{
			if (type == "cass")
			{
				for (int i = 0; i < addressBlock.Count; i++)
				{
					if (Convert.ToInt32((string)addressBlock[i].Fields[USFields.CASS.CassErrorCode]) >= 491)
					{
						DataRow currRow = lookupData.Tables[0].Rows[indexStart + i];
						currRow[ "SEASADDR1"] = addressBlock[i].Fields[USFields.CASS.Name];
						currRow[ "SEASADDR2"] = addressBlock[i].Fields[USFields.CASS.PrimaryAddress];
						currRow[ "SEASCITY"] = addressBlock[i].Fields[USFields.CASS.City];
						currRow[ "SEASSTATE"] = addressBlock[i].Fields[USFields.CASS.State];
						currRow[ "SEASZIP"] = addressBlock[i].Fields[USFields.CASS.Zip];
						currRow[ "SEASCARRT"] = addressBlock[i].Fields[USFields.CASS.CarrierRoute];
						currRow[ "SEASDPC"] = addressBlock[i].Fields[USFields.CASS.DPC];
						currRow[ "SEASLOT"] = addressBlock[i].Fields[USFields.CASS.LOT];
						currRow[ "SEASCASSVER"] = 1;
						currRow[ "SEASCASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
						currRow[ "SEASCASSVALIDATIONDESC"] = NullDefault.StringDefault;
						_SeasonalsValidated ++;
					}
					else
					{
						DataRow row = lookupData.Tables[0].Rows[indexStart + i];
						row[ "SEASCASSVER"] = 0;
						row[ "SEASCASSVALIDATIONSTATUS"] = "F";
						row[ "SEASCASSVALIDATIONDESC"] = addressBlock[i].Fields[USFields.CASS.ErrorText];
					}
				}
			}
			else if ( type == "move" )
			{
				for ( int i = 0 ; i < addressBlock.Count ; i ++ )
				{
					if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.Move.CassErrorCode ] ) >= 491 )
					{
						DataRow currRow = lookupData.Tables[0].Rows[indexStart + i];
						currRow[ "SEASADDR1"] = addressBlock[i].Fields [ USFields.Move.Name ];
						currRow[ "SEASADDR2"] = addressBlock[i].Fields [ USFields.Move.PrimaryAddress ];
						currRow[ "SEASCITY"] = addressBlock[i].Fields [ USFields.Move.City ];
						currRow[ "SEASSTATE"] = addressBlock[i].Fields [ USFields.Move.State ];
						currRow[ "SEASZIP"] = addressBlock[i].Fields [ USFields.Move.Zip ];
						currRow[ "SEASCARRT"] = addressBlock[i].Fields [ USFields.Move.CarrierRoute ];
						currRow[ "SEASDPC"] = addressBlock[i].Fields [ USFields.Move.DPC ];
						currRow[ "SEASLOT"] = addressBlock[i].Fields [ USFields.Move.LOT ];
						// In seasonal move mode, success stores CNTCTKEY in SEASCASSVER; the cass
						// branch above stores 1. Both count toward _SeasonalsValidated.
						currRow[ "SEASCASSVER"] = currRow["CNTCTKEY"];
						_SeasonalsValidated ++;
					}
				}
			}
		}
		
		/// <summary>
		/// Matches each returned move record to its row by key. The user field is a C or S prefix
		/// followed by CNTCTKEY, so C42 becomes the filter CNTCTKEY = 42 against moveData and S42
		/// the same filter against moveSeasonal. Any prefix other than C goes to the seasonal
		/// table. A filter that matches no row or more than one sets an ItemNotFound result. A
		/// later miss in the block overwrites an earlier one, and the remaining records are still
		/// processed.
		/// </summary>
		private Result UpdateMoveAddresses ( USAddressRecordBlock addressBlock , DataSet moveData , DataSet moveSeasonal , int indexStart )
		{
			Result result = Result.Success;

			for ( int i = 0 ; i < addressBlock.Count ; i ++ )
			{
				if ( Convert.ToInt32 ( (string) addressBlock[i].Fields [ USFields.Move.CassErrorCode ] ) >= 491 )
				{
					string userField = addressBlock[i].Fields [ USFields.Move.UserField ].ToString ();
					// Substring(1) drops the prefix and throws on an empty user field;
					// Convert.ToInt32 rejects non-numeric text with FormatException, so the filter
					// only ever holds a parsed integer and either failure ends ProcessMoves
					// through its general catch.
					string expression = "CNTCTKEY = " + Convert.ToInt32 ( userField.Substring ( 1 ) );

					if ( userField.StartsWith ( "C" ) )
					{
						DataRow[] rows = moveData.Tables[0].Select ( expression );

						if ( rows.Length == 1 )
						{
							DataRow currRow = rows[0];
							currRow[ "ADDR1"] = addressBlock[i].Fields [ USFields.Move.Name ];
							currRow[ "ADDR2"] = addressBlock[i].Fields [ USFields.Move.PrimaryAddress ];
							currRow[ "CITY"] = addressBlock[i].Fields [ USFields.Move.City ];
							currRow[ "STATE"] = addressBlock[i].Fields [ USFields.Move.State ];
							currRow[ "ZIP"] = addressBlock[i].Fields [ USFields.Move.Zip ];
							currRow[ "CARRT"] = addressBlock[i].Fields [ USFields.Move.CarrierRoute ];
							currRow[ "DPC"] = addressBlock[i].Fields [ USFields.Move.DPC ];
							currRow[ "LOT"] = addressBlock[i].Fields [ USFields.Move.LOT ];
							currRow[ "CASSVER"] = 1;
							currRow[ "CASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
							currRow[ "CASSVALIDATIONDESC"] = NullDefault.StringDefault;
							_ContactsValidated ++;
						} 
						else
						{
							result = new Result ( 0 , Errors.ItemNotFound , "Unable to locate the address record in the dataset" );
						}
					} 
					else
					{
						DataRow[] rows = moveSeasonal.Tables[0].Select ( expression );
						if ( rows.Length == 1 )
						{
							DataRow currRow = rows[0];
							currRow[ "SEASADDR1"] = addressBlock[i].Fields [ USFields.Move.Name ];
							currRow[ "SEASADDR2"] = addressBlock[i].Fields [ USFields.Move.PrimaryAddress ];
							currRow[ "SEASCITY"] = addressBlock[i].Fields [ USFields.Move.City ];
							currRow[ "SEASSTATE"] = addressBlock[i].Fields [ USFields.Move.State ];
							currRow[ "SEASZIP"] = addressBlock[i].Fields [ USFields.Move.Zip ];
							currRow[ "SEASCARRT"] = addressBlock[i].Fields [ USFields.Move.CarrierRoute ];
							currRow[ "SEASDPC"] = addressBlock[i].Fields [ USFields.Move.DPC ];
							currRow[ "SEASLOT"] = addressBlock[i].Fields [ USFields.Move.LOT ];
							currRow[ "SEASCASSVER"] = 1;
							currRow[ "SEASCASSVALIDATIONSTATUS"] = NullDefault.StringDefault;
							currRow[ "SEASCASSVALIDATIONDESC"] = NullDefault.StringDefault;
							_SeasonalsValidated ++;
						}
						else
						{
							result = new Result ( 0 , Errors.ItemNotFound , "Unable to locate the Seasonal address record in the Dataset" );
						}
					}
				} 
				else
				{
					// Failing records use the same key lookup and the same not-found results,
					// marking the row with version 0, status F and the Move error text instead of
					// changing its address.
					string userField = addressBlock[i].Fields [ USFields.Move.UserField ].ToString ();
					string expression = "CNTCTKEY = " + Convert.ToInt32 ( userField.Substring ( 1 ) );

					if ( userField.StartsWith ( "C" ) )
					{
						DataRow[] rows = moveData.Tables[0].Select ( expression );
						if ( rows.Length == 1 )
						{
							DataRow row = rows[0];
							row[ "CASSVER"] = 0;
							row[ "CASSVALIDATIONSTATUS"] = "F";
							row[ "CASSVALIDATIONDESC"] = addressBlock[i].Fields [ USFields.Move.ErrorText ];
						}
						else
						{
							result = new Result ( 0 , Errors.ItemNotFound , "Unable to locate the address record in the dataset" );
						}
					}
					else
					{
						DataRow[] rows = moveSeasonal.Tables[0].Select ( expression );
						if ( rows.Length == 1 )
						{
							DataRow row = rows[0];
							row[ "SEASCASSVER"] = 0;
							row[ "SEASCASSVALIDATIONSTATUS"] = "F";
							row[ "SEASCASSVALIDATIONDESC"] = addressBlock[i].Fields [ USFields.Move.ErrorText ];
						}
						else
						{
							result = new Result ( 0 , Errors.ItemNotFound , "Unable to locate the Seasonal address record in the Dataset" );
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Refills AddressBlock with one record per contact from indexStart up to indexEnd, clamped
		/// to the collection size, and returns the count added. For example, start 200 and end 300
		/// over 250 contacts returns 50. Clear runs first, so the block passed in only serves as a
		/// reusable container. Contact values go in unconverted, while the DataSet overload passes
		/// each column through GetStringValue.
		/// </summary>
		private int BuildAddressBlock ( int indexStart , int indexEnd , IContactCollection contactCollection, 
			USAddressFieldList Flds , ref USAddressRecordBlock AddressBlock )
		{
			if ( indexEnd > contactCollection.Count )
				indexEnd = contactCollection.Count;

			AddressBlock.Clear ();

			for ( int i = indexStart ; i < indexEnd ; i ++ )
			{
				IContact currContact = (IContact) contactCollection[i];
				USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
				tmpAddressRecord.Fields [ USFields.CASS.Name ] = currContact.AddressLine1;
				tmpAddressRecord.Fields [ USFields.CASS.PrimaryAddress ] = currContact.AddressLine2;
				tmpAddressRecord.Fields [ USFields.CASS.City ] = currContact.City;
				tmpAddressRecord.Fields [ USFields.CASS.State ] = currContact.State;
				tmpAddressRecord.Fields [ USFields.CASS.Zip ] = currContact.PostalCode;
				AddressBlock.Add ( tmpAddressRecord );
			}

			return indexEnd - indexStart;
		}

		/// <summary>
		/// DataSet builder where type chooses the fields filled. cass fills the five CASS input
		/// fields. move also tags the user field so results can be matched by key, and presort puts
		/// BILLKEY in the user field. Any other type leaves the block empty but still returns the
		/// clamped count.
		/// </summary>
		private int BuildAddressBlock ( int indexStart , int indexEnd , DataSet lookupData , 
			USAddressFieldList Flds , string type , ref USAddressRecordBlock AddressBlock )
		{
			if ( indexEnd > lookupData.Tables[0].Rows.Count )
				indexEnd = lookupData.Tables[0].Rows.Count;

			AddressBlock.Clear ();

			if ( type == "cass" )
			{
				for ( int i = indexStart ; i < indexEnd ; i ++ )
				{
					DataRow tempRow = lookupData.Tables[0].Rows[i];
					USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
					tmpAddressRecord.Fields [ USFields.CASS.Name ] = CASSHelper.GetStringValue ( tempRow["ADDR1"] );
					tmpAddressRecord.Fields [ USFields.CASS.PrimaryAddress ] = CASSHelper.GetStringValue ( tempRow["ADDR2"] );
					tmpAddressRecord.Fields [ USFields.CASS.City ] = CASSHelper.GetStringValue ( tempRow["CITY"] );
					tmpAddressRecord.Fields [ USFields.CASS.State ] = CASSHelper.GetStringValue ( tempRow["STATE"] );
					tmpAddressRecord.Fields [ USFields.CASS.Zip ] = CASSHelper.GetStringValue ( tempRow["ZIP"] );
					AddressBlock.Add ( tmpAddressRecord );
				}
			}
			else if ( type == "move" )
			{
				for ( int i = indexStart ; i < indexEnd ; i ++ )
				{
					DataRow tempRow = lookupData.Tables[0].Rows[i];
					USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
					// The C prefix marks the main table; BuildSeasonalAddressBlock uses S with the
					// same key, and UpdateMoveAddresses reads the prefix back to choose the table
					// to search.
					tmpAddressRecord.Fields [ USFields.Move.UserField ] = "C" + tempRow["CNTCTKEY"].ToString ();
					tmpAddressRecord.Fields [ USFields.Move.Name ] = CASSHelper.GetStringValue ( tempRow["ADDR1"] );
					tmpAddressRecord.Fields [ USFields.Move.PrimaryAddress ] = CASSHelper.GetStringValue ( tempRow["ADDR2"] );
					tmpAddressRecord.Fields [ USFields.Move.City ] = CASSHelper.GetStringValue ( tempRow["CITY"] );
					tmpAddressRecord.Fields [ USFields.Move.State ] = CASSHelper.GetStringValue ( tempRow["STATE"] );
					tmpAddressRecord.Fields [ USFields.Move.Zip ] = CASSHelper.GetStringValue ( tempRow["ZIP"] );
					AddressBlock.Add ( tmpAddressRecord );
				}
			}
			else if ( type == "presort" )
			{
				for ( int i = indexStart ; i < indexEnd ; i ++ )
				{
					DataRow tempRow = lookupData.Tables[0].Rows[i];
					USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
					// This branch reads upper-case BILLKEY and ADDR columns, while the
					// BuildPresortAddressBlock overload used by MailPresort reads mixed-case
					// BillKey and AddressLine columns.
					tmpAddressRecord.Fields [ USFields.Presort.UserField ] = ( tempRow["BILLKEY"].ToString () );
					tmpAddressRecord.Fields [ USFields.Presort.Name ] = CASSHelper.GetStringValue ( tempRow["ADDR1"] );
					tmpAddressRecord.Fields [ USFields.Presort.PrimaryAddress ] = CASSHelper.GetStringValue ( tempRow["ADDR2"] );
					tmpAddressRecord.Fields [ USFields.Presort.City ] = CASSHelper.GetStringValue ( tempRow["CITY"] );
					tmpAddressRecord.Fields [ USFields.Presort.State ] = CASSHelper.GetStringValue ( tempRow["STATE"] );
					tmpAddressRecord.Fields [ USFields.Presort.Zip ] = CASSHelper.GetStringValue ( tempRow["ZIP"] );
					AddressBlock.Add ( tmpAddressRecord );
				}

			}

			return indexEnd - indexStart;
		}

		/// <summary>
		/// Presort builder over the upper-case columns that filters on CASSVER. Only rows where
		/// CASSVER converts to a value above 1 and unequal to NullDefault.IntDefault are sent; each
		/// other row's BILLKEY goes into exceptionList. A row certified by UpdateBillAddresses
		/// carries its BILLKEY in CASSVER and passes when that key is above 1, while CASSVER 0 or 1
		/// lands in the list. The return counts rows examined, not records added.
		/// </summary>
		private int BuildPresortAddressBlock ( int indexStart , int indexEnd , DataSet lookupData , 
			USAddressFieldList Flds , ref USAddressRecordBlock AddressBlock, ref ArrayList exceptionList )
		{
			if ( indexEnd > lookupData.Tables[0].Rows.Count )
				indexEnd = lookupData.Tables[0].Rows.Count;

			AddressBlock.Clear ();

			for ( int i = indexStart ; i < indexEnd ; i ++ )
			{
				DataRow tempRow = lookupData.Tables[0].Rows[i];
				if ( tempRow["CASSVER"] != null && Convert.ToInt32 ( tempRow["CASSVER"] ) != NullDefault.IntDefault &&
					Convert.ToInt32 ( tempRow["CASSVER"] ) > 1)
				{
					USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
					tmpAddressRecord.Fields [ USFields.Presort.UserField ] = ( tempRow["BILLKEY"].ToString () );
					tmpAddressRecord.Fields [ USFields.Presort.Name ] = CASSHelper.GetStringValue ( tempRow["ADDR1"] );
					tmpAddressRecord.Fields [ USFields.Presort.PrimaryAddress ] = CASSHelper.GetStringValue ( tempRow["ADDR2"] );
					tmpAddressRecord.Fields [ USFields.Presort.City ] = CASSHelper.GetStringValue ( tempRow["CITY"] );
					tmpAddressRecord.Fields [ USFields.Presort.State ] = CASSHelper.GetStringValue ( tempRow["STATE"] );
					tmpAddressRecord.Fields [ USFields.Presort.Zip ] = CASSHelper.GetStringValue ( tempRow["ZIP"] );
					AddressBlock.Add ( tmpAddressRecord );
				}
				else
				{
					exceptionList.Add ( Convert.ToInt32 ( tempRow["BILLKEY"] ) );
				}
			}

			return indexEnd - indexStart;
		}

		/// <summary>
		/// Builds presort records from the mixed-case columns MailPresort works with, putting
		/// BillKey in the user field so StoreRetrievedBlock can recover it; every row in range is
		/// sent without filtering.
		/// </summary>
		private int BuildPresortAddressBlock ( int indexStart , int indexEnd , DataSet lookupData , 
			USAddressFieldList Flds , ref USAddressRecordBlock AddressBlock)
		{
			if ( indexEnd > lookupData.Tables[0].Rows.Count )
				indexEnd = lookupData.Tables[0].Rows.Count;

			AddressBlock.Clear ();

			for ( int i = indexStart; i < indexEnd; i++ )
			{
				DataRow tempRow = lookupData.Tables[0].Rows[i];
				USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
				tmpAddressRecord.Fields [ USFields.Presort.UserField ] = tempRow["BillKey"].ToString ();
				tmpAddressRecord.Fields [ USFields.Presort.Name ] = CASSHelper.GetStringValue ( tempRow["AddressLine1"] );
				tmpAddressRecord.Fields [ USFields.Presort.PrimaryAddress ] = CASSHelper.GetStringValue ( tempRow["AddressLine2"] );
				tmpAddressRecord.Fields [ USFields.Presort.City ] = CASSHelper.GetStringValue ( tempRow["City"] );
				tmpAddressRecord.Fields [ USFields.Presort.State ] = CASSHelper.GetStringValue ( tempRow["State"] );
				tmpAddressRecord.Fields [ USFields.Presort.Zip ] = CASSHelper.GetStringValue ( tempRow["PostalCode"] );
				AddressBlock.Add ( tmpAddressRecord );
			}

			return indexEnd - indexStart;
		}

		/// <summary>
		/// Same slicing, clamping and clearing as BuildAddressBlock, filling the CASS fields from
		/// the Seasonal* properties.
		/// </summary>
		private int BuildSeasonalAddressBlock ( int indexStart , int indexEnd , IContactCollection contactCollection, 
			USAddressFieldList Flds , ref USAddressRecordBlock AddressBlock )
		{
			if ( indexEnd > contactCollection.Count )
				indexEnd = contactCollection.Count;

			AddressBlock.Clear ();

			for ( int i = indexStart ; i < indexEnd ; i ++ )
			{
				IContact currContact = (IContact) contactCollection[i];
				USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
				tmpAddressRecord.Fields [ USFields.CASS.Name ] = currContact.SeasonalAddressLine1;
				tmpAddressRecord.Fields [ USFields.CASS.PrimaryAddress ] = currContact.SeasonalAddressLine2;
				tmpAddressRecord.Fields [ USFields.CASS.City ] = currContact.SeasonalCity;
				tmpAddressRecord.Fields [ USFields.CASS.State ] = currContact.SeasonalState;
				tmpAddressRecord.Fields [ USFields.CASS.Zip ] = currContact.SeasonalPostalCode;
				AddressBlock.Add ( tmpAddressRecord );
			}

			return indexEnd - indexStart;
		}

		/// <summary>
		/// Seasonal DataSet builder: cass reads the SEAS columns, and move also tags the user field
		/// with S plus CNTCTKEY so UpdateMoveAddresses searches moveSeasonal. There is no presort
		/// branch, so any other type gives an empty block.
		/// </summary>
		private int BuildSeasonalAddressBlock ( int indexStart , int indexEnd , DataSet lookupData , 
			USAddressFieldList Flds , string type , ref USAddressRecordBlock AddressBlock )
		{
			if ( indexEnd > lookupData.Tables[0].Rows.Count )
				indexEnd = lookupData.Tables[0].Rows.Count;

			AddressBlock.Clear ();

			if ( type == "cass" )
			{
				for ( int i = indexStart ; i < indexEnd ; i ++ )
				{
					DataRow tempRow = lookupData.Tables[0].Rows[i];
					USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
					tmpAddressRecord.Fields [ USFields.CASS.Name ] = CASSHelper.GetStringValue ( tempRow["SEASADDR1"] );
					tmpAddressRecord.Fields [ USFields.CASS.PrimaryAddress ] = CASSHelper.GetStringValue ( tempRow["SEASADDR2"] );
					tmpAddressRecord.Fields [ USFields.CASS.City ] = CASSHelper.GetStringValue ( tempRow["SEASCITY"] );
					tmpAddressRecord.Fields [ USFields.CASS.State ] = CASSHelper.GetStringValue ( tempRow["SEASSTATE"] );
					tmpAddressRecord.Fields [ USFields.CASS.Zip ] = CASSHelper.GetStringValue ( tempRow["SEASZIP"] );
					AddressBlock.Add ( tmpAddressRecord );
				}
			}
			else if ( type == "move" )
			{
				for ( int i = indexStart ; i < indexEnd ; i ++ )
				{
					DataRow tempRow = lookupData.Tables[0].Rows[i];
					USAddressRecord tmpAddressRecord = new USAddressRecord ( Flds );
					tmpAddressRecord.Fields [ USFields.Move.UserField ] = "S" + tempRow["CNTCTKEY"].ToString ();
					tmpAddressRecord.Fields [ USFields.Move.Name ] = CASSHelper.GetStringValue ( tempRow["SEASADDR1"] );
					tmpAddressRecord.Fields [ USFields.Move.PrimaryAddress ] = CASSHelper.GetStringValue ( tempRow["SEASADDR2"] );
					tmpAddressRecord.Fields [ USFields.Move.City ] = CASSHelper.GetStringValue ( tempRow["SEASCITY"] );
					tmpAddressRecord.Fields [ USFields.Move.State ] = CASSHelper.GetStringValue ( tempRow["SEASSTATE"] );
					tmpAddressRecord.Fields [ USFields.Move.Zip ] = CASSHelper.GetStringValue ( tempRow["SEASZIP"] );
					AddressBlock.Add ( tmpAddressRecord );
				}
			}

			return indexEnd - indexStart;
		}

		/// <summary>
		/// Builds a new list on each call holding the five CASS fields that the Build*Block helpers
		/// fill on the CASS paths.
		/// </summary>
		private USAddressFieldList GetInputFieldList()
		{
			USAddressFieldList inputFieldList = new USAddressFieldList();
			inputFieldList += USFields.CASS.Name;
			inputFieldList += USFields.CASS.PrimaryAddress;
			inputFieldList += USFields.CASS.City;
			inputFieldList += USFields.CASS.State;
			inputFieldList += USFields.CASS.Zip;
			return inputFieldList;
		}

		// we need the address for display and the car rt and LOT for our database
		private USAddressFieldList GetOutputFieldList()
		{
			// Every CASS writer reads CassErrorCode to decide success and copies ErrorText on
			// failures, so both must stay in this list along with the address and routing fields.
			USAddressFieldList outputFieldList = new USAddressFieldList();
			outputFieldList += USFields.CASS.Name;
			outputFieldList += USFields.CASS.PrimaryAddress;
			outputFieldList += USFields.CASS.City;
			outputFieldList += USFields.CASS.State;
			outputFieldList += USFields.CASS.Zip;
			outputFieldList += USFields.CASS.CarrierRoute;
			outputFieldList += USFields.CASS.LOT;
			outputFieldList += USFields.CASS.DPC;
			outputFieldList += USFields.CASS.CassErrorCode;
			outputFieldList += USFields.CASS.ErrorText;
			return outputFieldList;
		}

		/// <summary>
		/// Appends to the lists passed in rather than replacing them, so anything already in them
		/// stays. UserField is in both lists so the C or S key tag comes back with each record.
		/// CassErrorCode and ErrorText appear only in the output for UpdateMoveAddresses to read.
		/// </summary>
		private void BuildMoveFieldLists(ref USAddressFieldList InputFlds, ref USAddressFieldList OutputFlds)
		{
			InputFlds = InputFlds + USFields.Move.UserField;
			InputFlds = InputFlds + USFields.Move.MoveMarker;
			InputFlds = InputFlds + USFields.Move.RecordID;
			InputFlds = InputFlds + USFields.Move.Name;
			InputFlds = InputFlds + USFields.Move.PrimaryAddress;
			InputFlds = InputFlds + USFields.Move.City;
			InputFlds = InputFlds + USFields.Move.State;
			InputFlds = InputFlds + USFields.Move.Zip;
			OutputFlds = OutputFlds + USFields.Move.UserField;
			OutputFlds = OutputFlds + USFields.Move.MoveMarker;
			OutputFlds = OutputFlds + USFields.Move.RecordID;
			OutputFlds = OutputFlds + USFields.Move.Name;
			OutputFlds = OutputFlds + USFields.Move.PrimaryAddress;
			OutputFlds = OutputFlds + USFields.Move.City;
			OutputFlds = OutputFlds + USFields.Move.State;
			OutputFlds = OutputFlds + USFields.Move.Zip;
			OutputFlds = OutputFlds + USFields.Move.CarrierRoute;
			OutputFlds = OutputFlds + USFields.Move.LOT;
			OutputFlds = OutputFlds + USFields.Move.DPC;
			OutputFlds = OutputFlds + USFields.Move.CassErrorCode;
			OutputFlds = OutputFlds + USFields.Move.ErrorText;
		}

		/// <summary>
		/// Replaces both lists with new ones, so whatever the caller passed is discarded; UserField
		/// is in input and output so the bill key travels through the sort, and Name through Zip
		/// come back for StoreRetrievedBlock.
		/// </summary>
		private void BuildPresortFieldList(ref USAddressFieldList inputFields, ref USAddressFieldList outputFields)
		{
			inputFields = new USAddressFieldList();
			inputFields = inputFields + USFields.Presort.MarkPresort;
			inputFields = inputFields + USFields.Presort.UserField;
			inputFields = inputFields + USFields.Presort.Name;
			inputFields = inputFields + USFields.Presort.PrimaryAddress;
			inputFields = inputFields + USFields.Presort.City;
			inputFields = inputFields + USFields.Presort.State;
			inputFields = inputFields + USFields.Presort.Zip;

			outputFields = new USAddressFieldList();
			outputFields = outputFields + USFields.Presort.UserField;
			outputFields = outputFields + USFields.Presort.PresortBarCode;
			outputFields = outputFields + USFields.Presort.PresortZip;
			outputFields = outputFields + USFields.Presort.PresortErrorCode;
			outputFields = outputFields + USFields.Presort.PresortAddressOrder;
			outputFields = outputFields + USFields.Presort.PresortValidAddress;
			outputFields = outputFields + USFields.Presort.Name;
			outputFields = outputFields + USFields.Presort.PrimaryAddress;
			outputFields = outputFields + USFields.Presort.City;
			outputFields = outputFields + USFields.Presort.State;
			outputFields = outputFields + USFields.Presort.Zip;
		}

		/// <summary>
		/// Configures a CASSAssembly for one batch: the address property is emptied before
		/// PrepareTask, every option is set after it, and ValidateProperties runs last. recordCount
		/// is the full input size, while recordBlockCount is the per-Update block size, 100 from
		/// every caller here.
		/// </summary>
		private void SetupCASSAssembly(CASSAssembly batchCertifier , USAddressFieldList inputFieldList , 
			USAddressFieldList outputFieldList , int recordBlockCount , int recordCount)
		{
			int cassMaximumLevel = 2;
			// menuDefaultIndex supplies the value for many unrelated options below, so changing it
			// changes all of them at once.
			int menuDefaultIndex = 0;
			batchCertifier.SetProperty ( USProperties.CASS.IPAddress , string.Empty );
			batchCertifier.PrepareTask ();
			batchCertifier.SetProperty ( USProperties.CASS.OutputSuiteBarCode , false );
			batchCertifier.SetProperty ( USProperties.CASS.UseNonUpdateFile , false );
			batchCertifier.SetProperty ( USProperties.CASS.UseElotSort , true );
			batchCertifier.SetProperty ( USProperties.CASS.ReturnShortStreetAbbr , 1 );
			batchCertifier.SetProperty ( USProperties.CASS.CalculateDataQualityStar , false );
			batchCertifier.SetProperty ( USProperties.CASS.OutputCassMajor , cassMaximumLevel );
			batchCertifier.SetProperty ( USProperties.CASS.MenuDrawerOption , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.NewZipCadence , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.UseContentPercentage , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.UseLatinLanguage , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.UseHawaiianLanguage , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.UseSpanishLanguage , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.StartPrivateMailbox , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.StartRRHC , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.NumberOfColumns , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.UseSDApad , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.UseFrenchLanguage , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.UseExtendedOptions , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.MenuDrawerOption , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.MenuDrawerOption , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.MenuDrawerOption , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.MenuDrawerOption , menuDefaultIndex );
			batchCertifier.SetProperty ( USProperties.CASS.RecordBlockCount , recordBlockCount );
			batchCertifier.SetProperty ( USProperties.CASS.RecordCount , recordCount );

			batchCertifier.SetProperty ( USProperties.CASS.InputFlds , inputFieldList );
			batchCertifier.SetProperty ( USProperties.CASS.OutputFlds , outputFieldList );
			batchCertifier.ValidateProperties ();
		}

		/// <summary>
		/// Configures the presort engine in the same order: empty address before PrepareTask,
		/// options after, ValidateProperties last. TotalRecordCount receives every input row, and
		/// SortBlockCount and RecordBlockCount both take the block size. ReturnShortStreetAbbr is
		/// set through the CASS property key to 0 here, where SetupCASSAssembly passes 1.
		/// </summary>
		private void SetupPresortAssembly(PRESORTAssembly objPresort , USAddressFieldList inputFieldList , 
			USAddressFieldList outputFieldList , int recordBlockCount , int recordCount, string templateToUse)
		{
			objPresort.SetProperty ( USProperties.Presort.IPAddress , string.Empty );
			objPresort.PrepareTask ();
			objPresort.SetProperty ( USProperties.Presort.UseTemplate , templateToUse );
			objPresort.SetProperty ( USProperties.Presort.OutofOrderSortForAdPrep , false );
			objPresort.SetProperty ( USProperties.Presort.KeepSequenceNumber , true );
			objPresort.SetProperty ( USProperties.Presort.UseFullServicePresort , false );
			objPresort.SetProperty ( USProperties.CASS.ReturnShortStreetAbbr , 0 );
			objPresort.SetProperty ( USProperties.Presort.OutputBarCodeOverTag , false );
			objPresort.SetProperty ( USProperties.Presort.CustomerName , "Sample Code Test" );
			objPresort.SetProperty ( USProperties.Presort.TotalRecordCount , recordCount );
			objPresort.SetProperty ( USProperties.Presort.RecordsPerPallet , 2 );
			objPresort.SetProperty ( USProperties.Presort.SortBlockCount , recordBlockCount );
			objPresort.SetProperty ( USProperties.Presort.RecordBlockCount , recordBlockCount );
			objPresort.SetProperty ( USProperties.Presort.InputFlds , inputFieldList );
			objPresort.SetProperty ( USProperties.Presort.OutputFlds , outputFieldList );
			objPresort.ValidateProperties ();
		}

		#endregion Methods
	}
}
