/*
 * Holds a decimal Valor that is checked against 0.54..1.25 at Required level on every change. The
 * default 0.54 is set without validation.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core {
	[Serializable]
	public class Sonda : ModelBase {
		public static readonly decimal DefaultValor = 0.54m;
		public static readonly decimal MinimoValor = 0.54m;
		public static readonly decimal MaximoValor = 1.25m;
		private decimal _valor = DefaultValor;

		public Sonda() { }

		public Sonda(decimal valor) {
			Valor = valor;
		}

		public decimal Valor {
			get { return _valor; }
			set {
				if (_valor == value)
					return;
				_valor = value;

				// MinimoValor doubles as the default value reported in the error.
				ValidateRange(() => Valor, Valor, MinimoValor, MaximoValor, MinimoValor, ErrorLevel.Required);

				RaisePropertyChanged(() => Valor);
			}
		}
	}
}
