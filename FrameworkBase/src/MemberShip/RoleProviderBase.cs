/*
 * Adapts the ASP.NET RoleProvider contract onto two caller-chosen collection types, one of users
 * and one of roles, each created lazily per provider instance. Each override finds users by name
 * through the Users indexer and roles through the Roles indexer, then reads or changes membership
 * on the returned IUser or IRole objects. Assignment and removal go through IUser, and creation
 * and deletion through IRole.Save and IRole.Delete.
 */
namespace FrameworkBase.MemberShip
{
	using System;
    using System.Configuration.Provider;
    using System.Web.Security;
	using System.Collections.Generic;
	using FrameworkBase.MemberShip.Interfaces;
	using FrameworkBase.Exceptions;

    public class RoleProviderBase<TUsers, TRoles> : RoleProvider where TUsers : class, IUsers, new() where TRoles : class, IRoles, new()
    {
		#region Private field

		private string _ApplicationName;
		private TRoles _Roles;
		private TUsers _Users;

		#endregion

		#region Public properties

		/// <summary>
		/// Created with new() on first read and reused afterwards, so every override in this
		/// instance works on the same roles collection.
		/// </summary>
		public TRoles Roles
		{
			get
			{
				if (_Roles == null)
					_Roles = new TRoles();
				return _Roles;
			}
		}

		public TUsers Users
		{
			get
			{
				if (_Users == null)
					_Users = new TUsers();
				return _Users;
			}
		}

		#endregion

		#region Public overriden methods

		/// <summary>
		/// Applies every user to every role, user by user: two user names and three role names give
		/// six ToRoleAssign calls.
		/// </summary>
		public override void AddUsersToRoles(string[] aUserNames, string[] aRoleNames)
        {
			foreach (string _sUserName in aUserNames)
				foreach (string _sRoleName in aRoleNames)
					Users[_sUserName].ToRoleAssign(Roles[_sRoleName]);
        }

        public override void CreateRole(string aRoleName)
        {
            // An existing role name is ignored silently instead of raising an error.
            if (!(RoleExists(aRoleName)))
            {
				IRole _newRole;
				_newRole = (IRole)Roles.New();
				_newRole.Name = aRoleName;
				_newRole.Save();
            }
        }

        /// <summary>
        /// Returns false when the role is absent. When aThrowOnPopulatedRole is false, a role that
        /// still has users is deleted regardless.
        /// </summary>
        public override bool DeleteRole(string aRoleName, bool aThrowOnPopulatedRole)
        {
            if (RoleExists(aRoleName))
            {
				IRole _roleToDelete;
				_roleToDelete = Roles[aRoleName];
				if (_roleToDelete.Users.Count > 0 && aThrowOnPopulatedRole)
					throw new ExceptionFramework("Role cannot be deleted because there are users assigned to.");
				_roleToDelete.Delete();
                return true;
            }
            else
                return false;
        }

        public override string[] FindUsersInRole(string aRoleName, string aUserNameToMatch)
        {
			throw new Exception("The method or operation is not implemented.");
        }

        public override string[] GetAllRoles()
        {
			List<string> _slRoles = new List<string>();
			// Enumeration yields DictionaryEntry items, and each Value is cast to IRole to read
			// its name.
			foreach (System.Collections.DictionaryEntry _de in Roles)
				_slRoles.Add(((IRole)_de.Value).Name);
			return _slRoles.ToArray();
        }

        public override string[] GetRolesForUser(string aUserName)
        {
			IUser _userName;
			List<string> _slRoles;
			_userName = Users[aUserName];
			_slRoles = new List<string>();
			foreach (System.Collections.DictionaryEntry de in _userName.Roles)
				_slRoles.Add(((IRole)de.Value).Name);

			return _slRoles.ToArray();
        }

        public override string[] GetUsersInRole(string aRoleName)
        {
			IRole _roleName;
			List<string> _slUsers;
			_roleName = Roles[aRoleName];
			_slUsers = new List<string>();
			foreach (System.Collections.DictionaryEntry de in _roleName.Users)
				_slUsers.Add(((IUser)de.Value).Login);
			return _slUsers.ToArray();
        }

        public override bool IsUserInRole(string aUserName, string aRoleName)
        {
			IUser _userNameImpl = Users[aUserName];

			foreach (System.Collections.DictionaryEntry de in _userNameImpl.Roles)
				if (String.Compare(((IRole)de.Value).Name, aRoleName, StringComparison.OrdinalIgnoreCase) == 0)
					return true;

			return false;
        }

        public override void RemoveUsersFromRoles(string[] aUserNames, string[] aRoleNames)
        {
			foreach (string _sUserName in aUserNames)
				foreach (string _sRoleName in aRoleNames)
					Users[_sUserName].FromRoleRemove(Roles[_sRoleName]);
        }

        public override bool RoleExists(string aRoleName)
        {
			// Existence means the Roles indexer returned a non-null object for the name.
			return Roles[aRoleName] != null;
        }

        /// <summary>
        /// Stored and returned only; no other member of this class reads it.
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                return _ApplicationName; 
            }
            set	
			{
				_ApplicationName = value;
			}
		}

		#endregion
    }
}
