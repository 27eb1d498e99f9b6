/// <summary>
/// Codes are compared as plain ints on both ends, so changing any value here breaks agreement with
/// the server; the gap at 32759 is intentional and must not be reused without the server doing the
/// same.
/// </summary>
public class ErrorCode
{
    /// <summary>(0) is always "OK", anything else an error or specific situation.</summary>
    public const int Ok = 0;

    /// <summary>(-3) Operation can't be executed yet (e.g. OpJoin can't be called before being authenticated, RaiseEvent cant be used before getting into a room).<br />Also check OperationResponse.DebugMessage.</summary>
    public const int OperationNotAllowedInCurrentState = -3;

    /// <summary>(-2) The operation you called is not implemented on the server (application) you connect to. Make sure you run the fitting applications.</summary>
    public const int InvalidOperationCode = -2;

    /// <summary>(-1) Something went wrong in the server. Try to reproduce and contact Exit Games.</summary>
    public const int InternalServerError = -1;

    /// <summary>(32767) Authentication failed. Possible cause: AppId is unknown to Photon (in cloud service). Another cause: If a custom authentication service is used, this may be a result from the service being unavailable.</summary>
    public const int InvalidAuthentication = 32767;

    /// <summary>(32766) GameId (name) already in use (can't create another). Change name.</summary>
    public const int GameIdAlreadyExists = 32766;

    /// <summary>(32765) Game is full. This rarely happens when some player joined the room before your join completed.</summary>
    public const int GameFull = 32765;

    /// <summary>(32764) Game is closed and can't be joined. Join another game.</summary>
    public const int GameClosed = 32764;

    /// <summary>(32763, obsolete) No longer used.</summary>
    [System.ObsoleteAttribute("No longer used, cause random matchmaking is no longer a process.")]
    public const int AlreadyMatched = 32763;

    /// <summary>(32762) FindGame can't return a result as all matching games are full or closed.</summary>
    public const int NoMatchFound = 32762;

    /// <summary>(32761) Join can't return a result as the target game does not exist or was full or closed.</summary>
    public const int GameDoesNotExist = 32761;

    /// <summary>(32760) Authentication ticket has expired.</summary>
    public const int AuthenticationTicketExpired = 32760;

    /// <summary>(32758) Joining a room failed as one expected player id is occupied by someone else. Possibly the room already lost the player you expected.</summary>
    public const int JoinFailedPlayerIdOccupied = 32758;

    /// <summary>(32757) Plugin reported an error.</summary>
    public const int PluginReportedError = 32757;

    /// <summary>(32756) Circuit gets closed (due to lack of resources-> free your circuits).</summary>
    public const int CircuitClosed = 32756;

    /// <summary>(32755) Operation is denied (e.g. join not possible due to filtering game lists).</summary>
    public const int OperationDenied = 32755;
}
