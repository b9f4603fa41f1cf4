using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace DalviDex.Shared.Infrastructure.Validation
{
    /// <summary>
    /// Base de los view models con validación: ValidateSelf agrega los errores por campo y
    /// IsValid es true cuando no hay ninguno.
    /// </summary>
    public abstract class ValidationBase : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Mensajes de error por nombre de campo
        /// </summary>
        public Dictionary<string, string> ValidationErrors { get; } = new Dictionary<string, string>();

        public bool IsValid
        {
            get { return ValidationErrors.Count == 0; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Borra los errores anteriores, valida de nuevo y notifica el resultado
        /// </summary>
        public void Validate()
        {
            ValidationErrors.Clear();
            ValidateSelf();
            RaisePropertyChanged(nameof(ValidationErrors));
            RaisePropertyChanged(nameof(IsValid));
        }

        protected abstract void ValidateSelf();

        #endregion
    }
}
