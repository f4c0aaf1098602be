/*
 * The three states of the demo game: playing, paused and ended.
 */
namespace Utility.Demo.StateMachine
{
    public enum GameState
    {
        inGame,
        paused,
        endOfGame
    }
}
