/*
 * Exposes one static slot that holds the active game view for global access.
 */
using UnityEngine;

public class GameViewManager : MonoBehaviour
{
    public static IGameView GameView;
}
