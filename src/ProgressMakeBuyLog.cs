/// <summary>
/// Property bag holding a product id, user id and platform id.
/// </summary>
public class ProgressMakeBuyLog
{
	public string productid {get;set;}
	public string userid {get;set;}
	public int platformid {get;set;}
}
