// Stand-in for the online service's request base: sends once and hands the answer to the success or the error handler.
using System;

namespace ZENVINIA
{
	public abstract class Request<T>
	{
		readonly Action<T> successHandler;
		readonly ZENVINIAErrorDelegate errorHandler;

		protected Request(Action<T> successHandler, ZENVINIAErrorDelegate errorHandler)
		{
			this.successHandler = successHandler;
			this.errorHandler = errorHandler;
		}

		/// <summary>Sends the request; its answer reaches the success handler, or the error handler with the error.</summary>
		public void Send()
		{
			Send(OnAnswer);
		}

		protected abstract void Send(RequestHandler<T> callback);

		void OnAnswer(bool success, T body, ErrorType errorType, string errorMessage)
		{
			if (success)
			{
				if (successHandler != null) successHandler(body);
			}
			else
			{
				UnityEngine.Debug.Log("ZENVINIA: request failed (" + errorType + "): " + errorMessage + "\n" + this);
				if (errorHandler != null) errorHandler(errorType, errorMessage);
			}
		}
	}
}
