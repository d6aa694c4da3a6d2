// Stand-in for the online service's error callback: what a failed request hands back.
namespace ZENVINIA
{
	public delegate void ZENVINIAErrorDelegate(ErrorType type, string message);
}
