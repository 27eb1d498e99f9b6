/// <summary>Parameter codes in (1:1 for Lite) messages between client and master server</summary>
public class ParameterCode
{
    /// <summary>(230) Address. Either your local Master Server's address or the one to connect to (room).</summary>
    public const byte Address = 230;

    /// <summary>(229) Count of players on the server.</summary>
    public const byte PeerCount = 229;

    /// <summary>(228) Count of games on the server.</summary>
    public const byte GameCount = 228;

    /// <summary>(227) Count of players on the master server.</summary>
    public const byte MasterPeerCount = 227;

    /// <summary>(225) UserID (might be renamed to UserID)</summary>
    public const byte UserId = 225;

    /// <summary>(224) ApplicationID (sometimes called "appId"), used in Authentication to find the right application to connect to.</summary>
    public const byte ApplicationId = 224;

    /// <summary>(223) Reserved for usage in Photon.</summary>
    public const byte Position = 223;

    /// <summary>(223) Type of matchmaking.</summary>
    public const byte MatchMakingType = 223;

    /// <summary>(222) List of games.</summary>
    public const byte GameList = 222;

    /// <summary>(221) ProtocolVersion (in messages from client to server).</summary>
    public const byte ProtocolVersion = 221;

    /// <summary>The version of the Realtime Server (in messages from server to client).</summary>
    public const byte ServerVersion = 220;

    /// <summary>(255) Received on Join__ (after connecting to a room) and in Leave. A code &lt; 0 is a server-error code, while a positive value represents the actorId of the local client.</summary>
    public const byte ActorNr = 255;

    /// <summary>(250) Used with Operation JOIN, this is really just a placeholder (using GetProperties). Its value is not relevant and not checked. Out of laziness, we can name it an empty array.</summary>
    public const byte JoinPlaceholder = 250;

    /// <summary>(252) A GameProperties.</summary>
    public const byte GameProperties = 252;

    /// <summary>(254) ActorProperties; a Hashtable of player Properties. Keys can be Strings or Bytes.</summary>
    public const byte ActorProperties = 254;

    /// <summary>(249) For matchmaking (with master) and reconnect (with game server): Players corresponding to GameProperties.PlayerIds in a room. OLD: NAMES in join response</summary>
    public const byte Players = 249;

    /// <summary>(245) Content of a custom event.</summary>
    public const byte CustomEventContent = 245;

    /// <summary>(245) Event data; Element type is given by EventCodes. Using this different indicates a different semantic.</summary>
    public const byte Data = 245;

    /// <summary>(244) Caching option for a PunEvent Operation: Store event in cache until specifically removed, event gets deleted once the originating user leaves</summary>
    public const byte Cache = 244;

    /// <summary>(248) SQL style filter for matchmaking with properties (Operation: GetProperties). OLD NAME IS LOBBYFILTER</summary>
    public const byte MatchmakingFilter = 248;

    /// <summary>(251) GameProperties changed (some flags signal "add" instead of "replace" when sending)</summary>
    public const byte GamePropertiesChanged = 251;

    /// <summary>(253) ActorProperties changed (some flags signal "add" instead of "replace" when sending)</summary>
    public const byte ActorPropertiesChanged = 253;

    /// <summary>(246) Caching option for a PunEvent Operation: Delete Events of the player who's being created, if the require room does not exist, events are discarded too</summary>
    public const byte CacheCleanup = 246;

    /// <summary>(247) Caching option for events.</summary>
    public const byte EventCaching = 247;

    /// <summary>(241) Whether cached events of a leaving player get removed.</summary>
    public const byte CleanupCacheOnLeave = 241;

    /// <summary>(240) Interest group.</summary>
    public const byte Group = 240;

    /// <summary>(239) Optional parameter of PunEvent.SetProperties operation. This is for cases when the properties are not interest-managed to all clients but only visible to some</summary>
    public const byte Remove = 239;

    /// <summary>(238) Optional parameter of PunEvent.SetProperties operation. This is for cases when the properties are not interest-managed to all clients but only visible to some, extends ReceiverGroup</summary>
    public const byte Add = 238;

    /// <summary>Info for PunEvent.Charge and related operations: Respective serial number of the operation.</summary>
    public const byte OperationSerial = 217;

    /// <summary>Info for PunEvent.Charge and related operations: Delay between execution of operation on Master Client (to be charged) and on other clients. The reason for existence of this parameter: Master Client (being charged) might get/be disconnected for a while.</summary>
    public const byte ChargeDelay = 216;

    /// <summary>Info for PunEvent.Charge and related operations: Whether or not the operation has to be charged.</summary>
    public const byte IsCharged = 215;

    /// <summary>Info for PunEvent.Charge and related operations: For how long is the rewind. Value of 0 means no rewind.</summary>
    public const byte RewindDuration = 214;

    /// <summary>Info for PunEvent.Charge and related operations: Serial number of the charged operation.</summary>
    public const byte ChargedSerial = 1;

    /// <summary>Protocol or operation return code</summary>
    public const byte ReturnCode = 1;

    /// <summary>Debug message of an operation response.</summary>
    public const byte DebugMessage = 2;
}

/// <summary>Parameter codes for operation messages between client and server.</summary>
public class OperationCode
{
    /// <summary>(230) Authenticates this peer and connects it to a virtual Application</summary>
    public const byte Authenticate = 230;

    /// <summary>(229) Joins (or creates) a Room</summary>
    public const byte Join = 229;

    /// <summary>(228) Leaves the lobby.</summary>
    public const byte LeaveLobby = 228;

    /// <summary>(227) Gets the properties of a room. Properties of players get sent as well.</summary>
    public const byte GetProperties = 227;

    /// <summary>(226) Publish 1-N Mapping</summary>
    public const byte Publish = 226;

    /// <summary>(225) Joins a random room.</summary>
    public const byte JoinRandom = 225;

    /// <summary>(254) Pun-Event operation: SEND_UNRELIABLE event for all target clients.</summary>
    public const byte SendUnreliable = 254;

    /// <summary>(253) Pun-Event operation: SEND_RELIABLE event for all target clients.</summary>
    public const byte SendReliable = 253;

    /// <summary>(252) Leaves the room.</summary>
    public const byte Leave = 252;

    /// <summary>(251) Pun-Event operation: SET_PROPERTIES</summary>
    public const byte SetProperties = 251;

    /// <summary>(248) Changes the interest groups.</summary>
    public const byte ChangeGroups = 248;

    /// <summary>(222) RPC operation (Remote Procedure Call of Pun)</summary>
    public const byte Rpc = 222;
}
