// Stand-in for the online service's request error kinds: why a request got no answer.
namespace ZENVINIA
{
	public enum ErrorType
	{
		/// <summary>No answer came within the request's time limit.</summary>
		Timeout,
		/// <summary>The connection or the server answered with an error.</summary>
		HTTP
	}
}
