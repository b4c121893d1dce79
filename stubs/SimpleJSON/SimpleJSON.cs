// Stand-in for SimpleJSON's namespace (src imports it and uses nothing; JSONNode is only declared so the namespace exists).
namespace SimpleJSON
{
	public class JSONNode { }
}
