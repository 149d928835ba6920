/*
 * Holds title configuration grouped into network, version and store sections, with protocol and
 * version settings kept as lists of app-specific entries. Once the data has arrived,
 * OnTitleDataReceived copies the network section into the PlayerAccount and NetworkManager
 * singletons.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon;

public class GameEnginePlayerAccountTitleDataNetworkPhotonProtocol : GameEnginePlayerAccountAppSpecificData<ConnectionProtocol>
{
    public GameEnginePlayerAccountTitleDataNetworkPhotonProtocol()
    {
        // Each new entry starts at Udp, the same protocol OnTitleDataReceived passes as its
        // fallback.
        Value = ConnectionProtocol.Udp;
    }
}

public class GameEnginePlayerAccountTitleDataNetwork
{
    /// <summary>
    /// Stays none unless the received title data supplies a region.
    /// </summary>
    public CloudRegionCode PhotonCloudRegionCode = CloudRegionCode.none;
    public int ReLoginTimeout;
    public bool ShowPlayerCount;

    public List<GameEnginePlayerAccountAppSpecificData<ConnectionProtocol>> PhotonProtocol;
}

public class GameEnginePlayerAccountTitleDataVersion
{
    public List<GameEnginePlayerAccountAppSpecificData<string>> MinimumRequiredGameVersion;
    public List<GameEnginePlayerAccountAppSpecificData<string>> RecommendedGameVersion;
}

public class GameEnginePlayerAccountTitleData
{
    public GameEnginePlayerAccountTitleDataNetwork Network;
    public GameEnginePlayerAccountTitleDataVersion Version;
    public List<string> Stores;

    public virtual void OnTitleDataReceived()
    {
        // Network must be set before this runs; if it is null, this line throws before either
        // singleton is changed.
        GameEngineSingleton<PlayerAccount>.Instance.loginSessionDurationInSeconds = Network.ReLoginTimeout;
        GameEngineSingleton<NetworkManager>.Instance.connectRegionCode = Network.PhotonCloudRegionCode;
        // Both the entry list and Udp go to GetValue, with Udp as the fallback protocol.
        GameEngineSingleton<NetworkManager>.Instance.connectProtocol = GameEnginePlayerAccountTitleDataNetworkPhotonProtocol.GetValue(Network.PhotonProtocol, ConnectionProtocol.Udp);
    }
}

public class GameEnginePlayerAccountUpdateAccountDataResult
{
}

public class GameEnginePlayerAccountError
{
    public string errorMessage;
    public PlayFab.PlayFabError playFabError;
}
