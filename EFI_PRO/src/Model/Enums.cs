/*
 * Declares the enumerations used by the model's settings. Members are numbered from 0 in
 * declaration order, so reordering or inserting members changes the number each one maps to. The
 * first group is byte-backed; the second keeps the default int backing. In every enum the first
 * member is 0, which is the value of any field of that type left without an initializer.
 */
namespace EFI_PRO.Model
{
	#region Enums lidos de um byte do mapa
	public enum TipoInjecaoMotor : byte
	{
		Rotacional,
		Carburado
	}

	public enum ModoInjecao : byte
	{
		Multiponto,
		SemiSequencial,
		SeqTotal
	}

	public enum TipoIgnicao : byte
	{
		Distribuidor,
		Rotacional
	}

	public enum FaseComando : byte
	{
		Nenhum,
		Sensor
	}

	public enum ModoLimitadorRotacao : byte
	{
		HardCut,
		SoftCut
	}

	public enum ModoBooster : byte
	{
		Desativado,
		Ativado
	}

	public enum ModoControleTracaoPonto : byte
	{
		Tempo,
		Velocidade
	}

	/// <summary>
	/// TipoPainelCan has four members, numbered 0 to 3.
	/// </summary>
	public enum TipoPainelCan : byte
	{
		Desconectado,
		Racepak,
		Generico,
		Personalizado
	}

	public enum SensorExterno1Choice : byte
	{
		Desconectado,
		MapExterno,
		PressaoDeOleo
	}

	public enum SensorExterno2Choice : byte
	{
		Desativado,
		Voltagem,
		PressaoDeCombustivel
	}

	public enum SensorExterno3Choice : byte
	{
		Desativado,
		Voltagem,
		Pressao
	}
	#endregion

	#region Enums lidos de bits dos bytes Configuracoes
	/// <summary>
	/// Most enums in this group have two members, 0 and 1, which fit in one bit. SensorSondaChoice
	/// and SaidaBanca3 have three members, 0 to 2.
	/// </summary>
	public enum SinalIgnicao
	{
		Direto,
		Invertido
	}

	public enum SensorTemperaturaChoice
	{
		Desconectado,
		Conectado
	}

	public enum SensorSondaChoice
	{
		Desligado,
		Nenhuma,
		Rusca
	}

	public enum TipoInjecaoRapida
	{
		Conceptual,
		Personalizada
	}

	public enum TipoMarchaLenta
	{
		Conceptual,
		MotorPasso
	}

	public enum TipoBancoInjetores
	{
		UmPorCilindro,
		DoisPorCilindro
	}

	public enum TipoMapa
	{
		RPM_MAP,
		Completo
	}

	public enum SensorRodaFonica
	{
		Indutivo12Com1,
		Hall
	}

	public enum BordaFaseComando
	{
		Subida,
		Descida
	}

	public enum TipoSaidaIgnicao
	{
		Indutivo,
		Capacitivo
	}

	public enum Borda
	{
		Subida,
		Descida
	}

	public enum SaidaIgnicao
	{
		ECU,
		Externa
	}

	public enum SaidaBanca3
	{
		ECU,
		Booster,
		Pwm
	}

	public enum AcionamentoBooster
	{
		Tempo,
		Rotacao
	}

	public enum SincronismoFase
	{
		Nao,
		Sim
	}

	public enum TipoMotor
	{
		QuatroTempos,
		DoisTempos
	}
	#endregion
}
