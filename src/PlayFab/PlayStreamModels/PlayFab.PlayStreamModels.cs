using System;
using PlayFab.Json;
using PlayFab.SharedModels;

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// Email template type
    /// </summary>
    public enum EmailTemplateType
    {
        EmailVerification,
        Custom,
        AccountRecovery
    }

    /// <summary>
    /// Email verification status
    /// </summary>
    public enum EmailVerificationStatus
    {
        /// <summary>
        /// First member, so an unset EmailVerificationStatus defaults to Unverified.
        /// </summary>
        Unverified,
        Pending,
        Confirmed
    }

    /// <summary>
    /// Enum for the reasons that a game server instance has stopped executing.
    /// </summary>
    public enum GameServerHostStopReason
    {
        /// <summary>
        /// Values are implicit, counting from 0 in declaration order; inserting or reordering
        /// members shifts later values.
        /// </summary>
        Other,
        ExcessCapacity,
        LimitExceeded,
        BuildNotActiveInRegion,
        Unresponsive
    }

    public enum PlayerProfileProperty
    {
        TotalValueToDateInUSD,
        PlayerValuesToDate
    }
}
