// Stand-in for DOTween's plugin option types (DG.Tweening.Plugins.Options), named only as type arguments of TweenerCore.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }

    public struct PathOptions
    {
    }
}
