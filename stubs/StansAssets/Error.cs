// Stand-in for Stan's Assets' SA.Common.Models.Error (code and text of a failed service call).
namespace SA.Common.Models
{
	public class Error
	{
		public int Code;
		public string Description;
	}
}
