/*
 * Generic base for the external sensor models; SensorExterno1, 2 and 3 only fix the enum TChoice
 * and pass the index through. Choice is enum-checked and PressaoMaxima range-checked after being
 * stored, Ajuste is not checked, and every setter skips unchanged values before notifying.
 */
using System;
using System.Collections.Generic;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	/// <summary>
	/// Um sensor externo: o que está ligado à entrada (<typeparamref name="TChoice"/>), o seu
	/// ajuste e a pressão máxima que mede.
	/// </summary>
	[Serializable]
	abstract class SensorExterno<TChoice> : ModelBase where TChoice : struct
	{
		#region Constants
		public const byte DefaultPressaoMaxima = 17;
		public const byte MinimoPressaoMaxima = 0;
		#endregion

		#region Fields
		private TChoice _choice;
		private byte _ajuste;
		private byte _pressaoMaxima = DefaultPressaoMaxima;
		/// <summary>
		/// Starts at byte.MaxValue (255), so until it is lowered the upper check allows any byte.
		/// </summary>
		private byte _maximoPressaoMaxima = byte.MaxValue;
		#endregion

		#region Constructors
		protected SensorExterno(byte indice)
		{
			Indice = indice;
		}
		#endregion

		#region Properties
		public byte Indice
		{
			get;
			private set;
		}

		public TChoice Choice
		{
			get
			{
				return _choice;
			}

			set
			{
				// A generic struct has no == operator, so equality goes through
				// EqualityComparer<TChoice>.Default.
				if (EqualityComparer<TChoice>.Default.Equals(_choice, value))
					return;

				_choice = value;
				this.ValidateEnum(() => Choice, Choice);
				RaisePropertyChanged(() => Choice);
			}
		}

		public byte Ajuste
		{
			get
			{
				return _ajuste;
			}

			set
			{
				if (_ajuste == value)
					return;

				_ajuste = value;
				RaisePropertyChanged(() => Ajuste);
			}
		}

		public byte PressaoMaxima
		{
			get
			{
				return _pressaoMaxima;
			}

			// Private setter: code outside the class changes the value only through
			// SetPressaoMaxima.
			private set
			{
				if (_pressaoMaxima == value)
					return;

				_pressaoMaxima = value;
				// The bound is read from MaximoPressaoMaxima at the moment of the change; lowering
				// MaximoPressaoMaxima later does not recheck a value already stored.
				this.ValidateRange(() => PressaoMaxima, PressaoMaxima, MinimoPressaoMaxima, MaximoPressaoMaxima, DefaultPressaoMaxima);
				RaisePropertyChanged(() => PressaoMaxima);
			}
		}

		/// <summary>
		/// O maior valor aceito por <see cref="PressaoMaxima"/>.
		/// </summary>
		public byte MaximoPressaoMaxima
		{
			get
			{
				return _maximoPressaoMaxima;
			}

			set
			{
				if (_maximoPressaoMaxima == value)
					return;

				_maximoPressaoMaxima = value;
				RaisePropertyChanged(() => MaximoPressaoMaxima);
			}
		}

		public void SetPressaoMaxima(byte pressaoMaxima)
		{
			PressaoMaxima = pressaoMaxima;
		}
		#endregion
	}

	[Serializable]
	class SensorExterno1 : SensorExterno<SensorExterno1Choice>
	{
		public SensorExterno1(byte indice) : base(indice)
		{
		}
	}

	[Serializable]
	class SensorExterno2 : SensorExterno<SensorExterno2Choice>
	{
		public SensorExterno2(byte indice) : base(indice)
		{
		}
	}

	[Serializable]
	class SensorExterno3 : SensorExterno<SensorExterno3Choice>
	{
		public SensorExterno3(byte indice) : base(indice)
		{
		}
	}
}
