/*
 * Describes an app user: identity, names, mobile number, stockyards and registration stage.
 * Creating a user from a mobile number normalizes the number, assigns a fresh id and marks the
 * current app version's release notes as seen. Registration moves through SetState, which throws
 * on any transition outside its fixed table; Register and Verify fill in person details and then
 * call it. The filterable and persistable members map onto Fullname, UserId and the name of the
 * registration stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Common;

namespace CalveTor.Silicon.Common.Contracts.Dtos
{
    public class User : IFilterable, IPersistable
    {
        #region Public Fields

        public Guid UserId;
        public string Firstname;
        public string Surname;
        public string KnownAs;
        public string Username;
        public string MobileNumber;
        public Guid PersonId;
        public bool IsLoggedIntoOxygen;
        public List<Stockyard> Stockyards;
        public bool IsBusyResettingPassword;
        public UserRegisteringState RegisteringState;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a user with a mobile number
        /// </summary>
        public User(string mobileNumber)
        {
            MobileNumber = PhoneNumberNormalizer.Normalize(mobileNumber);
            UserId = Guid.NewGuid();
            // A new user counts as having seen this version's notes, so
            // GetLastReleaseNotesSeenVersion returns it rather than 0.0.0.
            LastReleaseNotesSeenVersionString = ApplicationInformation.Current.ApplicationVersion.ToString();
        }

        /// <summary>
        /// Empty constructor, do not use.
        /// </summary>
        public User()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Example: Firstname "John", KnownAs "JJ", Surname "Smith" gives "John 'JJ' Smith"; with
        /// Firstname null and KnownAs blank it gives "Unregistered User Smith".
        /// </summary>
        public string Fullname => string.IsNullOrWhiteSpace(KnownAs) ? (Firstname ?? "Unregistered User") + " " + Surname : (Firstname ?? "Unregistered User") + " '" + KnownAs + "' " + Surname;

        public string DisplayName => string.IsNullOrWhiteSpace(KnownAs) ? Fullname : KnownAs;

        public string LastReleaseNotesSeenVersionString { get; set; }

        #endregion

        #region Public Methods

        public void SetLastReleaseNotesSeenVersion(Version version)
        {
            LastReleaseNotesSeenVersionString = version.ToString();
        }

        /// <summary>
        /// return release notes last seen
        /// </summary>
        public Version GetLastReleaseNotesSeenVersion()
        {
            // A blank value, as left by the parameterless constructor, yields 0.0.0 so any real
            // version compares as newer; malformed text makes Version.Parse throw.
            if (string.IsNullOrWhiteSpace(LastReleaseNotesSeenVersionString))
                return new Version(0, 0, 0);

            return Version.Parse(LastReleaseNotesSeenVersionString);
        }

        public Stockyard GetSelectedStockyard()
        {
            // Returns null when Stockyards is null or none is selected; if several are selected
            // the first wins.
            return Stockyards?.FirstOrDefault(s => s.IsSelected);
        }

        #endregion

        #region IFilterable

        public string FilterableValue => Fullname;

        #endregion

        #region IPersistable

        public Guid Id => UserId;

        /// <summary>
        /// Stored as the enum name, e.g. "OtpRequested".
        /// </summary>
        public string State => RegisteringState.ToString();

        public string Type => "Normal";

        #endregion

        #region IUser

        public string LastSubmittedOtp { get; set; }

        public bool HasPasswordPinOtpRequested { get; set; }

        public bool IsRegistered
        {
            get
            {
                return RegisteringState == UserRegisteringState.Registered;
            }
        }

        public bool HasRequestedOtp
        {
            get
            {
                return RegisteringState == UserRegisteringState.OtpRequested;
            }
        }

        public DateTime DateStockyardsLastRefreshed { get; set; }

        #endregion

        #region UserRegisteringState Logic
        /// <summary>
        /// Allowed moves: any state to itself; New to OtpRequested or PendingApproval; OtpRequested
        /// to Verified or Registered; PendingApproval to Verified; Verified to Registered. Anything
        /// else, such as New to Registered, throws and leaves RegisteringState unchanged.
        /// </summary>
        public void SetState(UserRegisteringState newRegisteringState)
        {
            bool success = false;

            if (RegisteringState == newRegisteringState)
            {
                success = true;
            }
            else if (RegisteringState == UserRegisteringState.New && (newRegisteringState == UserRegisteringState.OtpRequested || newRegisteringState == UserRegisteringState.PendingApproval))
            {
                success = true;
            }
            else if (RegisteringState == UserRegisteringState.OtpRequested
                     && (newRegisteringState == UserRegisteringState.OtpRequested
                         || newRegisteringState == UserRegisteringState.Verified
                         || newRegisteringState == UserRegisteringState.Registered))
            {
                success = true;
            }
            else if (RegisteringState == UserRegisteringState.PendingApproval
                     && newRegisteringState == UserRegisteringState.Verified)
            {
                success = true;
            }
            else if (RegisteringState == UserRegisteringState.Verified
                && newRegisteringState == UserRegisteringState.Registered)
            {
                success = true;
            }

            if (success)
            {
                RegisteringState = newRegisteringState;
            }
            else
            {
                throw new Exception(string.Format("Invalid user state change. Cannot change from {0} to {1}",
                                                  RegisteringState, newRegisteringState));
            }
        }

        public void Register(Guid personId, string username, string firstName, string surname, string knownAs)
        {
            // Null names keep their current values, but PersonId and Username are always replaced.
            if (firstName != null) Firstname = firstName;
            if (surname != null) Surname = surname;
            if (knownAs != null) KnownAs = knownAs;
            PersonId = personId;
            Username = username;

            // Fields above are written before this call, so they keep their new values even when
            // the transition throws.
            SetState(UserRegisteringState.Registered);
        }

        public void Verify(Guid personId, string firstName, string surname)
        {
            // Unlike Register, null names overwrite the existing ones.
            PersonId = personId;
            Firstname = firstName;
            Surname = surname;

            // Succeeds only from OtpRequested, PendingApproval or Verified.
            SetState(UserRegisteringState.Verified);
        }
        #endregion
    }
}
