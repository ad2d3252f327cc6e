namespace FrameworkBase.Business.DataPortal
{
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Reflection;

    using FrameworkBase.Exceptions;
    using FrameworkBase.Utils;

	/// <summary>
	/// Trida pro načítání a ukládání objektů.
	/// </summary>
	public class DataPortalLocal : DataPortalBase
	{
		private			 		DataPortalDbType	_dbType;

        /// <summary>
		/// Vrátí IDbConnection pro připojení do databáze.
		/// </summary>
		/// <returns></returns>
		internal IDbConnection ConnectionGet()
		{
			// Uses the type captured in the constructor together with whatever ConnectionString
			// holds at the moment of the call.
			return ConnectionGet(_dbType, this.ConnectionString);
		}
		/// <summary>
		/// Vrátí IDbConnection pro připojení do databáze s nastaveným typem databáze a řetězcem pro připojení.
		/// </summary>
		/// <param name="aDBType">Typ databáze pro připojení.</param>
		/// <param name="aConnectionString">Řetezec pro připojení.</param>
		/// <returns></returns>
		internal IDbConnection ConnectionGet(DataPortalDbType aDBType, string aConnectionString)
		{
			// Only Sql and OleDb are mapped. Any other value throws a developer-kind exception
			// instead of returning null. The connection comes back unopened, and the caller is
			// responsible for opening and disposing it.
			switch (aDBType)
			{
				case DataPortalDbType.Sql:
					return new SqlConnection(aConnectionString);

				case DataPortalDbType.OleDb:
					return new OleDbConnection(aConnectionString);

				default:
					throw new ExceptionDataPortal(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Data Portal DbType " + aDBType + " not supported", ExceptionKind.ekDeveloper);
			}
		}

		/// <summary>
		/// Implementace executeru pro lokální data portal.
		/// </summary>
		protected internal override IDataPortalExecuter Executer
		{
			get
			{
				return DataPortalExecuterLocal.Instance;
			}
		}

		/// <summary>
		/// Konstruktror vyžadující typ databáze a string pro připojení.
		/// </summary>
		/// <param name="aDataPortalDescription">Deskriptor definující typ Data Portalu.</param>
		public DataPortalLocal(DataPortalDescription aDataPortalDescription) : base(aDataPortalDescription)
		{
			// The database type is fixed for the lifetime of this portal. A later change to the
			// description object is not seen here.
			_dbType			= aDataPortalDescription.DbType;
		}
	}
}
