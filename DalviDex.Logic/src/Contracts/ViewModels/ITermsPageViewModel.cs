using DalviDex.Logic.ViewModels.Domain;
using System;
using System.Net.Http;
using DalviDex.Logic.Enumerations;

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Interface que define el contrato entre la vista y el viewmodel.
    /// </summary>
    public interface ITermsPageViewModel
    {
        /// <summary>
        /// Obtiene o establece el Context de la vista.
        /// </summary>
        TermsContext Context { get; set; }

        /// <summary>
        /// Start of the registration session, used by the registration metrics.
        /// </summary>
        DateTime RegisterSessionStartTime { get; set; }

        /// <summary>
        /// User data carried into the terms page.
        /// </summary>
        UserViewModel User { get; set; }

        /// <summary>
        /// Start of the login session, used by the login metrics.
        /// </summary>
        DateTime LoginSessionStartTime { get; set; }

        /// <summary>
        /// Reports a completed login; id is passed through to the metric.
        /// </summary>
        void MetricsOfLogin(string id);

        /// <summary>
        /// Reports leaving the terms page during registration.
        /// </summary>
        void MetricsTermsAbandonedInRegistration();

        /// <summary>
        /// Reports leaving the terms page during login.
        /// </summary>
        void MetricsTermsAbandonedInLogin();

        /// <summary>
        /// Response holding the token. It is kept here so the token can be saved after the terms
        /// are accepted.
        /// </summary>
        HttpResponseMessage HttpResponseToken { get; set; }
    }
}
