/*
 * Names the curves that Easing can apply.
 */
namespace Common.Utils
{
    public enum EaseType
    {
        Linear,
        OutQuad,
        InOutSine,
        OutBack
    }
}
