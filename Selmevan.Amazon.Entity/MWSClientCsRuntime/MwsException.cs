/*
 * Exception carrying a status code, error code, error type, request id and XML text besides
 * message and inner exception; constructors set these fields, properties only read them.
 */
using System;

namespace MWSClientCsRuntime
{
	public class MwsException : Exception
	{
		long _StatusCode = 0;
		string _ErrorCode = null;
		string _ErrorType = null;
		string _RequestId = null;
		string _XML = null;

		/// <summary>
		/// Leaves all extra fields at defaults: status zero, strings null.
		/// </summary>
		public MwsException(string message, Exception innerEx = null) : 
			base(message, innerEx) {}
        
		public long StatusCode 
		{
			get { return _StatusCode; }
		}

		public string ErrorCode
		{
			get { return _ErrorCode; }
		}

		public string ErrorType
		{
			get { return _ErrorType; }
		}

		public string RequestId
		{
			get { return _RequestId; }
		}

		public string XML
		{
			get { return _XML; }
		}

		public MwsException(string message, Exception e, long statusCode, string errorCode, 
			string errorType)
				: base(message, e)
		{
			_StatusCode = statusCode;
			_ErrorCode = errorCode;
			_ErrorType = errorType;
		}

		/// <summary>
		/// Message comes from e, so e cannot be null here.
		/// </summary>
		public MwsException(Exception e, long statusCode, string errorCode, string errorType, 
			string requestId, string xml) : base(e.Message, e)
				
		{
			_StatusCode = statusCode;
			_ErrorCode = errorCode;
			_ErrorType = errorType;
			_RequestId = requestId;
			_XML = xml;
		}

	}

}
