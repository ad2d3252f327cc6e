namespace FrameworkBase.Data {
  /// <summary>
  ///   <para>
  ///     Holds information about database connection string.
  ///   </para>
  /// </summary>
  public static class SQLConnectionInfo {
    /// <summary>
    ///   Returns the database connection string.
    /// </summary>
    public static string ConnectionStringGet(string aServer, bool aUseWindowsAuthentication, string aLogin, string aPassword,
      string aDatabase) {
      // With Windows authentication, aLogin and aPassword are ignored and the connection uses
      // SSPI.
      return (
        aUseWindowsAuthentication ? "Data Source=" + aServer + ";Initial Catalog=" + aDatabase + ";Integrated Security=SSPI;" :
          "Data Source=" + aServer + ";Initial Catalog=" + aDatabase + ";User Id=" + aLogin + ";Password=" + aPassword + ";"
      );
    }

    /// <summary>
    ///   Returns the database connection string with hidden Login and Password.
    /// </summary>
    public static string ConnectionStringHiddenGet(string aServer, bool aUseWindowsAuthentication, string aLogin, string aPassword,
      string aDatabase) {
      // Same layout as ConnectionStringGet with credentials masked, e.g. server S and database D
      // give "Data Source=S;Initial Catalog=D;User Id=(hidden);Password=(hidden);".
      return (
        aUseWindowsAuthentication ? "Data Source=" + aServer + ";Initial Catalog=" + aDatabase + ";Integrated Security=SSPI;" :
          "Data Source=" + aServer + ";Initial Catalog=" + aDatabase + ";User Id=(hidden);Password=(hidden);"
      );
    }

  }
}
