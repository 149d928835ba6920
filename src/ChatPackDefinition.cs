/*
 * Item definition holding the chats that belong to one pack.
 */
using System.Collections.Generic;

public class ChatPackDefinition : GameEngineItemDefinition
{
	public List<Chat> chats = new List<Chat>();
}
