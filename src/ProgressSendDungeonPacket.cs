/// <summary>
/// Property bag that carries only a user id.
/// </summary>
public class ProgressSendDungeonPacket
{
	public string userid {get;set;}
}
