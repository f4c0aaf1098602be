/*
 * Interaction payload for attacks, carrying a force amount and a direction.
 */
using UnityEngine;

namespace Utility.Interaction
{
    [System.Serializable]
    public class AttackData : InteractionData
    {
        public float attackForce;
        public Vector3 attackDir;
    }
}
