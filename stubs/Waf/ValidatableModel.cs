// Replacement for WAF's System.Waf.Foundation.ValidatableModel (the WAF package is not served here):
// validates the DataAnnotations attributes of the model's properties and keeps the error messages
// per property, readable through INotifyDataErrorInfo.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace System.Waf.Foundation
{
    /// <summary>
    /// Base class of the models that validate their properties with DataAnnotations attributes.
    /// </summary>
    public abstract class ValidatableModel : Model, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Occurs when the validation errors of a property have changed.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets a value indicating whether the model has validation errors.
        /// </summary>
        public bool HasErrors
        {
            get { return _errors.Values.Any(errors => errors.Count > 0); }
        }

        /// <summary>
        /// Gets the error messages of a property; of all properties when the name is null or empty.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return _errors.Values.SelectMany(errors => errors).ToList();
            }

            List<string> propertyErrors;
            return _errors.TryGetValue(propertyName, out propertyErrors) ? propertyErrors : new List<string>();
        }

        /// <summary>
        /// Validates all properties.
        /// </summary>
        /// <returns>true if all properties are valid; otherwise false.</returns>
        public bool Validate()
        {
            var results = new List<ValidationResult>();
            bool isValid = Validator.TryValidateObject(this, new ValidationContext(this), results, true);
            foreach (string propertyName in _errors.Keys.Union(results.SelectMany(result => result.MemberNames)).ToList())
            {
                SetErrors(propertyName, results.Where(result => result.MemberNames.Contains(propertyName)));
            }

            return isValid;
        }

        /// <summary>
        /// Validates the value of a property, then sets it as <see cref="Model.SetProperty{T}"/> does.
        /// </summary>
        /// <returns>true if the value changed; otherwise false.</returns>
        protected bool SetPropertyAndValidate<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateProperty(value, new ValidationContext(this) { MemberName = propertyName }, results);
            SetErrors(propertyName, results);
            return SetProperty(ref field, value, propertyName);
        }

        private void SetErrors(string propertyName, IEnumerable<ValidationResult> results)
        {
            _errors[propertyName] = results.Select(result => result.ErrorMessage).ToList();
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
