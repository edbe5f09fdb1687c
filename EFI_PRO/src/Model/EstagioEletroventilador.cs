/*
 * Holds one fan stage: two Temperatura values fixed at construction and a flag that notifies when
 * it changes.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class EstagioEletroventilador : ModelBase
	{
		#region Fields
		private bool _acionamentoArCondicionado;
		#endregion

		#region Constructors
		public EstagioEletroventilador(Temperatura temperaturaAtivacao, Temperatura temperaturaDesativacao)
		{
			TemperaturaAtivacao = temperaturaAtivacao;
			TemperaturaDesativacao = temperaturaDesativacao;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Because the setter is private, the two temperatures are set only in the constructor, and
		/// no validation or notification runs for them.
		/// </summary>
		public Temperatura TemperaturaAtivacao
		{
			get;
			private set;
		}

		public Temperatura TemperaturaDesativacao
		{
			get;
			private set;
		}

		/// <summary>
		/// Starts as false, and is the only member here that raises PropertyChanged.
		/// </summary>
		public bool AcionamentoArCondicionado
		{
			get
			{
				return _acionamentoArCondicionado;
			}

			set
			{
				if (_acionamentoArCondicionado == value)
					return;

				_acionamentoArCondicionado = value;
				RaisePropertyChanged(() => AcionamentoArCondicionado);
			}
		}
		#endregion
	}
}
