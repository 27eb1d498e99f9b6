/// <summary>Lite's event-codes, reserved by Photon. Can be interpreted differently per application.</summary>
public class EventCode
{
    /// <summary>(230) Initial list of RoomInfos (in lobby on Master)</summary>
    public const byte GameList = 230;

    /// <summary>(229) Update of RoomInfos to be merged into "initial" list (in lobby on Master)</summary>
    public const byte GameListUpdate = 229;

    /// <summary>(228) Currently not used. State of queued users (if the room is full). NOT YET IMPLEMENTED</summary>
    public const byte QueueState = 228;

    /// <summary>(227) Currently not used. Event for matchmaking NOT USED at the moment.</summary>
    public const byte Match = 227;

    /// <summary>(226) Event Cache: Add and/or get messages to cache for players who join later.</summary>
    public const byte EventCache = 226;

    /// <summary>(210) Sent after a join to signal the end of the room state transfer from Master to joining player. Eventdata contains a nickname/id list.</summary>
    public const byte StateTransferEnd = 210;

    /// <summary>(255) Event Join: someone joined the game. The new actorNumber is provided as well as the properties of that actor (if set in OpJoin).</summary>
    public const byte Join = 255;

    /// <summary>(254) Event Leave: The player who left the game can be identified by the actorNumber.</summary>
    public const byte Leave = 254;

    /// <summary>(253) Something's changed in the room's properties. Provides new/updated data.</summary>
    public const byte PropertiesChanged = 253;

    /// <summary>Deprecated: Please use PropertiesChanged now.</summary>
    [System.ObsoleteAttribute("Use PropertiesChanged now.")]
    public const byte SetProperties = 253;
}
