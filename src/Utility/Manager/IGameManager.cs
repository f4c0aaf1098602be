namespace Utility.Manager
{
    /// <summary>
    /// A minigame's manager; VampireGameManager lets it clean up before the scene changes.
    /// </summary>
    public interface IGameManager
    {
        void CleanupManager();
    }
}
