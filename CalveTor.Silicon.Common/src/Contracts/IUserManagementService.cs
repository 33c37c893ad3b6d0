using System;
using System.Collections.Generic;
using CalveTor.Potassium.Data;
using CalveTor.Silicon.Common.Contracts.Dtos;

namespace CalveTor.Silicon.Common.Contracts
{
    /// <summary>
    /// Access to the users stored on the device and to the one currently logged in.
    /// </summary>
    public interface IUserManagementService
    {
        #region Properties
        /// <summary>
        /// True while RefreshStockyards is running, so callers can avoid starting a second refresh.
        /// </summary>
        bool IsBusyRefreshingStockyards { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Refresh yards for the logged in user asynchronously.
        /// </summary>
        System.Threading.Tasks.Task RefreshStockyards();

        /// <summary>
        /// Gets the logged in user
        /// </summary>
        User GetLoggedInUser();

        /// <summary>
        /// Based on the userId, return the <see cref="User"/> object.
        /// </summary>
        /// <param name="userId">User identifier.</param>
        User GetUser(Guid userId);

        /// <summary>
        /// Return all registeded users, this does not include unregistered (e.g. not logged into OXYGEN) users.
        /// </summary>
        IEnumerable<User> GetAllRegisteredUsers();

        /// <summary>
        /// Get a user that's been returned from helium, successfully with an OTP, but is not yet registered. (eg: NULL if not logged in)
        /// </summary>
        User GetRegisteringUser();

        /// <summary>
        /// Get the user flagged as resetting password
        /// </summary>
        User GetResettingPasswordUser();

        /// <summary>
        /// return the number of <see cref="User"/>s currently registered.
        /// </summary>
        int GetRegisteredUserCount();

        /// <summary>
        /// Clears all users.
        /// </summary>
        void ClearAllUsers();

        /// <summary>
        /// DropDown friendly object
        /// </summary>
        List<KeyValuePair<string, string>> GetRegisteredUserKeyValuePairs();

        /// <summary>
        /// retrieve user by cellphone number
        /// </summary>
        User GetUserByCellphoneNumber(string cellphone);

        /// <summary>
        /// Return true if any user is logged in.
        /// </summary>
        bool HasLoggedInUser();

        /// <summary>
        /// Display the release notes for the logged in user.
        /// </summary>
        void ShowLoggedInUserReleaseNotes();

        /// <summary>
        /// Set the currently selected stockyard for the user.
        /// </summary>
        void SetSelectedStockyard(Guid userId, Guid selectedStockyardId);

        ///<summary>
        /// Know what type of app is running.
        /// </summary>
        MobileApplicationEnum AppType { get; set; }

        /// <summary>
        /// Return true if it is likely we can refresh
        /// </summary>
        bool ShouldRefreshYards(User user = null);

        #endregion
    }
}
