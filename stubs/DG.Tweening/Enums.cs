// Stand-in for DOTween's enums: the eases, loop, rotation and path modes that the game names (values as in DOTween).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear = 1,
        InOutSine = 4,
        OutQuad = 6,
        InOutQuad = 7,
        InCubic = 8,
        OutCubic = 9,
        InOutCubic = 10,
        InExpo = 17,
        OutElastic = 24,
        OutBack = 27
    }

    public enum LoopType
    {
        Restart = 0,
        Yoyo = 1
    }

    public enum RotateMode
    {
        Fast = 0
    }

    public enum PathType
    {
        Linear = 0
    }

    public enum PathMode
    {
        Full3D = 1
    }
}
