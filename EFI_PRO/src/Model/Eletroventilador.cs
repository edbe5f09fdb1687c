/*
 * Holds a list of fan stages and one byte enrichment value limited to 0..100. The stage list
 * starts empty and is filled through the collection after construction. Enriquecimento follows the
 * store, validate and notify steps used throughout the model.
 */
using System;
using System.Collections.ObjectModel;
using ALMETO.Core;

namespace EFI_PRO.Model
{
	[Serializable]
	class Eletroventilador : ModelBase
	{
		#region Constants
		public const byte DefaultEnriquecimento = 0;
		public const byte MinimoEnriquecimento = 0;
		public const byte MaximoEnriquecimento = 100;
		#endregion

		#region Fields
		private byte _enriquecimento = DefaultEnriquecimento;
		#endregion

		#region Constructors
		public Eletroventilador()
		{
			// The list is created empty here and its setter is private, so code adding stages must
			// use this same instance.
			Estagios = new ObservableCollection<EstagioEletroventilador>();
		}
		#endregion

		#region Properties
		public ObservableCollection<EstagioEletroventilador> Estagios
		{
			get;
			private set;
		}

		public byte Enriquecimento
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
				// 0..100 leaves bytes 101..255 out of range.
				this.ValidateRange(() => Enriquecimento, Enriquecimento, MinimoEnriquecimento, MaximoEnriquecimento, DefaultEnriquecimento);
				RaisePropertyChanged(() => Enriquecimento);
			}
		}
		#endregion
	}
}
