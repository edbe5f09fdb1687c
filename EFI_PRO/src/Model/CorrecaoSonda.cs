/*
 * Holds four decimal correction factors, a bounded ushort maximum and an extra ushort with no
 * bounds. All start at their defaults, because the parameterless constructor assigns nothing. The
 * four factors share the range 0.54..1.25 but have different defaults: 0.86, 0.8, 0.84 and 0.88.
 * Each setter returns on an equal value, stores the new one, runs ValidateRange (except for
 * DadoExtra) and raises PropertyChanged.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class CorrecaoSonda : ModelBase
	{
		#region Constants
		public const decimal DefaultCorrecao1 = 0.86M;
		public const decimal MinimoCorrecao1 = 0.54M;
		public const decimal MaximoCorrecao1 = 1.25M;
		public const decimal DefaultCorrecao2 = 0.8M;
		public const decimal MinimoCorrecao2 = 0.54M;
		public const decimal MaximoCorrecao2 = 1.25M;
		public const decimal DefaultCorrecao3 = 0.84M;
		public const decimal MinimoCorrecao3 = 0.54M;
		public const decimal MaximoCorrecao3 = 1.25M;
		public const decimal DefaultCorrecao4 = 0.88M;
		public const decimal MinimoCorrecao4 = 0.54M;
		public const decimal MaximoCorrecao4 = 1.25M;
		public const ushort DefaultCorrecaoMaxima = 15;
		public const ushort MinimoCorrecaoMaxima = 0;
		public const ushort MaximoCorrecaoMaxima = 100;
		#endregion

		#region Fields
		private decimal _correcao1 = DefaultCorrecao1;
		private decimal _correcao2 = DefaultCorrecao2;
		private decimal _correcao3 = DefaultCorrecao3;
		private decimal _correcao4 = DefaultCorrecao4;
		/// <summary>
		/// _dadoExtra has no constants and no range check, so any ushort from 0 to 65535 is kept as
		/// given.
		/// </summary>
		private ushort _dadoExtra;
		private ushort _correcaoMaxima = DefaultCorrecaoMaxima;
		#endregion

		#region Constructors
		/// <summary>
		/// Nothing is passed in. Every value comes from the field initializers, and callers change
		/// the object afterwards through the setters.
		/// </summary>
		public CorrecaoSonda()
		{
		}
		#endregion

		#region Properties
		public decimal Correcao1
		{
			get
			{
				return _correcao1;
			}

			set
			{
				if (_correcao1 == value)
					return;

				_correcao1 = value;
				// The value is passed back in through the Correcao1 getter, so ValidateRange sees
				// the value just assigned; the same holds for every validated property here.
				this.ValidateRange(() => Correcao1, Correcao1, MinimoCorrecao1, MaximoCorrecao1, DefaultCorrecao1);
				RaisePropertyChanged(() => Correcao1);
			}
		}

		public decimal Correcao2
		{
			get
			{
				return _correcao2;
			}

			set
			{
				if (_correcao2 == value)
					return;

				_correcao2 = value;
				this.ValidateRange(() => Correcao2, Correcao2, MinimoCorrecao2, MaximoCorrecao2, DefaultCorrecao2);
				RaisePropertyChanged(() => Correcao2);
			}
		}

		public decimal Correcao3
		{
			get
			{
				return _correcao3;
			}

			set
			{
				if (_correcao3 == value)
					return;

				_correcao3 = value;
				this.ValidateRange(() => Correcao3, Correcao3, MinimoCorrecao3, MaximoCorrecao3, DefaultCorrecao3);
				RaisePropertyChanged(() => Correcao3);
			}
		}

		public decimal Correcao4
		{
			get
			{
				return _correcao4;
			}

			set
			{
				if (_correcao4 == value)
					return;

				_correcao4 = value;
				this.ValidateRange(() => Correcao4, Correcao4, MinimoCorrecao4, MaximoCorrecao4, DefaultCorrecao4);
				RaisePropertyChanged(() => Correcao4);
			}
		}

		/// <summary>
		/// This is the only property in the class with no validation step: it just stores the value
		/// and notifies.
		/// </summary>
		public ushort DadoExtra
		{
			get
			{
				return _dadoExtra;
			}

			set
			{
				if (_dadoExtra == value)
					return;

				_dadoExtra = value;
				RaisePropertyChanged(() => DadoExtra);
			}
		}

		public ushort CorrecaoMaxima
		{
			get
			{
				return _correcaoMaxima;
			}

			set
			{
				if (_correcaoMaxima == value)
					return;

				_correcaoMaxima = value;
				// The range is 0..100 although a ushort allows up to 65535. For example, 150 is
				// stored and only then checked against these bounds.
				this.ValidateRange(() => CorrecaoMaxima, CorrecaoMaxima, MinimoCorrecaoMaxima, MaximoCorrecaoMaxima, DefaultCorrecaoMaxima);
				RaisePropertyChanged(() => CorrecaoMaxima);
			}
		}
		#endregion
	}
}
