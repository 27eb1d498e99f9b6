/// <summary>
/// Player properties, which can be set via Photon client operations and are forwarded to all clients in the same room.
/// </summary>
public class ActorProperties
{
    /// <summary>(255) Used as start value of a player's id within a room. Also for events regarding the player's life-cycle in a room: Join and Leave.</summary>
    public const byte PlayerId = 255;
}
