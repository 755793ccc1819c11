/*
 * Keys naming sound effects; SoundsManager finds clips by them.
 */
namespace Sounds
{
	public enum SoundKeys { BallInHole }
}
