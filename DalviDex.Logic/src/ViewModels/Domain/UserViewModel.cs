/*
 * Holds the signed-in or anonymous user's profile, credentials, points balance and location as
 * bindable properties. Most setters go through the MVVM Set helper, which updates the field and
 * raises a change event only when the value changes. Id and UserTemp also raise events for the
 * derived flags IsAnonymous, IsVisibleMyAccount and IsVisibleUpdateUserProfile, because those
 * getters compute their values from the two fields and would otherwise not refresh in bound views.
 * Both constructor services are optional and default to null.
 */
using GalaSoft.MvvmLight;
using DalviDex.Logic.Enumerations;
using System;
using Newtonsoft.Json;
using DalviDex.Shared.Services.Contracts;
using DalviDex.Logic.Helpers;
using SQLite;
using DalviDex.Logic.Contracts.Services;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep all data about user
    /// </summary>
    public class UserViewModel : ViewModelBase
    {
        #region Attibutes

        /// <summary>
        /// Both this and the metrics service further down are stored as passed and may be null,
        /// since the constructor parameters default to null.
        /// </summary>
        private INotificationsService notificationsService;
        private int pointsAvailable;
        private int pointsToExpire;
        /// <summary>
        /// Nullable, so a missing expiration or update date can be told apart from a real date.
        /// </summary>
        private DateTime? pointsExpirationDate;
        private DateTime? pointsUpdatedDate;
        private bool acceptTerms;
        private string id;
        private string name;
        private string lastName;
        private string email;
        private string password;
        /// <summary>
        /// Kept apart from the plain password field; each has its own property and change
        /// notification.
        /// </summary>
        private string encryptedPassword;
        private string passwordConfirmation;
        private string mobileNumber;
        private string documentNumber;
        private bool hasNotificationsEnabled;
        private ClientTypeViewModel clientType;
        private bool userTemp;
        private LocationViewModel currentLocation;
        private IMetricsCollectorService metricsCollectorService;
        #endregion

        /// <summary>
        /// Can be created with no arguments, in which case both services stay null.
        /// </summary>
        public UserViewModel(INotificationsService notificationService = null, IMetricsCollectorService metricsCollectorService = null)
        {
            notificationsService = notificationService;
            this.metricsCollectorService = metricsCollectorService;

        }
        #region Properties

        /// <summary>
        /// Do user pay attention for terms and conditions
        /// </summary>
        public bool ShowTerms { get; set; }

        /// <summary>
        /// User's available points
        /// </summary>
        public int PointsAvailable
        {
            get
            {
                return pointsAvailable;
            }

            set
            {
                // Set updates the field and notifies only when the value differs, so assigning the
                // same balance raises no event.
                this.Set(ref pointsAvailable, value);
            }
        }

        /// <summary>
        /// Points different from zero to expire
        /// </summary>
        public int PointsToExpire
        {
            get
            {
                return pointsToExpire;
            }

            set
            {
                this.Set(ref pointsToExpire, value);
            }
        }

        /// <summary>
        /// Next expiration date
        /// </summary>
        public DateTime? PointsExpirationDate
        {
            get
            {
                return pointsExpirationDate;
            }

            set
            {
                // Assigning null clears the date and raises a change only if a date was held
                // before.
                this.Set(ref pointsExpirationDate, value);
            }
        }

        /// <summary>
        /// Update points date
        /// </summary>
        public DateTime? PointsUpdatedDate
        {
            get
            {
                return pointsUpdatedDate;
            }

            set
            {
                this.Set(ref pointsUpdatedDate, value);
            }
        }

        /// <summary>
        /// Type of documents
        /// </summary>
        public DocumentType DocumentType { get; set; }

        /// <summary>
        /// Are the terms and conditions accepted 
        /// </summary>
        public bool AcceptTerms
        {
            get
            {
                return acceptTerms;
            }

            set
            {
                this.Set(ref this.acceptTerms, value);
            }
        }

        /// <summary>
        /// ID which the API uses
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }

            set
            {
                // Id feeds IsAnonymous, which in turn feeds both visibility flags, so all three
                // are re-announced after the field is set; they are raised even when Set found no
                // change.
                this.Set(ref id, value);
                RaisePropertyChanged(() => IsAnonymous);
                RaisePropertyChanged(() => IsVisibleMyAccount);
                RaisePropertyChanged(() => IsVisibleUpdateUserProfile);
            }
        }

        /// <summary>
        /// User's name
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                this.Set(ref name, value);
            }
        }

        /// <summary>
        /// User's lastname
        /// </summary>
        public string LastName
        {
            get
            {
                return lastName;
            }

            set
            {
                this.Set(ref lastName, value);
            }
        }

        /// <summary>
        /// User's email
        /// </summary>
        public string Email
        {
            get
            {
                return email;
            }

            set
            {
                this.Set(ref email, value);
            }
        }

        /// <summary>
        /// Normal user's password
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }

            set
            {
                this.Set(ref password, value);
            }
        }

        /// <summary>
        /// Encrypted user´s password
        /// </summary>
        public string EncryptedPassword
        {
            get
            {
                return encryptedPassword;
            }

            set
            {
                this.Set(ref encryptedPassword, value);
            }
        }

        /// <summary>
        /// Password confirmation
        /// </summary>
        public string PasswordConfirmation
        {
            get
            {
                return passwordConfirmation;
            }

            set
            {
                this.Set(ref passwordConfirmation, value);
            }
        }

        /// <summary>
        /// User's mobile phone number
        /// </summary>
        public string MobileNumber
        {
            get { return mobileNumber; }
            set { this.Set(ref mobileNumber, value); }
        }

        /// <summary>
        /// User's id document number
        /// </summary>
        public string DocumentNumber
        {
            get
            {
                return documentNumber;
            }

            set
            {
                this.Set(ref documentNumber, value);
            }
        }

        /// <summary>
        /// If the user has notifications enabled
        /// </summary>
        [JsonIgnore]
        public bool HasNotificationsEnabled
        {
            get
            {
                return this.hasNotificationsEnabled;
            }

            set
            {
                // The JsonIgnore attribute keeps this flag out of Newtonsoft JSON output and
                // leaves it untouched when JSON is read into this object.
                this.Set(ref this.hasNotificationsEnabled, value);
            }
        }

        /// <summary>
        /// Type of client
        /// </summary>
        public ClientTypeViewModel ClientType
        {
            get
            {
                return clientType;
            }

            set
            {
                this.Set(ref clientType, value);
            }
        }

        #endregion

        /// <summary>
        /// Is the user haven´t one registered
        /// </summary>
        public bool IsAnonymous
        {
            get
            {
                // Anonymous means the id is null or empty, whatever the other profile fields hold.
                return string.IsNullOrEmpty(this.id);
            }
        }

        /// <summary>
        /// Can the user view his account info
        /// </summary>
        public bool IsVisibleMyAccount
        {
            get
            {
                // Anonymous users never see their account, and a registered user sees it only when
                // not temporary: anonymous gives false, registered and permanent gives true,
                // registered and temporary gives false.
                if (this.IsAnonymous)
                {
                    return false;
                }

                return !this.UserTemp;
            }
        }

        /// <summary>
        /// Can the user view register data
        /// </summary>
        public bool IsVisibleUpdateUserProfile
        {
            get
            {
                // The mirror of IsVisibleMyAccount for registered users: a temporary registered
                // user sees the profile update option and a permanent one does not, while
                // anonymous users see neither, so the two flags are never both true.
                if (this.IsAnonymous)
                {
                    return false;
				}
 
                return this.UserTemp ;
            }
        }

        /// <summary>
        /// User is temporal
        /// </summary>
        public bool UserTemp
        {
            get
            {
                return userTemp;
            }

            set
            {
                // Both visibility flags read this value, so they are re-announced after every
                // assignment, whether or not Set changed the field.
                this.Set(ref userTemp, value);
                this.RaisePropertyChanged(() => this.IsVisibleMyAccount);
                this.RaisePropertyChanged(() => this.IsVisibleUpdateUserProfile);
            }
        }

        /// <summary>
        /// The current user's location
        /// </summary>
        public LocationViewModel CurrentLocation
        {
            get
            {
                return currentLocation;
            }

            set
            {
                // Replaces the whole location object; changes made inside the existing object
                // raise no event from this setter.
                this.Set(ref currentLocation, value);
            }
        }

        /// <summary>
        /// The city identifier
        /// </summary>
        public int IdCity { get; set; }
    }
}
