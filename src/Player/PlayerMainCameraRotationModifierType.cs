/*
 * Selects how a player main camera rotation modifier acts: Lerp or Shake.
 */
namespace Gameplay.Player
{
    public enum PlayerMainCameraRotationModifierType
    {
        Lerp,
        Shake
    }
}
