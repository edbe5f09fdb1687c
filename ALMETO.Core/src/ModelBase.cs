/*
 * Serializable base for models that keep per-property validation errors and report them through
 * INotifyDataErrorInfo. Each Validate helper clears the property's errors, builds at most one
 * ValidationError through the matching Get helper, and stores it in the ErrorsContainer. The
 * container is created with RaiseErrorsChanged as its change callback. That callback first
 * re-announces HasErrors and then raises ErrorsChanged. Every property notification also passes
 * through the RaisePropertyChanged override to the OnPropertyChanged hook. The container and the
 * event are skipped by serialization, so the container is rebuilt after deserialization.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.ViewModel;
using ValidationHelpers;

namespace ALMETO.Core
{
	[Serializable]
	public class ModelBase : NotificationObject, INotifyDataErrorInfo
	{
		/// <summary>
		/// Not serialized, so after deserialization this stays null until OnDeserialized creates a
		/// new container.
		/// </summary>
		[NonSerialized]
		private ErrorsContainer<ValidationError> _errorsContainer;
		public ModelBase() {
			ErrorsContainer = new ErrorsContainer<ValidationError>(RaiseErrorsChanged);
		}

		protected ErrorsContainer<ValidationError> ErrorsContainer {
			get { return _errorsContainer; }
			private set { _errorsContainer = value; }
		}

		/// <summary>
		/// The field: target marks the backing delegate field as not serialized, so subscribers are
		/// not written out with the model.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		public IEnumerable GetErrors(string propertyName) {
			return ErrorsContainer.GetErrors(propertyName);
		}

		/// <summary>
		/// Resolves the name from a lambda such as () =&gt; Ponto and returns the same errors as
		/// the string overload.
		/// </summary>
		public IEnumerable GetErrors<T>(Expression<Func<T>> propertyExpression) {
			var propertyName = PropertySupport.ExtractPropertyName(propertyExpression);
			return GetErrors(propertyName);
		}

		public bool HasErrors {
			get { return ErrorsContainer.HasErrors; }
		}

		/// <summary>
		/// HasErrors is re-announced before outside listeners get ErrorsChanged, so a handler that
		/// reads HasErrors sees it already notified.
		/// </summary>
		protected void RaiseErrorsChanged(string propertyName) {
			var e = new DataErrorsChangedEventArgs(propertyName);
			OnErrorsChanged(e);

			if (ErrorsChanged != null)
				ErrorsChanged(this, e);
		}

		protected virtual void OnErrorsChanged(DataErrorsChangedEventArgs e) {
			RaisePropertyChanged(() => HasErrors);
		}

		/// <summary>
		/// This is a two-tier check: the hard range is tested first, and the recommended range is
		/// tested only if the value passes it, so at most one error is stored. Example: with hard
		/// bounds 0..100 and recommended bounds 20..80, a value of 90 passes the first test and
		/// gets a secondLevel error, while 120 gets a firstLevel error.
		/// </summary>
		protected void ValidateRange<T>(Expression<Func<T>> propertyExpression, T value, T minimum, T maximum, T recomendedMinimum, T recomendedMaximum, T def,
			ErrorLevel firstLevel, ErrorLevel secondLevel) where T : IComparable<T> {
			// Clearing first means a value that is now valid leaves no stale error from an earlier
			// one.
			ErrorsContainer.ClearErrors(propertyExpression);
			ValidationError errors = GetRangeValidationError(value, minimum, maximum, def, firstLevel)
				?? GetRangeValidationError(value, recomendedMinimum, recomendedMaximum, def, secondLevel);
			if (errors == null)
				return;
			ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError> { errors });
		}

		protected void ValidateRange<T>(Expression<Func<T>> propertyExpression, T value, T minimum, T maximum, T def, 
			ErrorLevel level) where T : IComparable<T> {
			ErrorsContainer.ClearErrors(propertyExpression);
			ValidationError error = GetRangeValidationError(value, minimum, maximum, def, level);

			if (error == null)
				return;

			ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError> { error });
		}

		protected void ValidateRange<T>(Expression<Func<T>> propertyExpression, T value, T minimum, T maximum, T def) where T : IComparable<T> {
			ValidateRange(propertyExpression, value, minimum, maximum, def, ErrorLevel.Required);
		}

		/// <summary>
		/// Returns null when the value is within range. The message is set only for the above and
		/// below kinds and stays null for any other kind.
		/// </summary>
		protected RangeValidationError GetRangeValidationError<T>(T value, T minimum, T maximum, T def, 
			ErrorLevel level) where T : IComparable<T> {
			var result = ValidationFunctions.RangeValidation(value, minimum, maximum);

			if(!result.HasErrors)
				return null;

			string message = null;

			switch (result.RangeError)
			{
				case RangeValidationErrorKind.AboveRange:
					message = "Acima do range";
					break;

				case RangeValidationErrorKind.BelowRange:
					message = "Abaixo do range";
					break;
			}

			return new RangeValidationError(level, message, minimum, maximum, def, value);
		}

		protected void ValidateChoice<T>(Expression<Func<T>> propertyExpression, T value, IEnumerable<T> choices, ErrorLevel level) where T : IEquatable<T> {
			ErrorsContainer.ClearErrors(propertyExpression);
			ValidationError errors = GetChoiceValidationError(value, choices, level);
			if (errors == null)
				return;
			ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError> { errors });
		}

		/// <summary>
		/// The choices are materialized once, so the sequence is enumerated a single time and the
		/// error carries the same array that was checked.
		/// </summary>
		protected ChoiceValidationError GetChoiceValidationError<T>(T value, IEnumerable<T> choices, ErrorLevel level) where T : IEquatable<T> {
			var c = choices as T[] ?? choices.ToArray();
			var result = ValidationFunctions.ChoiceValidation(value, c);
			ChoiceValidationError error = null;
			if (result.HasErrors)
				error = new ChoiceValidationError(level, "Escolha inválida", value, c);
			return error;
		}

		/// <summary>
		/// Unlike the other helpers, this one also returns the stored error, or null when the value
		/// is valid.
		/// </summary>
		protected ValidationError ValidateEnum<TEnum>(Expression<Func<TEnum>> propertyExpression, TEnum value, ErrorLevel level) {
			ErrorsContainer.ClearErrors(propertyExpression);
			ValidationError errors = GetEnumValidationError(value, level);
			if (errors == null)
				return null;
			ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError> { errors });
			return errors;
		}

		protected ValidationError ValidateEnum<TEnum>(Expression<Func<TEnum>> propertyExpression, TEnum value) {
			return ValidateEnum(propertyExpression, value, ErrorLevel.Required);
		}

		protected ValidationError GetEnumValidationError<TEnum>(TEnum value, ErrorLevel level) {
			var result = ValidationFunctions.EnumValidation<TEnum>(value);
			ValidationError error = null;
			if (result.HasErrors)
				error = ChoiceValidationError.CreateFromEnum(level, "Escolha inválida!", value);

			return error;
		}

		/// <summary>
		/// Sends every notification on to OnPropertyChanged, so subclasses can react by overriding
		/// that hook instead of this method.
		/// </summary>
		protected override void RaisePropertyChanged(string propertyName) {
			base.RaisePropertyChanged(propertyName);
			OnPropertyChanged(propertyName);
		}

		protected virtual void OnPropertyChanged(string propertyName) { }

		/// <summary>
		/// Deserialization does not restore the non-serialized container, so it is recreated here
		/// with the same callback as in the constructor.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext c) {
			ErrorsContainer = new ErrorsContainer<ValidationError>(RaiseErrorsChanged);
		}
	}
}
