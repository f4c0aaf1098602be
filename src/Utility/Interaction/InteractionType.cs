/*
 * The kinds of interaction an InteractorInfo carries in its type field.
 */
namespace Utility.Interaction
{
    public enum InteractionType
    {
        Pickup,
        Attack,
        KillOnTouch
    }
}
