/*
 * Names the hit sounds, one for each kind of surface struck.
 */
namespace Gameplay.Audio
{
    public enum GameSound
    {
        HIT_DIRT,
        HIT_WATER,
        HIT_STONE,
        HIT_WOOD,
        HIT_FLESH
    }
}
