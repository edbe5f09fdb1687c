/*
 * Holds five bounded settings of different numeric types: two ushorts, a signed decimal, an sbyte
 * and a byte. The constructor assigns all five through their setters, so each one goes through the
 * same equal-value check, ValidateRange call and PropertyChanged notification as a later edit.
 * Because the fields start at their defaults, any constructor argument equal to a default is
 * skipped by that check.
 */
using System;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class CorteAquecimento : ModelBase
	{
		#region Constants
		/// <summary>
		/// RotacaoCorte has a floor of 900 and a default of 990, so its default sits above the
		/// minimum and a value of 0 is out of range.
		/// </summary>
		public const ushort DefaultRotacaoCorte = 990;
		public const ushort MinimoRotacaoCorte = 900;
		public const ushort MaximoRotacaoCorte = 16000;
		public const decimal DefaultPontoIgnicao = 0M;
		/// <summary>
		/// PontoIgnicao may be negative, anywhere from -21.0 up to 50.
		/// </summary>
		public const decimal MinimoPontoIgnicao = -21.0M;
		public const decimal MaximoPontoIgnicao = 50M;
		public const ushort DefaultAtivacaoCorrecoes = 0;
		public const ushort MinimoAtivacaoCorrecoes = 0;
		public const ushort MaximoAtivacaoCorrecoes = 1000;
		/// <summary>
		/// Enriquecimento is an sbyte, so it can hold -100..100 directly. The type's own limits,
		/// -128 and 127, lie outside this range.
		/// </summary>
		public const sbyte DefaultEnriquecimento = 0;
		public const sbyte MinimoEnriquecimento = -100;
		public const sbyte MaximoEnriquecimento = 100;
		public const byte DefaultTPS = 0;
		public const byte MinimoTPS = 0;
		public const byte MaximoTPS = 100;
		#endregion

		#region Fields
		private ushort _rotacaoCorte = DefaultRotacaoCorte;
		private decimal _pontoIgnicao = DefaultPontoIgnicao;
		private ushort _ativacaoCorrecoes = DefaultAtivacaoCorrecoes;
		private sbyte _enriquecimento = DefaultEnriquecimento;
		private byte _tps = DefaultTPS;
		#endregion

		#region Constructors
		/// <summary>
		/// None of the setters reads another property, so the order of these assignments doesn't
		/// affect validation.
		/// </summary>
		public CorteAquecimento(ushort rotacaoCorte, decimal pontoIgnicao, ushort ativacaoCorrecoes, sbyte enriquecimento, byte tps)
		{
			RotacaoCorte = rotacaoCorte;
			PontoIgnicao = pontoIgnicao;
			AtivacaoCorrecoes = ativacaoCorrecoes;
			Enriquecimento = enriquecimento;
			TPS = tps;
		}
		#endregion

		#region Properties
		public ushort RotacaoCorte
		{
			get
			{
				return _rotacaoCorte;
			}

			set
			{
				if (_rotacaoCorte == value)
					return;

				_rotacaoCorte = value;
				this.ValidateRange(() => RotacaoCorte, RotacaoCorte, MinimoRotacaoCorte, MaximoRotacaoCorte, DefaultRotacaoCorte);
				RaisePropertyChanged(() => RotacaoCorte);
			}
		}

		public decimal PontoIgnicao
		{
			get
			{
				return _pontoIgnicao;
			}

			set
			{
				if (_pontoIgnicao == value)
					return;

				_pontoIgnicao = value;
				this.ValidateRange(() => PontoIgnicao, PontoIgnicao, MinimoPontoIgnicao, MaximoPontoIgnicao, DefaultPontoIgnicao);
				RaisePropertyChanged(() => PontoIgnicao);
			}
		}

		public ushort AtivacaoCorrecoes
		{
			get
			{
				return _ativacaoCorrecoes;
			}

			set
			{
				if (_ativacaoCorrecoes == value)
					return;

				_ativacaoCorrecoes = value;
				// The range 0..1000 is far narrower than the ushort maximum of 65535.
				this.ValidateRange(() => AtivacaoCorrecoes, AtivacaoCorrecoes, MinimoAtivacaoCorrecoes, MaximoAtivacaoCorrecoes, DefaultAtivacaoCorrecoes);
				RaisePropertyChanged(() => AtivacaoCorrecoes);
			}
		}

		public sbyte Enriquecimento
		{
			get
			{
				return _enriquecimento;
			}

			set
			{
				if (_enriquecimento == value)
					return;

				_enriquecimento = value;
				this.ValidateRange(() => Enriquecimento, Enriquecimento, MinimoEnriquecimento, MaximoEnriquecimento, DefaultEnriquecimento);
				RaisePropertyChanged(() => Enriquecimento);
			}
		}

		public byte TPS
		{
			get
			{
				return _tps;
			}

			set
			{
				if (_tps == value)
					return;

				_tps = value;
				// TPS is a byte limited to 0..100, leaving 101..255 out of range.
				this.ValidateRange(() => TPS, TPS, MinimoTPS, MaximoTPS, DefaultTPS);
				RaisePropertyChanged(() => TPS);
			}
		}
		#endregion
	}
}
