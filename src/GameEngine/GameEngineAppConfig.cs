/*
 * Exposes a static event for a completed app configuration download.
 */
using System;

public class GameEngineAppConfig
{
	public static event Action appConfigDownloadedEvent;
}
