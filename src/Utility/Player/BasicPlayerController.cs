/*
 * Player base class whose ReceiveAttack does nothing unless overridden.
 */
using UnityEngine;

namespace Utility.Player
{
    public class BasicPlayerController : MonoBehaviour
    {
        public virtual void ReceiveAttack(Vector3 attackDirection, float force) { }   
    }
}
