using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BELNEREN.Patient.Validation {
	/// <summary>
	/// Interface that defines methods and properties for validating a view model instance.
	/// </summary>
	public interface IValidatableBase {
		/// <summary>
		/// Raised when a property's error list changes, matching the INotifyDataErrorInfo event
		/// signature.
		/// </summary>
		event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		Validator Errors { get; }

		/// <summary>
		/// When false, validation is switched off for this instance.
		/// </summary>
		bool IsValidationEnabled { get; set; }

		ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors();

		/// <summary>
		/// Replaces the current errors with the given map from property name to messages.
		/// </summary>
		void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors);

		/// <summary>
		/// Returns true when every validated property passes.
		/// </summary>
		bool ValidateProperties();
	}
}
