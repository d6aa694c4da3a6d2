// Stand-in for the online service's request callback: success or failure, the body and the error.
namespace ZENVINIA
{
	public delegate void RequestHandler<T>(bool success, T body, ErrorType errorType, string errorMessage);
}
