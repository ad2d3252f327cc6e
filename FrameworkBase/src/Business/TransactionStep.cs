using System;
using System.Data;
using FrameworkBase.Business.DataPortal;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Transaction Step
	/// </summary>
	[Serializable]
	public class TransactionStep
	{
		private DataPortalParameter[]	_DataPortalParameters;
		private int						_index;

		/// <summary>
		/// Constructor from a portable object
		/// </summary>
		/// <param name="aDataPortableObject">Onject implementing IdataPortaleObject</param>
		/// <param name="aCommand">Command associated to the object</param>
		public TransactionStep(IDataPortableObject aDataPortableObject, DataPortalCommand aCommand)
		{
			// The portable object reports which of its parameters carries its key; _index holds
			// that position and may fall outside the array.
			_DataPortalParameters = aDataPortableObject.DataPortalParametersGet( aCommand, out _index );
		}

		/// <summary>
		/// Constructor from sql command
		/// </summary>
		/// <param name="aCommand">Command parameters</param>
		/// <param name="aCommandText">Sql command</param>
		/// <param name="aCommandType">Text or Stored procedure</param>
		/// <param name="aDBParameters">Parmaeters associated to the command</param>
		/// <param name="aResultProcess">Application delegate for creating a new object instance</param>
		public TransactionStep(DataPortalCommand aCommand, string aCommandText, CommandType aCommandType, DBParameterCollection aDBParameters, DataPortalResultProcess aResultProcess)
		{
			// A command-built step has one parameter and _index keeps its default 0, so another
			// step's ForeignKeySet takes the key from this single parameter.
			_DataPortalParameters = new DataPortalParameter[]{new DataPortalParameter( aCommand, aCommandText, aCommandType, aDBParameters, aResultProcess )};
		}

		/// <summary>
		/// Set foreing key content
		/// </summary>
		/// <param name="aForeignKeyName">Foreign key name</param>
		/// <param name="aForeignKeyParameter">Foreign key parameter</param>
		public void ForeignKeySet(string aForeignKeyName, TransactionStep aForeignKeyParameter)
		{
			// A step whose index is negative or past the end has no key to give; the call returns
			// silently and local parameters stay unchanged.
			if ( aForeignKeyParameter._index < 0 || aForeignKeyParameter._index >= aForeignKeyParameter.DataPortalParameters.Length )
				return;

			DataPortalParameter lForeignParameter = aForeignKeyParameter.DataPortalParameters[ aForeignKeyParameter._index ];
			// Every local parameter gets the same foreign parameter; a step with three parameters
			// sets the key on all three.
			foreach ( DataPortalParameter lLocalParameter in DataPortalParameters )
				lLocalParameter.ForeignKeySet( aForeignKeyName, lForeignParameter );
		}

		/// <summary>
		/// Get a collection of DataPortable parameters
		/// </summary>
		public DataPortalParameter[] DataPortalParameters { get { return _DataPortalParameters; } }
	}
}
