/*
 * Owns the persistent plist and hands out a device ID. The ID is a 32-hex-digit GUID created on
 * first request and reused afterwards.
 */
using System;
using UnityEngine;

public class GameEngineStorage : MonoBehaviour
{
	public enum InstallType
	{
		FREE,
		PAID
	}

	public GameEnginePlist plist = new GameEnginePlist();
	public InstallType appFirstInstallType = InstallType.FREE;

	public string GetDeviceID()
	{
		if (!plist.hasKey("DeviceID"))
			plist.setString("DeviceID", Guid.NewGuid().ToString("N"));
		return plist.getString("DeviceID", null);
	}
}
