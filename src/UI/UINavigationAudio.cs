/*
 * Plays a navigation sound when a UI element loses selection through directional input: Up and
 * Left play "UI_up", and Down and Right play "UI_down".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UINavigationAudio : MonoBehaviour, IDeselectHandler
    {
        public void OnDeselect(BaseEventData eventData)
        {
            if (eventData is AxisEventData axisData)
            {
                switch (axisData.moveDir)
                {
                    case MoveDirection.Up:
                        AkSoundEngine.PostEvent("UI_up", gameObject);
                        break;
                    case MoveDirection.Right:
                        AkSoundEngine.PostEvent("UI_down", gameObject);
                        break;
                    case MoveDirection.Down:
                        AkSoundEngine.PostEvent("UI_down", gameObject);
                        break;
                    case MoveDirection.Left:
                        AkSoundEngine.PostEvent("UI_up", gameObject);
                        break;
                    // Deselection with no direction, or by a pointer or other event that is not
                    // axis data, plays no sound.
                    default:
                    {
                        return;
                    }
                }
            }
        }
    }

}
