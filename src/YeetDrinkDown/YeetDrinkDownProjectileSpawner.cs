/*
 * Spawner subtype that only adds the owning player's id.
 */
namespace YeetDrinkDown
{
    public class YeetDrinkDownProjectileSpawner : GenericBaseSpawner
    {
        public int playerId;
    }
}
