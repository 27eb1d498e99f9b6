/// <summary>Well-known keys of room properties.</summary>
public class GameProperties
{
    /// <summary>(255) Max number of players that "fit" into this room. 0 is for "unlimited".</summary>
    public const byte MaxPlayers = 255;

    /// <summary>(254) Makes this room listed or not in the lobby on master.</summary>
    public const byte IsVisible = 254;

    /// <summary>(253) Should the room be removed from the server list?</summary>
    public const byte Removed = 253;

    /// <summary>(252) Current number of players in the room.</summary>
    public const byte PlayerCount = 252;

    /// <summary>(251) Allows more players to join the room.</summary>
    public const byte IsOpen = 251;

    /// <summary>(250) Allows more than one player with the same id (to rejoin). This needs to be set only once, when the game is created. When disabled, PlayerIds are kept after a player's leave. Rejoining players start at 100. </summary>
    public const byte AllowRejoin = 250;

    /// <summary>(249) Max number of watchers that "fit" into this room. NOT USED.</summary>
    public const byte MaxWatchers = 249;
}
