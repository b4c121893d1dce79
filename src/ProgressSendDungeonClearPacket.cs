/// <summary>
/// Property bag holding a user id, score, nickname and comment.
/// </summary>
public class ProgressSendDungeonClearPacket
{
	public string userid {get;set;}
	public long score {get;set;}
	public string nickname {get;set;}
	public string comment {get;set;}
}
