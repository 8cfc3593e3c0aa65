/*
 * Validates a model's properties against their DataAnnotations attributes and keeps the messages
 * per property name. ValidateProperty and ValidateProperties fill the dictionary, and SetAllErrors
 * replaces it with a set given from outside. Each change raises ErrorsChanged for the model and
 * PropertyChanged for Item[name], so a binding to that indexer entry rereads its list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace BELNEREN.Patient.Validation
{
    /// <summary>
    /// Keeps the errors of one model, by property name, from the model's DataAnnotations
    /// attributes. The indexer gives a property's errors, so XAML can bind Errors[name].
    /// </summary>
    public class Validator : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared empty list that the indexer returns for a property with no errors, so the indexer
        /// never returns null.
        /// </summary>
        public static readonly ReadOnlyCollection<string> EmptyErrorsCollection = new ReadOnlyCollection<string>(new List<string>());

        private readonly object entity;
        /// <summary>
        /// Holds only properties with at least one message: both writers drop or remove empty
        /// results rather than storing an empty list.
        /// </summary>
        private readonly Dictionary<string, ReadOnlyCollection<string>> errors = new Dictionary<string, ReadOnlyCollection<string>>();

        public Validator(object entity)
        {
            this.entity = entity;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsValidationEnabled { get; set; } = true;

        public ReadOnlyCollection<string> this[string propertyName]
            => errors.TryGetValue(propertyName, out var list) ? list : EmptyErrorsCollection;

        /// <summary>
        /// Returns a copy of the dictionary, so later validation does not change what the caller
        /// holds.
        /// </summary>
        public ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors()
            => new ReadOnlyDictionary<string, ReadOnlyCollection<string>>(new Dictionary<string, ReadOnlyCollection<string>>(errors));

        public void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors)
        {
            // Names from both the old and the new sets are gathered before clearing, so a property
            // whose errors vanish is still notified and its binding empties. Example: old {Email},
            // new {Phone}; both Email and Phone raise ErrorsChanged.
            var names = errors.Keys.Union(entityErrors?.Keys ?? Enumerable.Empty<string>()).ToList();
            errors.Clear();
            if (entityErrors != null)
                foreach (var pair in entityErrors.Where(p => p.Value != null && p.Value.Count > 0))
                    errors[pair.Key] = pair.Value;
            foreach (var name in names)
                OnErrorsChanged(name);
        }

        public bool ValidateProperty(string propertyName)
        {
            var property = entity.GetType().GetRuntimeProperty(propertyName);
            // A name with no matching property counts as valid and changes nothing.
            if (property == null)
                return true;

            var results = new List<ValidationResult>();
            var context = new ValidationContext(entity) { MemberName = propertyName };
            // MemberName tells TryValidateProperty which property's attributes to run against the
            // value.
            var valid = System.ComponentModel.DataAnnotations.Validator.TryValidateProperty(property.GetValue(entity), context, results);
            var messages = results.Select(r => r.ErrorMessage).ToList();

            var had = errors.ContainsKey(propertyName);
            if (messages.Count > 0)
                errors[propertyName] = new ReadOnlyCollection<string>(messages);
            else
                errors.Remove(propertyName);
            // Notifies when the property had errors before or has them now, so a property that
            // stays valid raises nothing, while one that stays invalid raises again even with the
            // same messages.
            if (had || messages.Count > 0)
                OnErrorsChanged(propertyName);
            return valid;
        }

        public bool ValidateProperties()
        {
            var valid = true;
            // Every property that carries a ValidationAttribute is validated without stopping at
            // the first failure, so all messages get filled in; &= keeps the result false once any
            // property fails.
            foreach (var property in entity.GetType().GetRuntimeProperties()
                         .Where(p => p.GetCustomAttributes<ValidationAttribute>().Any()))
                valid &= ValidateProperty(property.Name);
            return valid;
        }

        private void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(entity, new DataErrorsChangedEventArgs(propertyName));
            // Item[name] is the change name for the indexer, which makes a XAML binding to
            // Errors[name] reread that property's list.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs($"Item[{propertyName}]"));
        }
    }
}
