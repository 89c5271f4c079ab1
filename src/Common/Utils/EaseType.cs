namespace Common.Utils
{
    public enum EaseType
    {
        Linear,
        OutQuad,
        InOutQuad,
        InOutSine,
        OutBack
    }
}
