/// <summary>
/// Property bag pairing a user id with an api name.
/// </summary>
public class ProgressSendReport
{
	public string userid {get;set;}
	public string api {get;set;}
}
