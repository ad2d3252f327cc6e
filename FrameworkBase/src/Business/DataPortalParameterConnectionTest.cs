namespace FrameworkBase.Business
{
    using System;

    using FrameworkBase.Data;

	/// <summary>
	/// Parametr pro test připojení do databáze přes data portal.
	/// </summary>
	[Serializable]
	public class DataPortalParameterConnectionTest : XmlSerializableBase
	{
		/// <summary>
		/// The parameterless constructor and public setters let a serializer rebuild this object.
		/// Built that way, ConnectionString is null and DBType holds the enum's default value until
		/// they are set.
		/// </summary>
		private string					_ConnectionString;
		private DataPortalDbType		_DBType;

		/// <summary>
		/// Default konstruktor.
		/// </summary>
		public DataPortalParameterConnectionTest()
		{
		}
		/// <summary>
		/// Konstruktor s typem databáze a řetězcem pro připojení.
		/// </summary>
		/// <param name="aDBType">Typ databáze.</param>
		/// <param name="aConnectionString">Řetězec pro připojení.</param>
		public DataPortalParameterConnectionTest(DataPortalDbType aDBType, string aConnectionString)
		{
			// Both values are stored unchecked. Nothing here validates the connection string
			// against the database type.
			_DBType					= aDBType;
			_ConnectionString		= aConnectionString;
		}

		/// <summary>
		/// Vrací, nastavuje řetězec pro připojení.
		/// </summary>
		public string ConnectionString
		{
			get
			{
				return _ConnectionString;
			}
			set
			{
				_ConnectionString		= value;
			}
		}
		/// <summary>
		/// Vrací, nastavuje typ databáze.
		/// </summary>
		public DataPortalDbType DBType
		{
			get
			{
				return _DBType;
			}
			set
			{
				_DBType					= value;
			}
		}
	}
}
