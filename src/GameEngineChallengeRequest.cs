/*
 * Carries a challenge request's payload as a loose dictionary with string keys.
 */
using System.Collections.Generic;

public class GameEngineChallengeRequest
{
	public Dictionary<string, object> data;
}
