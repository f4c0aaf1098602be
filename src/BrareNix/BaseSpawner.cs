/*
 * Base for round spawners; Spawn receives the round number and does nothing by default.
 */
using UnityEngine;

namespace BrareNix
{
    public abstract class BaseSpawner : MonoBehaviour
    {
        public virtual void Spawn(int round)
        {
        }
    }
}
