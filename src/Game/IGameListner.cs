namespace RPGHelper.Game
{
    /// <summary>
    /// Told by the game after every change it makes
    /// </summary>
    public interface IGameListner
    {
        /// <summary>
        /// Called when the game has changed
        /// </summary>
        void GameUpdate();
    }
}
