namespace RentaBex.WelviNor.Plugin.Logic.Engine
{
    /// <summary>Marks the engine that computes a game's state from its events.</summary>
    public interface IGameEngine
    {
    }
}
