namespace BrareNix
{
    /// <summary>
    /// The names double as the states of the "Food_Type" sound switch.
    /// </summary>
    public enum FoodMode
    {
        LowScore,
        MediumScore,
        HighScore
    }
}
