/*
 * Model of a Ponto value that is range-checked on every change, plus an AjusteRapido value that
 * only raises change notification. The hard and recommended bounds are identical (-30..60), so any
 * out-of-range Ponto gets the Required-level error.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    [Serializable]
    public class PontoIgnicao : ModelBase
    {
        public static readonly decimal DefaultPonto = 0;
        public static readonly decimal MaximoPonto = 60;
        public static readonly decimal MinimoPonto = -30;
        public static readonly decimal MaximoRecomendadoPonto = 60;
        public static readonly decimal MinimoRecomendadoPonto = -30;

        private decimal _ponto;
	    private decimal _ajusteRapido;

	    public PontoIgnicao() { }

        public PontoIgnicao(decimal ponto)
        {
            Ponto = ponto;
        }

        public decimal Ponto
        {
            get { return _ponto; }
            set
            {
                // An unchanged value skips both validation and notification. The
                // default-constructed 0 is never validated, but it is within range.
                if (_ponto == value)
                    return;
                _ponto = value;

                // Example: 70 is above 60 and yields a Required error with the message "Acima do
                // range". A value of -10 clears all errors.
                ValidateRange(() => Ponto, Ponto, MinimoPonto, MaximoPonto, MinimoRecomendadoPonto,
                    MaximoRecomendadoPonto, DefaultPonto, ErrorLevel.Required, ErrorLevel.Warning);

                RaisePropertyChanged(() => Ponto);
            }
        }

	    public decimal AjusteRapido {
		    get { return _ajusteRapido; }
		    set {
			    if (_ajusteRapido == value)
				    return;
			    _ajusteRapido = value;
			    RaisePropertyChanged(() => AjusteRapido);
		    }
	    }
	}
}
