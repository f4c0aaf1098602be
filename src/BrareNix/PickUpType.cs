namespace BrareNix
{
    /// <summary>
    /// Which pickups need the button; the others happen on contact.
    /// </summary>
    public enum PickUpType
    {
        AllButton,
        ChairButton,
        FoodButton,
        NoButton
    }
}
