using UnityEngine;

namespace Utility.Interaction
{
    /// <summary>
    /// What an interactor sends: who sent it, for which player, its data and its type.
    /// </summary>
    public class InteractorInfo
    {
        public GameObject interactor;
        public int playerId;
        public InteractionData data;
        public InteractionType type;
    }
}
