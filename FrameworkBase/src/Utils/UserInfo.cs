/*
 * An immutable record of a user's name, login permission and local administrator and local user
 * flags. The single-argument constructor sets only the login flag, so the name stays null and both
 * local flags stay false.
 */
namespace FrameworkBase.Utils
{
  public class UserInfo
  {
    private readonly bool _CanLogin;
    private readonly string _UserName;
    private readonly bool _IsLocalAdmin = false;
    private readonly bool _IsLocalUser = false;

    public UserInfo(bool aCanLogin)
    {
      _CanLogin = aCanLogin;
    }

    public UserInfo(string aUserName, bool aCanLogin, bool aIsLocalAdmin, bool aIsLocalUser)
    {
      _CanLogin = aCanLogin;
      _IsLocalAdmin = aIsLocalAdmin;
      _IsLocalUser = aIsLocalUser;
      _UserName = aUserName;
    }

    public bool CanLogin
    {
      get
      {
        return _CanLogin;
      }
    }

    public bool IsLocalAdmin
    {
      get
      {
        return _IsLocalAdmin;
      }
    }

    public bool IsLocalUser
    {
      get
      {
        return _IsLocalUser;
      }
    }

    public string UserName
    {
      get
      {
        return _UserName;
      }
    }
  }
}
