namespace Utility.Interaction
{
    /// <summary>
    /// Single sends to the latest interactable entered, multi to every attack target in range,
    /// on-trigger-enter at once on contact.
    /// </summary>
    public enum InteractorType
    {
        SingleInteraction,
        MultiInteraction,
        InteractionOnTriggerEnter
    }
}
