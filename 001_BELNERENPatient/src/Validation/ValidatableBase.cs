/*
 * Bindable model base that owns a Validator built on itself and routes error storage, the
 * ErrorsChanged event and the validation switch through it. Properties set through SetProperty are
 * validated automatically when their value changes, while ValidateProperties checks them all on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BELNEREN.Patient.Effects;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BELNEREN.Patient.Validation
{
    public class ValidatableBase: BindableBase, IValidatableBase
    {
        public ValidatableBase()
        {
            Errors = new Validator(this);
        }
        
        /// <summary>
        /// Handlers are attached directly to the Validator's event, so ErrorsChanged is raised by
        /// the Validator itself, with no wrapping here.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add => Errors.ErrorsChanged += value;
            remove => Errors.ErrorsChanged -= value;
        }

        [JsonIgnore]
        public Validator Errors { get; }

        [JsonIgnore]
        public bool IsValidationEnabled
        {
            get => Errors.IsValidationEnabled;
            set => Errors.IsValidationEnabled = value;
        }

        public ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors()
        {
            return Errors.GetAllErrors();
        }

        public void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors)
        {
            Errors.SetAllErrors(entityErrors);
        }

        public bool ValidateProperties()
        {
            return Errors.ValidateProperties();
        }

        protected override bool SetProperty<T>(
            ref T storage,
            T value,
            [CallerMemberName] string propertyName = null)
        {
            var changed = base.SetProperty(ref storage, value, propertyName);
            // Validation runs only for a real change, a non-blank property name and enabled
            // validation; setting an equal value leaves the current errors as they are.
            if (changed && !string.IsNullOrWhiteSpace(propertyName) && Errors.IsValidationEnabled)
                Errors.ValidateProperty(propertyName);

            return changed;
        }
    }
}
