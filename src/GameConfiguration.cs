/*
 * Marks the server-supplied client configuration as serializable data.
 */
using System;

/// <summary>
/// Holds all the client-side configuration elements found on the server
/// </summary>
[Serializable]
public class GameConfiguration
{
    public bool dummy;
}
