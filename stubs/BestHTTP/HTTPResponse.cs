// Stand-in for BestHTTP's HTTPResponse (status code and body of a finished request).
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		public int StatusCode { get; }
		public byte[] Data { get; }
		public string DataAsText => Encoding.UTF8.GetString(Data);
		public bool IsSuccess => (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304;

		public HTTPResponse(int statusCode, byte[] data)
		{
			StatusCode = statusCode;
			Data = data;
		}
	}
}
