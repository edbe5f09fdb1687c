/*
 * Exposes a settable decimal value with its bounds and three step sizes.
 */
namespace ALMETO.Core {
	public interface IOperable {
		decimal Value { get; set; }
		decimal Step { get; }
		decimal MediumStep { get; }
		decimal HighStep { get; }
		decimal Maximo { get; }
		decimal Minimo { get; }
	}
}
